// Part of the Xamarin.Forms stand-in: the compile-time half of XAML (XamlG's job) as a Roslyn source generator.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.Diagnostics;
using Microsoft.CodeAnalysis.Text;

namespace Xamarin.Forms.Build
{
    [Generator(LanguageNames.CSharp)]
    public sealed class XamlGenerator : IIncrementalGenerator
    {
        const string XfUri = "http://xamarin.com/schemas/2014/forms";
        const string X2009 = "http://schemas.microsoft.com/winfx/2009/xaml";
        const string X2006 = "http://schemas.microsoft.com/winfx/2006/xaml";

        static readonly DiagnosticDescriptor BadXaml = new DiagnosticDescriptor(
            "XFG001", "XAML not readable", "{0}: {1}", "Xamarin.Forms.Build", DiagnosticSeverity.Warning, true);

        static readonly Dictionary<string, string> XTypes = new Dictionary<string, string>
        {
            ["Object"] = "object", ["Boolean"] = "bool", ["Byte"] = "byte", ["Int16"] = "short", ["Int32"] = "int",
            ["Int64"] = "long", ["Single"] = "float", ["Double"] = "double", ["Decimal"] = "decimal", ["Char"] = "char",
            ["String"] = "string", ["TimeSpan"] = "global::System.TimeSpan", ["Uri"] = "global::System.Uri",
            ["Array"] = "object[]",
        };

        static readonly Dictionary<string, string> UriNamespaces = new Dictionary<string, string>
        {
            [XfUri] = "Xamarin.Forms",
            ["http://xamarin.com/schemas/2014/forms/design"] = "Xamarin.Forms",
            ["http://rotorz.com/schemas/2018/popup"] = "Rg.Plugins.Popup.Pages",
            ["http://rotorz.com/schemas/2017/popup"] = "Rg.Plugins.Popup.Pages",
        };

        public void Initialize(IncrementalGeneratorInitializationContext context)
        {
            var files = context.AdditionalTextsProvider
                .Where(f => f.Path.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase))
                .Combine(context.AnalyzerConfigOptionsProvider)
                .Select((pair, ct) => Generate(pair.Left, pair.Right, ct));
            context.RegisterSourceOutput(files, (spc, result) =>
            {
                if (result.Error != null)
                {
                    spc.ReportDiagnostic(Diagnostic.Create(BadXaml, Location.None, result.Path, result.Error));
                }
                else if (result.Source != null)
                {
                    spc.AddSource(result.HintName, SourceText.From(result.Source, Encoding.UTF8));
                }
            });
        }

        sealed class Result
        {
            public string Path;
            public string HintName;
            public string Source;
            public string Error;

            public override bool Equals(object obj)
            {
                return obj is Result r && r.Path == Path && r.Source == Source && r.Error == Error;
            }

            public override int GetHashCode()
            {
                return (Path ?? "").GetHashCode() ^ (Source ?? "").GetHashCode();
            }
        }

        static Result Generate(AdditionalText file, AnalyzerConfigOptionsProvider options, System.Threading.CancellationToken ct)
        {
            var result = new Result { Path = file.Path };
            var text = file.GetText(ct)?.ToString();
            if (text == null)
            {
                return result;
            }
            XDocument doc;
            try
            {
                doc = XDocument.Parse(text, LoadOptions.SetLineInfo);
            }
            catch (Exception e)
            {
                result.Error = e.Message;
                return result;
            }
            var root = doc.Root;
            var cls = root.Attribute(XName.Get("Class", X2009)) ?? root.Attribute(XName.Get("Class", X2006));
            if (cls == null)
            {
                return result;
            }
            var relPath = RelativePath(file, options);
            try
            {
                result.Source = Emit(root, cls.Value.Trim(), relPath);
            }
            catch (Exception e)
            {
                result.Error = e.Message;
                return result;
            }
            result.HintName = new string(relPath.Select(c => char.IsLetterOrDigit(c) ? c : '_').ToArray()) + ".g.cs";
            return result;
        }

        static string RelativePath(AdditionalText file, AnalyzerConfigOptionsProvider options)
        {
            var path = file.Path.Replace('\\', '/');
            var global = options.GlobalOptions;
            if ((global.TryGetValue("build_property.projectdir", out var dir) || global.TryGetValue("build_property.msbuildprojectdirectory", out dir))
                && !string.IsNullOrEmpty(dir))
            {
                dir = dir.Replace('\\', '/').TrimEnd('/') + "/";
                if (path.StartsWith(dir, StringComparison.OrdinalIgnoreCase))
                {
                    return path.Substring(dir.Length);
                }
            }
            return path;
        }

        static string Emit(XElement root, string className, string relPath)
        {
            var dot = className.LastIndexOf('.');
            var ns = dot < 0 ? null : className.Substring(0, dot);
            var name = dot < 0 ? className : className.Substring(dot + 1);
            var modifier = (root.Attribute(XName.Get("ClassModifier", X2009))?.Value ?? "public").ToLowerInvariant();
            var fields = new List<KeyValuePair<string, string>>();
            CollectNames(root, fields);

            var sb = new StringBuilder();
            sb.AppendLine("// <auto-generated>Xamarin.Forms stand-in XamlG: " + relPath + "</auto-generated>");
            sb.AppendLine("#pragma warning disable");
            if (ns != null)
            {
                sb.AppendLine("namespace " + ns);
                sb.AppendLine("{");
            }
            sb.AppendLine("    [global::Xamarin.Forms.Xaml.XamlFilePath(\"" + relPath.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\")]");
            sb.AppendLine("    " + (modifier == "notpublic" ? "internal" : modifier) + " partial class " + name + " : " + TypeOf(root));
            sb.AppendLine("    {");
            foreach (var f in fields)
            {
                sb.AppendLine("        [global::System.CodeDom.Compiler.GeneratedCode(\"Xamarin.Forms.Build\", \"1.0\")]");
                sb.AppendLine("        private " + f.Value + " " + f.Key + ";");
            }
            sb.AppendLine();
            sb.AppendLine("        [global::System.CodeDom.Compiler.GeneratedCode(\"Xamarin.Forms.Build\", \"1.0\")]");
            sb.AppendLine("        private void InitializeComponent()");
            sb.AppendLine("        {");
            sb.AppendLine("            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(" + name + "));");
            foreach (var f in fields)
            {
                sb.AppendLine("            " + f.Key + " = global::Xamarin.Forms.NameScopeExtensions.FindByName<" + f.Value + ">(this, \"" + f.Key + "\");");
            }
            sb.AppendLine("        }");
            sb.AppendLine("    }");
            if (ns != null)
            {
                sb.AppendLine("}");
            }
            return sb.ToString();
        }

        static void CollectNames(XElement element, List<KeyValuePair<string, string>> fields)
        {
            var xname = element.Attribute(XName.Get("Name", X2009)) ?? element.Attribute(XName.Get("Name", X2006));
            if (xname != null && !IsPropertyElement(element))
            {
                if (!fields.Any(f => f.Key == xname.Value))
                {
                    fields.Add(new KeyValuePair<string, string>(xname.Value, TypeOf(element)));
                }
            }
            foreach (var child in element.Elements())
            {
                var local = child.Name.LocalName;
                if (child.Name.NamespaceName == XfUri && (local == "DataTemplate" || local == "ControlTemplate"))
                {
                    continue;
                }
                CollectNames(child, fields);
            }
        }

        static bool IsPropertyElement(XElement element)
        {
            return element.Name.LocalName.Contains(".");
        }

        static string TypeOf(XElement element)
        {
            var typeArgs = element.Attribute(XName.Get("TypeArguments", X2009))?.Value;
            var baseName = TypeName(element.Name.NamespaceName, element.Name.LocalName, element);
            if (string.IsNullOrWhiteSpace(typeArgs))
            {
                return baseName;
            }
            var args = typeArgs.Split(',').Select(a => a.Trim()).Where(a => a.Length > 0).Select(a =>
            {
                var colon = a.IndexOf(':');
                var prefix = colon < 0 ? "" : a.Substring(0, colon);
                var local = colon < 0 ? a : a.Substring(colon + 1);
                var uri = element.GetNamespaceOfPrefix(prefix == "" ? null : prefix)?.NamespaceName
                    ?? (prefix == "" ? element.GetDefaultNamespace().NamespaceName : null);
                if (uri == null)
                {
                    throw new InvalidOperationException("unknown xmlns prefix '" + prefix + "' in x:TypeArguments");
                }
                return TypeName(uri, local, element);
            });
            return baseName + "<" + string.Join(", ", args) + ">";
        }

        static string TypeName(string uri, string local, XElement element)
        {
            if (uri == X2009 || uri == X2006)
            {
                if (XTypes.TryGetValue(local, out var x))
                {
                    return x;
                }
                throw new InvalidOperationException("unknown x: type '" + local + "'");
            }
            string ns;
            if (uri.StartsWith("clr-namespace:", StringComparison.Ordinal))
            {
                ns = uri.Substring("clr-namespace:".Length);
                var semi = ns.IndexOf(';');
                if (semi >= 0)
                {
                    ns = ns.Substring(0, semi);
                }
                ns = ns.Trim();
            }
            else if (uri.StartsWith("using:", StringComparison.Ordinal))
            {
                ns = uri.Substring("using:".Length).Trim();
            }
            else if (!UriNamespaces.TryGetValue(uri, out ns))
            {
                var line = element as System.Xml.IXmlLineInfo;
                throw new InvalidOperationException("unknown xmlns '" + uri + "' for <" + local + "> at line " + line?.LineNumber);
            }
            return "global::" + ns + "." + local;
        }
    }
}

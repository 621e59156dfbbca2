// Part of the Xamarin.Forms stand-in: XAML type names (xmlns + name) to CLR types.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Xamarin.Forms.Xaml
{
    internal static class XamlTypes
    {
        public const string XfUri = "http://xamarin.com/schemas/2014/forms";
        public const string DesignUri = "http://xamarin.com/schemas/2014/forms/design";
        public const string X2009 = "http://schemas.microsoft.com/winfx/2009/xaml";
        public const string X2006 = "http://schemas.microsoft.com/winfx/2006/xaml";
        public const string McUri = "http://schemas.openxmlformats.org/markup-compatibility/2006";

        static readonly string[] XfNamespaces = { "Xamarin.Forms", "Xamarin.Forms.Shapes", "Xamarin.Forms.StyleSheets", "Xamarin.Forms.Xaml" };

        /// <summary>
        /// Only the URIs listed in this table map to CLR namespaces in this stub. Xamarin.Forms
        /// itself builds that map from the XmlnsDefinition attributes of the loaded assemblies.
        /// </summary>
        static readonly Dictionary<string, string[]> UriNamespaces = new Dictionary<string, string[]>
        {
            ["http://rotorz.com/schemas/2018/popup"] = new[] { "Rg.Plugins.Popup.Pages", "Rg.Plugins.Popup.Animations" },
            ["http://rotorz.com/schemas/2017/popup"] = new[] { "Rg.Plugins.Popup.Pages", "Rg.Plugins.Popup.Animations" },
        };

        static readonly Dictionary<string, Type> XTypes = new Dictionary<string, Type>
        {
            ["Object"] = typeof(object), ["Boolean"] = typeof(bool), ["Byte"] = typeof(byte), ["Int16"] = typeof(short),
            ["Int32"] = typeof(int), ["Int64"] = typeof(long), ["Single"] = typeof(float), ["Double"] = typeof(double),
            ["Decimal"] = typeof(decimal), ["Char"] = typeof(char), ["String"] = typeof(string), ["TimeSpan"] = typeof(TimeSpan),
            ["Uri"] = typeof(Uri), ["DateTime"] = typeof(DateTime),
        };

        static readonly Dictionary<string, Type> Cache = new Dictionary<string, Type>();
        static readonly HashSet<string> LoadedReferences = new HashSet<string>();

        public static bool IsX(string uri)
        {
            return uri == X2009 || uri == X2006;
        }

        public static bool IsXf(string uri)
        {
            return uri == XfUri || uri == DesignUri;
        }

        public static Type Resolve(string uri, string name, Type[] typeArgs, Assembly hint)
        {
            if (IsX(uri))
            {
                return XTypes.TryGetValue(name, out var x) ? x : null;
            }
            var clrName = typeArgs != null && typeArgs.Length > 0 ? name + "`" + typeArgs.Length : name;
            Type type = null;
            if (IsXf(uri))
            {
                var core = typeof(BindableObject).Assembly;
                foreach (var ns in XfNamespaces)
                {
                    type = core.GetType(ns + "." + clrName);
                    if (type != null)
                    {
                        break;
                    }
                }
            }
            else
            {
                string[] namespaces;
                if (uri.StartsWith("clr-namespace:", StringComparison.Ordinal) || uri.StartsWith("using:", StringComparison.Ordinal))
                {
                    var ns = uri.Substring(uri.IndexOf(':') + 1);
                    var semi = ns.IndexOf(';');
                    namespaces = new[] { (semi < 0 ? ns : ns.Substring(0, semi)).Trim() };
                }
                else if (!UriNamespaces.TryGetValue(uri, out namespaces))
                {
                    return null;
                }
                foreach (var ns in namespaces)
                {
                    type = FindAnywhere(ns + "." + clrName, hint);
                    if (type != null)
                    {
                        break;
                    }
                }
            }
            if (type != null && typeArgs != null && typeArgs.Length > 0)
            {
                type = type.MakeGenericType(typeArgs);
            }
            return type;
        }

        public static Type FindAnywhere(string fullName, Assembly hint)
        {
            lock (Cache)
            {
                if (Cache.TryGetValue(fullName, out var cached))
                {
                    return cached;
                }
                var type = hint?.GetType(fullName) ?? typeof(BindableObject).Assembly.GetType(fullName);
                if (type == null)
                {
                    type = AppDomain.CurrentDomain.GetAssemblies().Select(a => SafeGetType(a, fullName)).FirstOrDefault(t => t != null);
                }
                if (type == null && hint != null)
                {
                    foreach (var reference in hint.GetReferencedAssemblies())
                    {
                        if (!LoadedReferences.Add(reference.FullName))
                        {
                            continue;
                        }
                        try
                        {
                            type = SafeGetType(Assembly.Load(reference), fullName);
                        }
                        catch (Exception)
                        {
                        }
                        if (type != null)
                        {
                            break;
                        }
                    }
                }
                if (type != null)
                {
                    Cache[fullName] = type;
                }
                return type;
            }
        }

        static Type SafeGetType(Assembly assembly, string fullName)
        {
            try
            {
                return assembly.IsDynamic ? null : assembly.GetType(fullName);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static Type ResolveQualified(string qualified, XElement scope, Assembly hint)
        {
            qualified = qualified.Trim();
            var colon = qualified.IndexOf(':');
            var prefix = colon < 0 ? null : qualified.Substring(0, colon);
            var name = colon < 0 ? qualified : qualified.Substring(colon + 1);
            var uri = prefix == null ? scope.GetDefaultNamespace().NamespaceName : scope.GetNamespaceOfPrefix(prefix)?.NamespaceName;
            if (string.IsNullOrEmpty(uri))
            {
                uri = prefix == null ? XfUri : null;
            }
            return uri == null ? null : Resolve(uri, name, null, hint);
        }

        public static Type[] TypeArguments(string text, XElement scope, Assembly hint)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }
            return text.Split(',').Select(t =>
            {
                var type = ResolveQualified(t, scope, hint);
                if (type == null)
                {
                    throw new InvalidOperationException("unknown type '" + t.Trim() + "' in x:TypeArguments");
                }
                return type;
            }).ToArray();
        }
    }
}

// Part of the Xamarin.Forms stand-in: finds the embedded .xaml of a class (by x:Class) or of a path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace Xamarin.Forms.Xaml
{
    internal static class XamlResources
    {
        static readonly Dictionary<Assembly, Dictionary<string, string>> ClassIndex = new Dictionary<Assembly, Dictionary<string, string>>();

        public static bool TryFindByClass(Assembly assembly, string className, out string name, out string text)
        {
            Dictionary<string, string> index;
            lock (ClassIndex)
            {
                if (!ClassIndex.TryGetValue(assembly, out index))
                {
                    index = new Dictionary<string, string>();
                    foreach (var resource in XamlNames(assembly))
                    {
                        var cls = ReadClass(Read(assembly, resource));
                        if (cls != null && !index.ContainsKey(cls))
                        {
                            index[cls] = resource;
                        }
                    }
                    ClassIndex[assembly] = index;
                }
            }
            text = null;
            if (!index.TryGetValue(className, out name))
            {
                return false;
            }
            text = Read(assembly, name);
            return true;
        }

        public static bool TryFindByPath(Assembly assembly, string path, out string name, out string text)
        {
            var wanted = Normalize(path);
            name = XamlNames(assembly).FirstOrDefault(n => string.Equals(Normalize(n), wanted, StringComparison.OrdinalIgnoreCase));
            text = name == null ? null : Read(assembly, name);
            return name != null;
        }

        public static string Combine(string declaringFile, string source)
        {
            source = source.Replace('\\', '/');
            if (source.StartsWith("/", StringComparison.Ordinal) || declaringFile == null)
            {
                return Normalize(source);
            }
            var file = Normalize(declaringFile);
            var slash = file.LastIndexOf('/');
            return Normalize((slash < 0 ? "" : file.Substring(0, slash + 1)) + source);
        }

        public static string Normalize(string path)
        {
            var parts = new List<string>();
            foreach (var part in path.Replace('\\', '/').Split('/'))
            {
                if (part.Length == 0 || part == ".")
                {
                    continue;
                }
                if (part == ".." && parts.Count > 0)
                {
                    parts.RemoveAt(parts.Count - 1);
                }
                else if (part != "..")
                {
                    parts.Add(part);
                }
            }
            return string.Join("/", parts);
        }

        static IEnumerable<string> XamlNames(Assembly assembly)
        {
            return assembly.GetManifestResourceNames().Where(n => n.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase));
        }

        static string Read(Assembly assembly, string name)
        {
            using (var stream = assembly.GetManifestResourceStream(name))
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }

        static string ReadClass(string text)
        {
            try
            {
                using (var reader = XmlReader.Create(new StringReader(text)))
                {
                    reader.MoveToContent();
                    return reader.GetAttribute("Class", XamlTypes.X2009) ?? reader.GetAttribute("Class", XamlTypes.X2006);
                }
            }
            catch (XmlException)
            {
                return null;
            }
        }
    }
}

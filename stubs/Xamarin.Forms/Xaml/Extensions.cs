// Part of the Xamarin.Forms stand-in: loads a class's embedded XAML into an existing instance.
using System;
using System.Xml;
using System.Xml.Linq;

namespace Xamarin.Forms.Xaml
{
    public static class Extensions
    {
        public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType)
        {
            if (!XamlResources.TryFindByClass(callingType.Assembly, callingType.FullName, out var name, out var text))
            {
                throw new XamlParseException("No embedded XAML resource has x:Class=\"" + callingType.FullName + "\"", callingType.Assembly.GetName().Name, null);
            }
            XamlBuilder.Load(view, Parse(text, name), name, callingType.Assembly, null);
            return view;
        }

        internal static XDocument Parse(string text, string name)
        {
            try
            {
                return XDocument.Parse(text, LoadOptions.SetLineInfo);
            }
            catch (XmlException e)
            {
                throw new XamlParseException(e.Message, name, new XmlLine(e.LineNumber, e.LinePosition), e);
            }
        }

        sealed class XmlLine : IXmlLineInfo
        {
            public XmlLine(int line, int position)
            {
                LineNumber = line;
                LinePosition = position;
            }

            public int LineNumber { get; }

            public int LinePosition { get; }

            public bool HasLineInfo()
            {
                return true;
            }
        }
    }
}

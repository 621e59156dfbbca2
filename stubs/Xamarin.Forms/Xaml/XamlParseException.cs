// Part of the Xamarin.Forms stand-in: a XAML that cannot be loaded (names the file and line).
using System;
using System.Xml;

namespace Xamarin.Forms.Xaml
{
    /// <summary>
    /// Prefixes the message with the file (or XAML when none) and (line,column) when known.
    /// </summary>
    public class XamlParseException : Exception
    {
        public XamlParseException(string message, string file, IXmlLineInfo xmlInfo, Exception innerException = null)
            : base(Format(message, file, xmlInfo), innerException)
        {
            UnformattedMessage = message;
            File = file;
            XmlInfo = xmlInfo;
        }

        public string UnformattedMessage { get; }

        public string File { get; }

        public IXmlLineInfo XmlInfo { get; }

        static string Format(string message, string file, IXmlLineInfo info)
        {
            var where = info != null && info.HasLineInfo() ? "(" + info.LineNumber + "," + info.LinePosition + ")" : "";
            return (file ?? "XAML") + where + ": " + message;
        }
    }
}

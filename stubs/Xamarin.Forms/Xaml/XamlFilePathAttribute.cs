// Part of the Xamarin.Forms stand-in: the XAML file a generated partial class comes from.
using System;

namespace Xamarin.Forms.Xaml
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class XamlFilePathAttribute : Attribute
    {
        public XamlFilePathAttribute(string filePath = null)
        {
            FilePath = filePath;
        }

        public string FilePath { get; }
    }
}

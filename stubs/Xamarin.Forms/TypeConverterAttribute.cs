// Part of the Xamarin.Forms stand-in: names the TypeConverter of a type or a property.
using System;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class TypeConverterAttribute : Attribute
    {
        public TypeConverterAttribute(Type type)
        {
            ConverterTypeName = type.AssemblyQualifiedName;
            ConverterType = type;
        }

        public string ConverterTypeName { get; }

        public Type ConverterType { get; }
    }
}

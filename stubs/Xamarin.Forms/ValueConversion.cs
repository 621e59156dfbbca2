// Part of the Xamarin.Forms stand-in: converts bound and set values to a property's type.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms
{
    internal static class ValueConversion
    {
        public static bool TryConvert(ref object value, Type targetType)
        {
            if (targetType == typeof(object))
            {
                return true;
            }
            var underlying = Nullable.GetUnderlyingType(targetType);
            if (value == null)
            {
                return !targetType.GetTypeInfo().IsValueType || underlying != null;
            }
            if (targetType.IsInstanceOfType(value))
            {
                return true;
            }
            var type = underlying ?? targetType;
            if (type.IsInstanceOfType(value))
            {
                return true;
            }
            if (type == typeof(string))
            {
                value = value is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
                return true;
            }
            var cast = FindImplicit(type, value.GetType());
            if (cast != null)
            {
                value = cast.Invoke(null, new[] { value });
                return true;
            }
            if (value is string text)
            {
                if (type.GetTypeInfo().IsEnum)
                {
                    try
                    {
                        value = Enum.Parse(type, text.Trim(), true);
                        return true;
                    }
                    catch (ArgumentException)
                    {
                        return false;
                    }
                }
                var converter = GetTypeConverter(type);
                if (converter != null)
                {
                    try
                    {
                        value = converter.ConvertFromInvariantString(text);
                        return true;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
                if (text.Length == 0 || text.EndsWith(".") || text.EndsWith("-"))
                {
                    return false;
                }
            }
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
            {
                try
                {
                    value = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return false;
        }

        // As TryConvert, and a string may also go through the converter named on the property's CLR accessor (e.g. FontSize).
        public static bool TryConvert(ref object value, BindableProperty property)
        {
            if (TryConvert(ref value, property.ReturnType))
            {
                return true;
            }
            if (!(value is string text) || property.DeclaringType == null)
            {
                return false;
            }
            var clrProperty = property.DeclaringType.GetRuntimeProperties().FirstOrDefault(p => p.Name == property.PropertyName);
            var attribute = clrProperty?.GetCustomAttribute<TypeConverterAttribute>();
            if (attribute?.ConverterType == null || !(Activator.CreateInstance(attribute.ConverterType) is TypeConverter converter))
            {
                return false;
            }
            try
            {
                object converted = converter.ConvertFromInvariantString(text);
                if (TryConvert(ref converted, property.ReturnType))
                {
                    value = converted;
                    return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        internal static TypeConverter GetTypeConverter(Type type)
        {
            var attribute = type.GetTypeInfo().GetCustomAttribute<TypeConverterAttribute>();
            if (attribute?.ConverterType == null)
            {
                return null;
            }
            return Activator.CreateInstance(attribute.ConverterType) as TypeConverter;
        }

        static MethodInfo FindImplicit(Type target, Type source)
        {
            foreach (var owner in new[] { target, source })
            {
                var method = owner.GetRuntimeMethods().FirstOrDefault(m => m.IsStatic && m.Name == "op_Implicit" && m.ReturnType == target
                    && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsAssignableFrom(source));
                if (method != null)
                {
                    return method;
                }
            }
            return null;
        }
    }
}

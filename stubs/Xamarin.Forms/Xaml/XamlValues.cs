// Part of the Xamarin.Forms stand-in: XAML attribute text to typed values (type converters, enums, numbers...).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms.Xaml
{
    /// <summary>
    /// ConvertString turns attribute text into a value of the target type, trying in order: a
    /// converter named by a TypeConverterAttribute on the member or type (matched by attribute
    /// name, created once per converter type and cached under a lock, then run through
    /// ConvertFromInvariantString or ConvertFrom), nullable unwrapping where empty or "null" gives
    /// null, enums with "|" joining flags, invariant-culture numbers with a fixed named-size table
    /// for double and float, common framework types, a conversion operator, a static Parse, and
    /// otherwise it throws. ConvertObject tries operators first and, when nothing fits, returns the
    /// value unchanged.
    /// </summary>
    internal static class XamlValues
    {
        static readonly Dictionary<string, double> NamedSizes = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase)
        {
            ["Default"] = 14, ["Micro"] = 10, ["Small"] = 12, ["Medium"] = 16, ["Large"] = 20, ["Body"] = 16,
            ["Header"] = 14, ["Title"] = 24, ["Subtitle"] = 16, ["Caption"] = 12,
        };

        static readonly Dictionary<Type, object> Converters = new Dictionary<Type, object>();

        public static object ConvertString(string text, Type type, MemberInfo member)
        {
            if (type == typeof(string) || type == typeof(object) || type == null)
            {
                return text;
            }
            var converter = ConverterFor(member) ?? ConverterFor(type) ?? ConverterFor(Nullable.GetUnderlyingType(type));
            if (converter != null)
            {
                return RunConverter(converter, text);
            }
            var underlying = Nullable.GetUnderlyingType(type);
            if (underlying != null)
            {
                return string.IsNullOrEmpty(text) || text == "null" ? null : ConvertString(text, underlying, null);
            }
            var trimmed = text.Trim();
            if (type.IsEnum)
            {
                return Enum.Parse(type, trimmed.Replace('|', ','), true);
            }
            if (type == typeof(bool))
            {
                return bool.Parse(trimmed);
            }
            if (type == typeof(double) || type == typeof(float))
            {
                if (double.TryParse(trimmed, NumberStyles.Float, CultureInfo.InvariantCulture, out var d))
                {
                    return type == typeof(double) ? (object)d : (float)d;
                }
                if (NamedSizes.TryGetValue(trimmed, out var size))
                {
                    return type == typeof(double) ? (object)size : (float)size;
                }
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                return Convert.ChangeType(trimmed, type, CultureInfo.InvariantCulture);
            }
            if (type == typeof(TimeSpan))
            {
                return TimeSpan.Parse(trimmed, CultureInfo.InvariantCulture);
            }
            if (type == typeof(DateTime))
            {
                return DateTime.Parse(trimmed, CultureInfo.InvariantCulture);
            }
            if (type == typeof(Uri))
            {
                return new Uri(trimmed, UriKind.RelativeOrAbsolute);
            }
            if (type == typeof(Guid))
            {
                return Guid.Parse(trimmed);
            }
            var implicitOp = FindConversion(typeof(string), type);
            if (implicitOp != null)
            {
                return implicitOp.Invoke(null, new object[] { text });
            }
            var parse = type.GetMethod("Parse", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(string) }, null);
            if (parse != null && parse.ReturnType == type)
            {
                return parse.Invoke(null, new object[] { trimmed });
            }
            throw new InvalidOperationException("cannot convert \"" + text + "\" to " + type.FullName);
        }

        public static bool HasConverter(Type type, MemberInfo member)
        {
            return ConverterFor(member) != null || ConverterFor(type) != null;
        }

        public static object ConvertObject(object value, Type type)
        {
            if (value == null || type == null || type.IsInstanceOfType(value))
            {
                return value;
            }
            var target = Nullable.GetUnderlyingType(type) ?? type;
            var op = FindConversion(value.GetType(), target);
            if (op != null)
            {
                return op.Invoke(null, new[] { value });
            }
            if (value is string s)
            {
                return ConvertString(s, type, null);
            }
            if (target == typeof(string))
            {
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            if (value is IConvertible && (target.IsPrimitive || target == typeof(decimal)))
            {
                return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
            }
            if (target.IsEnum && value is IConvertible)
            {
                return Enum.ToObject(target, value);
            }
            return value;
        }

        static MethodInfo FindConversion(Type from, Type to)
        {
            foreach (var holder in new[] { to, from })
            {
                for (var t = holder; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (var m in t.GetMethods(BindingFlags.Public | BindingFlags.Static))
                    {
                        if ((m.Name == "op_Implicit" || m.Name == "op_Explicit") && to.IsAssignableFrom(m.ReturnType))
                        {
                            var p = m.GetParameters();
                            if (p.Length == 1 && p[0].ParameterType.IsAssignableFrom(from))
                            {
                                return m;
                            }
                        }
                    }
                }
            }
            return null;
        }

        static object ConverterFor(MemberInfo member)
        {
            if (member == null)
            {
                return null;
            }
            var attribute = member.GetCustomAttributes(true).FirstOrDefault(a => a.GetType().Name == "TypeConverterAttribute");
            if (attribute == null)
            {
                return null;
            }
            var typeName = attribute.GetType().GetProperty("ConverterTypeName")?.GetValue(attribute) as string;
            var converterType = attribute.GetType().GetProperty("ConverterType")?.GetValue(attribute) as Type;
            if (converterType == null && !string.IsNullOrEmpty(typeName))
            {
                converterType = Type.GetType(typeName, false) ?? XamlTypes.FindAnywhere(typeName.Split(',')[0].Trim(), null);
            }
            if (converterType == null)
            {
                return null;
            }
            lock (Converters)
            {
                if (!Converters.TryGetValue(converterType, out var converter))
                {
                    converter = Activator.CreateInstance(converterType);
                    Converters[converterType] = converter;
                }
                return converter;
            }
        }

        static object RunConverter(object converter, string text)
        {
            var type = converter.GetType();
            var one = type.GetMethod("ConvertFromInvariantString", new[] { typeof(string) });
            if (one != null)
            {
                return one.Invoke(converter, new object[] { text });
            }
            var two = type.GetMethod("ConvertFromInvariantString", new[] { typeof(string), typeof(IServiceProvider) });
            if (two != null)
            {
                return two.Invoke(converter, new object[] { text, null });
            }
            var from = type.GetMethod("ConvertFrom", new[] { typeof(object) });
            if (from != null)
            {
                return from.Invoke(converter, new object[] { text });
            }
            throw new InvalidOperationException(type.FullName + " has no ConvertFromInvariantString(string)");
        }
    }
}

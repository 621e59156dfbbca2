// Part of the Xamarin.Forms stand-in: a parsed markup extension text, {Name positional, Key=Value, Key={Nested}}.
using System;
using System.Collections.Generic;
using System.Text;

namespace Xamarin.Forms.Xaml
{
    internal sealed class XamlMarkup
    {
        public string Name;
        public readonly List<KeyValuePair<string, object>> Args = new List<KeyValuePair<string, object>>();

        public object Positional
        {
            get
            {
                foreach (var a in Args)
                {
                    if (a.Key == null)
                    {
                        return a.Value;
                    }
                }
                return null;
            }
        }

        public object Get(string key)
        {
            foreach (var a in Args)
            {
                if (string.Equals(a.Key, key, StringComparison.OrdinalIgnoreCase))
                {
                    return a.Value;
                }
            }
            return null;
        }

        public static bool IsMarkup(string text)
        {
            return text != null && text.StartsWith("{", StringComparison.Ordinal) && !text.StartsWith("{}", StringComparison.Ordinal);
        }

        public static XamlMarkup Parse(string text)
        {
            var i = 0;
            var m = ParseAt(text, ref i);
            SkipSpace(text, ref i);
            if (i != text.Length)
            {
                throw new FormatException("unexpected text after markup extension: " + text);
            }
            return m;
        }

        static XamlMarkup ParseAt(string s, ref int i)
        {
            if (s[i] != '{')
            {
                throw new FormatException("markup extension must start with '{': " + s);
            }
            i++;
            SkipSpace(s, ref i);
            var start = i;
            while (i < s.Length && !char.IsWhiteSpace(s[i]) && s[i] != '}' && s[i] != ',')
            {
                i++;
            }
            var m = new XamlMarkup { Name = s.Substring(start, i - start) };
            SkipSpace(s, ref i);
            while (i < s.Length && s[i] != '}')
            {
                string key = null;
                object value;
                SkipSpace(s, ref i);
                if (s[i] == '{')
                {
                    value = ParseAt(s, ref i);
                }
                else if (s[i] == '\'' || s[i] == '"')
                {
                    value = Quoted(s, ref i);
                }
                else
                {
                    var token = Token(s, ref i);
                    SkipSpace(s, ref i);
                    if (i < s.Length && s[i] == '=')
                    {
                        key = token.Trim();
                        i++;
                        SkipSpace(s, ref i);
                        if (i < s.Length && s[i] == '{' && !(i + 1 < s.Length && s[i + 1] == '}'))
                        {
                            value = ParseAt(s, ref i);
                        }
                        else if (i < s.Length && (s[i] == '\'' || s[i] == '"'))
                        {
                            value = Quoted(s, ref i);
                        }
                        else
                        {
                            value = Token(s, ref i).Trim();
                        }
                    }
                    else
                    {
                        value = token.Trim();
                    }
                }
                m.Args.Add(new KeyValuePair<string, object>(key, value));
                SkipSpace(s, ref i);
                if (i < s.Length && s[i] == ',')
                {
                    i++;
                }
                else if (i < s.Length && s[i] != '}')
                {
                    throw new FormatException("expected ',' or '}' in markup extension: " + s);
                }
            }
            if (i >= s.Length)
            {
                throw new FormatException("markup extension not closed: " + s);
            }
            i++;
            return m;
        }

        static string Token(string s, ref int i)
        {
            var sb = new StringBuilder();
            var depth = 0;
            while (i < s.Length)
            {
                var c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    sb.Append(s[i + 1]);
                    i += 2;
                    continue;
                }
                if (c == '{')
                {
                    depth++;
                }
                else if (c == '}')
                {
                    if (depth == 0)
                    {
                        break;
                    }
                    depth--;
                }
                else if ((c == ',' || c == '=') && depth == 0)
                {
                    break;
                }
                sb.Append(c);
                i++;
            }
            return sb.ToString();
        }

        static string Quoted(string s, ref int i)
        {
            var quote = s[i++];
            var sb = new StringBuilder();
            while (i < s.Length && s[i] != quote)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    i++;
                }
                sb.Append(s[i++]);
            }
            if (i >= s.Length)
            {
                throw new FormatException("quoted value not closed: " + s);
            }
            i++;
            var text = sb.ToString();
            return text.StartsWith("{", StringComparison.Ordinal) ? "{}" + text : text;
        }

        static void SkipSpace(string s, ref int i)
        {
            while (i < s.Length && char.IsWhiteSpace(s[i]))
            {
                i++;
            }
        }
    }
}

// Part of the Xamarin.Forms stand-in: builds a XAML element tree by reflection into objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Xaml
{
    internal sealed class XamlBuilder
    {
        static readonly object Skip = new object();
        const BindingFlags Instance = BindingFlags.Public | BindingFlags.Instance;
        const BindingFlags Static = BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;

        readonly string file;
        readonly Assembly assembly;
        readonly object root;
        readonly HashSet<string> ignorable = new HashSet<string> { XamlTypes.DesignUri, XamlTypes.McUri };

        XamlBuilder(string file, Assembly assembly, object root, XElement rootNode)
        {
            this.file = file;
            this.assembly = assembly;
            this.root = root;
            var ignorableAttr = rootNode.Attribute(XName.Get("Ignorable", XamlTypes.McUri))?.Value;
            foreach (var prefix in (ignorableAttr ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var ns = rootNode.GetNamespaceOfPrefix(prefix);
                if (ns != null)
                {
                    ignorable.Add(ns.NamespaceName);
                }
            }
        }

        sealed class Scope
        {
            public Scope Parent;
            public INameScope NameScope;
            public readonly Dictionary<string, object> Names = new Dictionary<string, object>();
            public readonly List<Action> Deferred = new List<Action>();
            public List<object> Stack;
        }

        sealed class ReferenceMarker
        {
            public string Name;
            public IXmlLineInfo Line;
        }

        sealed class DynamicResourceMarker
        {
            public string Key;
        }

        public static void Load(object root, XDocument doc, string file, Assembly assembly, List<object> outerStack)
        {
            var builder = new XamlBuilder(file, assembly, root, doc.Root);
            var scope = new Scope { Stack = outerStack != null ? new List<object>(outerStack) : new List<object>() };
            if (root is BindableObject bindable)
            {
                scope.NameScope = NameScope.GetNameScope(bindable);
                if (scope.NameScope == null)
                {
                    scope.NameScope = new NameScope();
                    NameScope.SetNameScope(bindable, scope.NameScope);
                }
            }
            builder.Fill(root, doc.Root, scope, null);
            builder.RunDeferred(scope);
        }

        void RunDeferred(Scope scope)
        {
            foreach (var action in scope.Deferred.ToList())
            {
                action();
            }
            scope.Deferred.Clear();
        }

        XamlParseException Error(string message, IXmlLineInfo line, Exception inner = null)
        {
            return new XamlParseException(message, file, line, inner);
        }

        T Guard<T>(IXmlLineInfo line, Func<T> work)
        {
            try
            {
                return work();
            }
            catch (XamlParseException)
            {
                throw;
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null)
                {
                    e = e.InnerException;
                }
                if (e is XamlParseException xpe)
                {
                    throw xpe;
                }
                throw Error(e.Message, line, e);
            }
        }

        bool Ignored(XName name)
        {
            return ignorable.Contains(name.NamespaceName);
        }

        static string XAttr(XElement node, string name)
        {
            return node.Attribute(XName.Get(name, XamlTypes.X2009))?.Value ?? node.Attribute(XName.Get(name, XamlTypes.X2006))?.Value;
        }

        static bool IsPropertyElement(XElement node)
        {
            return node.Name.LocalName.Contains(".");
        }

        IEnumerable<XElement> Children(XElement node)
        {
            return node.Elements().Where(e => !Ignored(e.Name) && !(XamlTypes.IsX(e.Name.NamespaceName) && e.Name.LocalName == "Arguments"));
        }

        static string Text(XElement node)
        {
            var text = string.Concat(node.Nodes().OfType<XText>().Select(t => t.Value));
            return string.IsNullOrWhiteSpace(text) ? null : text.Trim();
        }

        // ---- elements

        Type ElementType(XElement node)
        {
            var typeArgs = Guard(node, () => XamlTypes.TypeArguments(XAttr(node, "TypeArguments"), node, assembly));
            var type = XamlTypes.Resolve(node.Name.NamespaceName, node.Name.LocalName, typeArgs, assembly);
            if (type == null)
            {
                throw Error("Type " + node.Name.LocalName + " not found in xmlns " + node.Name.NamespaceName, node);
            }
            return type;
        }

        Type ValueTypeOf(XElement node)
        {
            return CollapsedOnPlatform(node) ? OnPlatformValueType(node) : ElementType(node);
        }

        static bool CollapsedOnPlatform(XElement node)
        {
            return XamlTypes.IsXf(node.Name.NamespaceName) && node.Name.LocalName == "OnPlatform" && XAttr(node, "Key") == null;
        }

        Type OnPlatformValueType(XElement node)
        {
            var args = Guard(node, () => XamlTypes.TypeArguments(XAttr(node, "TypeArguments"), node, assembly));
            if (args == null || args.Length != 1)
            {
                throw Error("OnPlatform needs x:TypeArguments", node);
            }
            return args[0];
        }

        static bool IsOnPlatform(Type type)
        {
            return type.IsGenericType && type.Name == "OnPlatform`1";
        }

        object CreateElement(XElement node, Scope scope)
        {
            var ns = node.Name.NamespaceName;
            var local = node.Name.LocalName;
            if (XamlTypes.IsX(ns))
            {
                return Guard(node, () => CreateXElement(node, scope));
            }
            if (CollapsedOnPlatform(node))
            {
                return Guard(node, () => CreateOnPlatform(null, OnPlatformValueType(node), node, scope));
            }
            var type = ElementType(node);
            if (IsOnPlatform(type))
            {
                return Guard(node, () => CreateOnPlatform(type, type.GetGenericArguments()[0], node, scope));
            }
            if (type == typeof(DataTemplate) || type.FullName == "Xamarin.Forms.ControlTemplate")
            {
                return Guard(node, () => CreateTemplate(type, node, scope));
            }
            // A StyleSheet element builds nothing here, and the Skip value keeps it out of
            // collections, so CSS is never applied; Xamarin.Forms parses the style sheet and
            // applies it to the page.
            if (type.FullName == "Xamarin.Forms.StyleSheets.StyleSheet")
            {
                return Skip;
            }
            var consumed = new HashSet<XName>();
            object obj;
            var source = node.Attribute("Source");
            if (typeof(ResourceDictionary).IsAssignableFrom(type) && source != null)
            {
                consumed.Add(source.Name);
                obj = Guard(source, () => LoadSourceDictionary(type, source.Value, node, scope));
            }
            else
            {
                var text = Text(node);
                if (text != null && !Children(node).Any() && ContentProperty(type) == null)
                {
                    return Guard(node, () => XamlValues.ConvertString(text, type, null));
                }
                obj = Guard(node, () => Instantiate(type, node, scope, consumed));
            }
            Fill(obj, node, scope, consumed);
            if (obj is IMarkupExtension extension)
            {
                obj = Guard(node, () => extension.ProvideValue(new XamlServiceProvider(scope.Stack.LastOrDefault(), null, root)));
            }
            return obj;
        }

        object CreateXElement(XElement node, Scope scope)
        {
            var local = node.Name.LocalName;
            switch (local)
            {
                case "Null":
                    return null;
                case "Array":
                {
                    var typeAttr = node.Attribute("Type")?.Value;
                    var itemType = typeAttr == null ? typeof(object)
                        : XamlMarkup.IsMarkup(typeAttr) ? (Type)EvalMarkup(XamlMarkup.Parse(typeAttr), null, null, null, node, scope)
                        : XamlTypes.ResolveQualified(typeAttr, node, assembly);
                    var items = Children(node).Select(e => CreateElement(e, scope)).ToList();
                    var array = Array.CreateInstance(itemType, items.Count);
                    for (var i = 0; i < items.Count; i++)
                    {
                        array.SetValue(XamlValues.ConvertObject(items[i], itemType), i);
                    }
                    return array;
                }
                case "Static":
                    return StaticMember(node.Attribute("Member")?.Value, node);
                case "Type":
                    return XamlTypes.ResolveQualified(node.Attribute("TypeName")?.Value ?? "", node, assembly);
                case "Reference":
                    return FindName(scope, node.Attribute("Name")?.Value, node);
            }
            var type = XamlTypes.Resolve(node.Name.NamespaceName, local, null, assembly);
            if (type == null)
            {
                throw Error("Unknown x: element " + local, node);
            }
            var text = Text(node) ?? "";
            return type == typeof(string) ? text : XamlValues.ConvertString(text, type, null);
        }

        object Instantiate(Type type, XElement node, Scope scope, HashSet<XName> consumed)
        {
            var argsNode = node.Elements().FirstOrDefault(e => XamlTypes.IsX(e.Name.NamespaceName) && e.Name.LocalName == "Arguments");
            var args = argsNode?.Elements().Where(e => !Ignored(e.Name)).Select(e => CreateElement(e, scope)).ToArray() ?? new object[0];
            var factory = XAttr(node, "FactoryMethod");
            if (factory != null)
            {
                foreach (var method in type.GetMethods(Static).Where(m => m.Name == factory))
                {
                    var converted = Match(method.GetParameters(), args);
                    if (converted != null)
                    {
                        return method.Invoke(null, converted);
                    }
                }
                throw Error("No factory method " + type.Name + "." + factory + " takes " + args.Length + " argument(s)", node);
            }
            if (args.Length > 0)
            {
                foreach (var ctor in type.GetConstructors())
                {
                    var converted = Match(ctor.GetParameters(), args);
                    if (converted != null)
                    {
                        return ctor.Invoke(converted);
                    }
                }
                throw Error("No constructor of " + type.Name + " takes " + args.Length + " argument(s)", node);
            }
            var attributes = node.Attributes().Where(a => a.Name.NamespaceName == "").ToDictionary(a => a.Name.LocalName.ToLowerInvariant(), a => a);
            ConstructorInfo best = null;
            var bestMatched = 0;
            var hasDefault = type.IsValueType || type.GetConstructor(Type.EmptyTypes) != null;
            foreach (var ctor in type.GetConstructors())
            {
                var ps = ctor.GetParameters();
                var matched = ps.Count(p => attributes.ContainsKey(p.Name.ToLowerInvariant()));
                var needed = !hasDefault || ps.Any(p => attributes.TryGetValue(p.Name.ToLowerInvariant(), out var a) && !Settable(type, a.Name.LocalName));
                if (needed && matched > 0 && matched > bestMatched && ps.All(p => attributes.ContainsKey(p.Name.ToLowerInvariant()) || p.IsOptional))
                {
                    best = ctor;
                    bestMatched = matched;
                }
            }
            if (best != null)
            {
                var values = best.GetParameters().Select(p =>
                {
                    if (!attributes.TryGetValue(p.Name.ToLowerInvariant(), out var attr))
                    {
                        return p.DefaultValue;
                    }
                    consumed.Add(attr.Name);
                    return Guard(attr, () =>
                    {
                        var value = Evaluate(attr.Value, null, p.ParameterType, null, node, scope);
                        return value is string s ? ConvertText(s, null, p.ParameterType, p.Member, node, scope) : XamlValues.ConvertObject(value, p.ParameterType);
                    });
                }).ToArray();
                return best.Invoke(values);
            }
            if (hasDefault)
            {
                return Activator.CreateInstance(type);
            }
            throw Error("Type " + type.Name + " has no default constructor", node);
        }

        static bool Settable(Type type, string name)
        {
            if (typeof(BindableObject).IsAssignableFrom(type) && BindableField(type, name) != null)
            {
                return true;
            }
            var pi = ClrProperty(type, name);
            return pi != null && pi.SetMethod != null && pi.SetMethod.IsPublic;
        }

        static object[] Match(ParameterInfo[] parameters, object[] args)
        {
            if (parameters.Length != args.Length)
            {
                return null;
            }
            var result = new object[args.Length];
            for (var i = 0; i < args.Length; i++)
            {
                try
                {
                    result[i] = XamlValues.ConvertObject(args[i], parameters[i].ParameterType);
                }
                catch (Exception)
                {
                    return null;
                }
                if (result[i] != null && !parameters[i].ParameterType.IsInstanceOfType(result[i]))
                {
                    return null;
                }
            }
            return result;
        }

        /// <summary>
        /// Xamarin.Forms picks the value for Device.RuntimePlatform, but this stub always takes
        /// Android. It takes the Android attribute first, then the first On whose Platform list
        /// names Android, then Default, and then the value type's zero value or null. A keyed
        /// OnPlatform&lt;T&gt; is rebuilt with only Default and one Android entry, so values for
        /// iOS and other platforms are lost.
        /// </summary>
        object CreateOnPlatform(Type type, Type valueType, XElement node, Scope scope)
        {
            object chosen = null;
            var found = false;
            var android = node.Attribute("Android");
            if (android != null)
            {
                chosen = Evaluate(android.Value, null, valueType, null, node, scope);
                found = true;
            }
            foreach (var on in Children(node).Where(e => e.Name.LocalName == "On"))
            {
                var platforms = (on.Attribute("Platform")?.Value ?? "").Split(',').Select(p => p.Trim());
                if (found || !platforms.Contains("Android"))
                {
                    continue;
                }
                var valueAttr = on.Attribute("Value");
                var valueElement = on.Elements().FirstOrDefault(e => e.Name.LocalName == "On.Value");
                if (valueAttr != null)
                {
                    chosen = Evaluate(valueAttr.Value, null, valueType, null, on, scope);
                }
                else if (valueElement != null)
                {
                    chosen = CreateElement(Children(valueElement).First(), scope);
                }
                found = true;
            }
            if (!found && node.Attribute("Default") != null)
            {
                chosen = Evaluate(node.Attribute("Default").Value, null, valueType, null, node, scope);
                found = true;
            }
            chosen = found ? XamlValues.ConvertObject(chosen, valueType) : (valueType.IsValueType ? Activator.CreateInstance(valueType) : null);
            if (type == null)
            {
                return chosen;
            }
            var onPlatform = Activator.CreateInstance(type);
            type.GetProperty("Default")?.SetValue(onPlatform, chosen);
            var onType = typeof(BindableObject).Assembly.GetType("Xamarin.Forms.On");
            var list = type.GetProperty("Platforms")?.GetValue(onPlatform) as IList;
            if (onType != null && list != null)
            {
                var on = Activator.CreateInstance(onType);
                onType.GetProperty("Platform")?.SetValue(on, new List<string> { "Android" });
                onType.GetProperty("Value")?.SetValue(on, chosen);
                list.Add(on);
            }
            return onPlatform;
        }

        object CreateTemplate(Type type, XElement node, Scope scope)
        {
            var content = Children(node).Where(e => !IsPropertyElement(e)).ToList();
            if (content.Count > 1)
            {
                throw Error(type.Name + " can hold one element", node);
            }
            var stack = new List<object>(scope.Stack);
            Func<object> factory = () =>
            {
                if (content.Count == 0)
                {
                    return null;
                }
                var inner = new Scope { Parent = scope, Stack = new List<object>(stack), NameScope = new NameScope() };
                var made = CreateElement(content[0], inner);
                if (made is BindableObject bindable)
                {
                    NameScope.SetNameScope(bindable, inner.NameScope);
                }
                RunDeferred(inner);
                return made;
            };
            return Activator.CreateInstance(type, factory);
        }

        object LoadSourceDictionary(Type type, string source, XElement node, Scope scope)
        {
            var path = XamlResources.Combine(file, source);
            if (!XamlResources.TryFindByPath(assembly, path, out var name, out var text))
            {
                throw Error("ResourceDictionary Source \"" + source + "\" not found (looked for embedded resource " + path + ")", node.Attribute("Source"));
            }
            var doc = Extensions.Parse(text, name);
            var cls = XAttr(doc.Root, "Class");
            if (cls != null)
            {
                var clsType = XamlTypes.FindAnywhere(cls, assembly) ?? throw Error("Type " + cls + " (x:Class of " + name + ") not found", node);
                return Activator.CreateInstance(clsType);
            }
            var dictionary = Activator.CreateInstance(type);
            Load(dictionary, doc, name, assembly, scope.Stack);
            return dictionary;
        }

        // ---- filling an object from its node

        void Fill(object obj, XElement node, Scope scope, HashSet<XName> consumed)
        {
            scope.Stack.Add(obj);
            try
            {
                var name = XAttr(node, "Name");
                if (name != null)
                {
                    RegisterName(obj, name, scope, node);
                }
                var children = Children(node).ToList();
                foreach (var element in children.Where(e => IsPropertyElement(e) && e.Name.LocalName.EndsWith(".Resources", StringComparison.Ordinal)))
                {
                    ApplyPropertyElement(obj, element, scope);
                }
                var attributes = node.Attributes().Where(a => !a.IsNamespaceDeclaration && (consumed == null || !consumed.Contains(a.Name)))
                    .OrderBy(a => a.Name.LocalName == "Property" ? 0 : 1).ToList();
                foreach (var attr in attributes)
                {
                    ApplyAttribute(obj, attr, node, scope);
                }
                var content = new List<XElement>();
                foreach (var element in children)
                {
                    if (!IsPropertyElement(element))
                    {
                        content.Add(element);
                    }
                    else if (!element.Name.LocalName.EndsWith(".Resources", StringComparison.Ordinal))
                    {
                        ApplyPropertyElement(obj, element, scope);
                    }
                }
                var text = Text(node);
                if (content.Count > 0 || text != null)
                {
                    ApplyContent(obj, content, text, node, scope);
                }
            }
            finally
            {
                scope.Stack.RemoveAt(scope.Stack.Count - 1);
            }
        }

        void RegisterName(object obj, string name, Scope scope, XElement node)
        {
            if (scope.Names.ContainsKey(name))
            {
                throw Error("An element with the name \"" + name + "\" already exists in this NameScope", node);
            }
            scope.Names[name] = obj;
            scope.NameScope?.RegisterName(name, obj);
            if (obj is Element element && element.StyleId == null)
            {
                element.StyleId = name;
            }
        }

        object FindName(Scope scope, string name, IXmlLineInfo line)
        {
            for (var s = scope; s != null; s = s.Parent)
            {
                if (s.Names.TryGetValue(name, out var found))
                {
                    return found;
                }
            }
            return new ReferenceMarker { Name = name, Line = line };
        }

        object ResolveMarker(ReferenceMarker marker, Scope scope)
        {
            var found = FindName(scope, marker.Name, marker.Line);
            if (found is ReferenceMarker)
            {
                throw Error("Can not find the object referenced by `" + marker.Name + "`", marker.Line);
            }
            return found;
        }

        void ApplyAttribute(object obj, XAttribute attr, XElement node, Scope scope)
        {
            var ns = attr.Name.NamespaceName;
            var local = attr.Name.LocalName;
            if (XamlTypes.IsX(ns) || Ignored(attr.Name) || ns == "http://www.w3.org/XML/1998/namespace")
            {
                return;
            }
            Guard(attr, () =>
            {
                var dot = local.LastIndexOf('.');
                if (dot < 0 && ns == "")
                {
                    SetMember(obj, local, attr.Value, node, scope, attr);
                    return 0;
                }
                if (dot < 0)
                {
                    throw Error("Attribute " + attr.Name + " has an xmlns but no owner type", attr);
                }
                var ownerUri = ns == "" ? node.GetDefaultNamespace().NamespaceName : ns;
                var owner = XamlTypes.Resolve(ownerUri, local.Substring(0, dot), null, assembly);
                SetAttachedOrOwn(obj, owner, ownerUri, local.Substring(0, dot), local.Substring(dot + 1), attr.Value, node, scope, attr);
                return 0;
            });
        }

        void SetAttachedOrOwn(object obj, Type owner, string ownerUri, string ownerName, string property, object raw, XElement node, Scope scope, IXmlLineInfo line)
        {
            if (owner != null && owner.IsInstanceOfType(obj))
            {
                SetMember(obj, property, raw, node, scope, line);
                return;
            }
            var field = owner?.GetField(property + "Property", Static);
            if (field == null || !(field.GetValue(null) is BindableProperty bp))
            {
                // An attached property in a PlatformConfiguration namespace that cannot be
                // resolved is dropped here without error, where Xamarin.Forms reports a
                // XamlParseException.
                if (ownerUri.Contains("Xamarin.Forms.PlatformConfiguration"))
                {
                    return;
                }
                throw Error(owner == null ? "Type " + ownerName + " not found in xmlns " + ownerUri : "No attached property " + ownerName + "." + property, line);
            }
            if (!(obj is BindableObject))
            {
                throw Error("Attached property " + ownerName + "." + property + " set on " + obj.GetType().Name + ", which is not a BindableObject", line);
            }
            AssignValue(obj, bp, field, null, raw, node, scope, line);
        }

        static FieldInfo BindableField(Type type, string name)
        {
            var field = type.GetField(name + "Property", Static);
            return field != null && field.FieldType == typeof(BindableProperty) ? field : null;
        }

        static PropertyInfo ClrProperty(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var p = t.GetProperty(name, Instance | BindingFlags.DeclaredOnly);
                if (p != null && p.GetIndexParameters().Length == 0)
                {
                    return p;
                }
            }
            return null;
        }

        void SetMember(object obj, string name, object raw, XElement node, Scope scope, IXmlLineInfo line)
        {
            var type = obj.GetType();
            var field = BindableField(type, name);
            var bp = obj is BindableObject ? field?.GetValue(null) as BindableProperty : null;
            var pi = ClrProperty(type, name);
            if (bp == null && pi == null)
            {
                var ev = type.GetEvent(name, Instance);
                if (ev != null && raw is string handler)
                {
                    WireEvent(obj, ev, handler, line);
                    return;
                }
                throw Error("No property, BindableProperty, or event found for \"" + name + "\" on " + type.Name, line);
            }
            AssignValue(obj, bp, (MemberInfo)pi ?? field, pi, raw, node, scope, line);
        }

        void WireEvent(object obj, EventInfo ev, string handler, IXmlLineInfo line)
        {
            for (var t = root.GetType(); t != null; t = t.BaseType)
            {
                foreach (var method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == handler))
                {
                    var d = Delegate.CreateDelegate(ev.EventHandlerType, root, method, false);
                    if (d != null)
                    {
                        ev.AddEventHandler(obj, d);
                        return;
                    }
                }
            }
            throw Error("No method " + handler + " with correct signature found on type " + root.GetType().FullName, line);
        }

        Type TargetTypeOf(object obj, BindableProperty bp, PropertyInfo pi)
        {
            if (bp != null)
            {
                return bp.ReturnType;
            }
            if (pi != null && pi.Name == "Value" && pi.PropertyType == typeof(object)
                && obj.GetType().GetProperty("Property")?.GetValue(obj) is BindableProperty target)
            {
                return target.ReturnType;
            }
            return pi?.PropertyType;
        }

        void AssignValue(object obj, BindableProperty bp, MemberInfo member, PropertyInfo pi, object raw, XElement node, Scope scope, IXmlLineInfo line)
        {
            var targetType = TargetTypeOf(obj, bp, pi);
            object value;
            if (raw is string text && !XamlMarkup.IsMarkup(text))
            {
                if (text.StartsWith("{}", StringComparison.Ordinal))
                {
                    text = text.Substring(2);
                }
                value = ConvertText(text, obj, targetType, member, node, scope);
            }
            else
            {
                value = Evaluate(raw, obj, targetType, (object)bp ?? pi, node, scope);
            }
            Apply(obj, bp, member, pi, targetType, value, scope, line);
        }

        object ConvertText(string text, object obj, Type targetType, MemberInfo member, XElement node, Scope scope)
        {
            if (targetType == typeof(BindableProperty))
            {
                return FindBindableProperty(text, node, scope);
            }
            if (targetType == typeof(Type))
            {
                return XamlTypes.ResolveQualified(text, node, assembly) ?? throw Error("Type " + text + " not found", node);
            }
            if (targetType != null && typeof(Element).IsAssignableFrom(targetType) && !XamlValues.HasConverter(targetType, member))
            {
                return FindName(scope, text, node);
            }
            return XamlValues.ConvertString(text, targetType, member);
        }

        BindableProperty FindBindableProperty(string text, XElement node, Scope scope)
        {
            text = text.Trim();
            var colon = text.IndexOf(':');
            var dot = text.LastIndexOf('.');
            Type owner;
            if (dot > 0)
            {
                owner = XamlTypes.ResolveQualified(text.Substring(0, dot), node, assembly);
            }
            else
            {
                owner = scope.Stack.AsEnumerable().Reverse()
                    .Select(o => o.GetType().GetProperty("TargetType")?.GetValue(o) as Type).FirstOrDefault(t => t != null);
            }
            var name = dot > 0 ? text.Substring(dot + 1) : (colon >= 0 ? text.Substring(colon + 1) : text);
            var field = owner == null ? null : BindableField(owner, name);
            if (field == null)
            {
                throw Error("Can not resolve property \"" + text + "\"" + (owner == null ? " (no TargetType)" : " on " + owner.Name), node);
            }
            return (BindableProperty)field.GetValue(null);
        }

        void Apply(object obj, BindableProperty bp, MemberInfo member, PropertyInfo pi, Type targetType, object value, Scope scope, IXmlLineInfo line)
        {
            if (value is DynamicResourceMarker dynamic)
            {
                if (bp != null && obj is Element element)
                {
                    element.SetDynamicResource(bp, dynamic.Key);
                    return;
                }
                value = pi != null && pi.PropertyType == typeof(object) ? new DynamicResource(dynamic.Key) : Lookup(dynamic.Key, scope, line);
            }
            if (value is ReferenceMarker || (value is Binding pending && pending.Source is ReferenceMarker))
            {
                scope.Deferred.Add(() => Guard(line, () =>
                {
                    var resolved = value;
                    if (value is ReferenceMarker marker)
                    {
                        resolved = ResolveMarker(marker, scope);
                    }
                    else
                    {
                        var binding = (Binding)value;
                        binding.Source = ResolveMarker((ReferenceMarker)binding.Source, scope);
                    }
                    Apply(obj, bp, member, pi, targetType, resolved, scope, line);
                    return 0;
                }));
                return;
            }
            if (value is BindingBase bindingBase && !(pi != null && typeof(BindingBase).IsAssignableFrom(pi.PropertyType)))
            {
                if (bp != null)
                {
                    ((BindableObject)obj).SetBinding(bp, bindingBase);
                    return;
                }
                if (pi == null || pi.PropertyType != typeof(object))
                {
                    throw Error("Cannot bind \"" + member?.Name + "\": it is not a BindableProperty", line);
                }
            }
            if (value is string s && targetType != null && targetType != typeof(string) && targetType != typeof(object))
            {
                value = XamlValues.ConvertString(s, targetType, member);
            }
            else
            {
                value = XamlValues.ConvertObject(value, targetType);
            }
            if (bp != null)
            {
                ((BindableObject)obj).SetValue(bp, value);
            }
            else if (pi != null && pi.SetMethod != null && pi.SetMethod.IsPublic)
            {
                pi.SetValue(obj, value);
            }
            else if (pi != null && value is IEnumerable items && !(value is string) && pi.GetValue(obj) is object collection)
            {
                foreach (var item in items)
                {
                    AddItem(collection, item, null, line);
                }
            }
            else
            {
                throw Error("Property \"" + member?.Name + "\" on " + obj.GetType().Name + " is read-only", line);
            }
        }

        // ---- property elements, content, collections

        void ApplyPropertyElement(object obj, XElement element, Scope scope)
        {
            Guard(element, () =>
            {
                var local = element.Name.LocalName;
                var dot = local.LastIndexOf('.');
                var ownerName = local.Substring(0, dot);
                var property = local.Substring(dot + 1);
                var owner = XamlTypes.Resolve(element.Name.NamespaceName, ownerName, null, assembly);
                if (owner == null)
                {
                    throw Error("Type " + ownerName + " not found in xmlns " + element.Name.NamespaceName, element);
                }
                if (owner.IsInstanceOfType(obj))
                {
                    var type = obj.GetType();
                    var field = BindableField(type, property);
                    var bp = obj is BindableObject ? field?.GetValue(null) as BindableProperty : null;
                    var pi = ClrProperty(type, property);
                    if (bp == null && pi == null)
                    {
                        throw Error("No property, BindableProperty, or event found for \"" + property + "\" on " + type.Name, element);
                    }
                    SetFromElements(obj, bp, (MemberInfo)pi ?? field, pi, Children(element).ToList(), Text(element), element, scope);
                }
                else
                {
                    var field = BindableField(owner, property);
                    if (field == null)
                    {
                        throw Error("No attached property " + ownerName + "." + property, element);
                    }
                    SetFromElements(obj, (BindableProperty)field.GetValue(null), field, null, Children(element).ToList(), Text(element), element, scope);
                }
                return 0;
            });
        }

        void ApplyContent(object obj, List<XElement> content, string text, XElement node, Scope scope)
        {
            var type = obj.GetType();
            var name = ContentProperty(type);
            if (name != null)
            {
                var field = BindableField(type, name);
                var bp = obj is BindableObject ? field?.GetValue(null) as BindableProperty : null;
                var pi = ClrProperty(type, name);
                SetFromElements(obj, bp, (MemberInfo)pi ?? field, pi, content, content.Count == 0 ? text : null, node, scope);
            }
            else if (content.Count > 0 && IsCollection(obj))
            {
                AddChildren(obj, content, scope);
            }
            else if (content.Count > 0)
            {
                throw Error("Can not set the content of " + type.Name + " as it doesn't have a ContentPropertyAttribute", content[0]);
            }
        }

        void SetFromElements(object obj, BindableProperty bp, MemberInfo member, PropertyInfo pi, List<XElement> elements, string text, XElement node, Scope scope)
        {
            if (elements.Count == 0)
            {
                if (text != null)
                {
                    AssignValue(obj, bp, member, pi, text, node, scope, node);
                }
                return;
            }
            var targetType = TargetTypeOf(obj, bp, pi);
            if (elements.Count == 1)
            {
                var valueType = ValueTypeOf(elements[0]);
                if (targetType == null || targetType.IsAssignableFrom(valueType) || typeof(IMarkupExtension).IsAssignableFrom(valueType)
                    || typeof(BindingBase).IsAssignableFrom(valueType) || !IsCollectionType(targetType))
                {
                    var value = CreateElement(elements[0], scope);
                    if (value != Skip)
                    {
                        Guard(elements[0], () =>
                        {
                            Apply(obj, bp, member, pi, targetType, value, scope, elements[0]);
                            return 0;
                        });
                    }
                    return;
                }
            }
            var collection = bp != null ? ((BindableObject)obj).GetValue(bp) : pi?.GetValue(obj);
            if (collection == null)
            {
                if (targetType == null || targetType.IsInterface || targetType.IsAbstract)
                {
                    throw Error("Property " + member?.Name + " is null and can not hold several elements", elements[0]);
                }
                collection = Activator.CreateInstance(targetType);
                Apply(obj, bp, member, pi, targetType, collection, scope, node);
            }
            AddChildren(collection, elements, scope);
        }

        void AddChildren(object collection, List<XElement> elements, Scope scope)
        {
            scope.Stack.Add(collection);
            try
            {
                foreach (var element in elements)
                {
                    var item = CreateElement(element, scope);
                    if (item != Skip)
                    {
                        AddItem(collection, item, element, element);
                    }
                }
            }
            finally
            {
                scope.Stack.RemoveAt(scope.Stack.Count - 1);
            }
        }

        void AddItem(object collection, object item, XElement element, IXmlLineInfo line)
        {
            Guard(line, () =>
            {
                if (collection is ResourceDictionary dictionary)
                {
                    var key = element == null ? null : XAttr(element, "Key");
                    if (key != null)
                    {
                        dictionary.Add(key, item);
                    }
                    else if (item is Style style)
                    {
                        dictionary.Add(style);
                    }
                    else if (item is ResourceDictionary merged)
                    {
                        dictionary.MergedDictionaries.Add(merged);
                    }
                    else
                    {
                        throw Error("Resources in ResourceDictionary require a x:Key attribute", line);
                    }
                    return 0;
                }
                var add = FindAdd(collection.GetType(), item);
                if (add != null)
                {
                    add.Invoke(collection, new[] { item });
                }
                else if (collection is IList list)
                {
                    list.Add(item);
                }
                else
                {
                    throw Error("Can not add " + item?.GetType().Name + " to " + collection.GetType().Name, line);
                }
                return 0;
            });
        }

        static MethodInfo FindAdd(Type type, object item)
        {
            var candidates = type.GetMethods(Instance).Where(m => m.Name == "Add")
                .Concat(type.GetInterfaces().Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ICollection<>))
                    .Select(i => i.GetMethod("Add")));
            foreach (var m in candidates)
            {
                var ps = m.GetParameters();
                if (ps.Length == 1 && (item == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(item)))
                {
                    return m;
                }
            }
            return null;
        }

        static bool IsCollection(object obj)
        {
            return IsCollectionType(obj.GetType());
        }

        static bool IsCollectionType(Type type)
        {
            return typeof(IList).IsAssignableFrom(type) || typeof(ResourceDictionary).IsAssignableFrom(type)
                || type.GetInterfaces().Concat(new[] { type }).Any(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ICollection<>));
        }

        static string ContentProperty(Type type)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var attribute = t.GetCustomAttributes(false).FirstOrDefault(a => a.GetType().Name == "ContentPropertyAttribute");
                if (attribute != null)
                {
                    return attribute.GetType().GetProperty("Name")?.GetValue(attribute) as string;
                }
            }
            return null;
        }

        // ---- markup extensions

        object Evaluate(object raw, object target, Type targetType, object targetProperty, XElement node, Scope scope)
        {
            if (raw is string text)
            {
                if (!XamlMarkup.IsMarkup(text))
                {
                    return text.StartsWith("{}", StringComparison.Ordinal) ? text.Substring(2) : text;
                }
                raw = Guard(node, () => XamlMarkup.Parse(text));
            }
            if (raw is XamlMarkup markup)
            {
                return EvalMarkup(markup, target, targetType, targetProperty, node, scope);
            }
            return raw;
        }

        string EvalString(object raw, XElement node, Scope scope)
        {
            var value = Evaluate(raw, null, typeof(string), null, node, scope);
            return value?.ToString();
        }

        object EvalMarkup(XamlMarkup m, object target, Type targetType, object targetProperty, XElement node, Scope scope)
        {
            var colon = m.Name.IndexOf(':');
            var prefix = colon < 0 ? null : m.Name.Substring(0, colon);
            var name = colon < 0 ? m.Name : m.Name.Substring(colon + 1);
            var uri = prefix == null ? node.GetDefaultNamespace().NamespaceName : node.GetNamespaceOfPrefix(prefix)?.NamespaceName;
            if (uri == null)
            {
                throw Error("Undeclared xmlns prefix '" + prefix + "' in " + m.Name, node);
            }
            if (name.EndsWith("Extension", StringComparison.Ordinal) && (XamlTypes.IsX(uri) || XamlTypes.IsXf(uri)))
            {
                name = name.Substring(0, name.Length - "Extension".Length);
            }
            if (XamlTypes.IsX(uri))
            {
                switch (name)
                {
                    case "Null":
                        return null;
                    case "Reference":
                        return FindName(scope, EvalString(m.Positional ?? m.Get("Name"), node, scope), node);
                    case "Static":
                        return StaticMember(EvalString(m.Positional ?? m.Get("Member"), node, scope), node);
                    case "Type":
                    {
                        var typeName = EvalString(m.Positional ?? m.Get("TypeName"), node, scope);
                        return XamlTypes.ResolveQualified(typeName, node, assembly) ?? throw Error("Type " + typeName + " not found", node);
                    }
                }
                throw Error("Unknown markup extension x:" + name, node);
            }
            if (XamlTypes.IsXf(uri) || string.IsNullOrEmpty(uri))
            {
                switch (name)
                {
                    case "Binding":
                        return MakeBinding(m, node, scope);
                    case "TemplateBinding":
                        return MakeTemplateBinding(m, node, scope);
                    case "StaticResource":
                        return Lookup(EvalString(m.Positional ?? m.Get("Key"), node, scope), scope, node);
                    case "DynamicResource":
                        return new DynamicResourceMarker { Key = EvalString(m.Positional ?? m.Get("Key"), node, scope) };
                    case "RelativeSource":
                        return MakeRelativeSource(m, node, scope);
                    // Xamarin.Forms chooses by the running platform, the device idiom and the
                    // current theme, and it updates AppThemeBinding when the theme changes. These
                    // cases always take Android, Phone and Light once, then fall back to Default.
                    // With neither, a value type gets its zero value and any other type gets null.
                    case "OnPlatform":
                        return Pick(m, targetType, target, targetProperty, node, scope, "Android", "Default");
                    case "OnIdiom":
                        return Pick(m, targetType, target, targetProperty, node, scope, "Phone", "Default");
                    case "AppThemeBinding":
                        return Pick(m, targetType, target, targetProperty, node, scope, "Light", "Default");
                }
            }
            var type = XamlTypes.Resolve(uri, name + "Extension", null, assembly) ?? XamlTypes.Resolve(uri, name, null, assembly);
            if (type == null)
            {
                throw Error("Markup extension " + m.Name + " not found", node);
            }
            var instance = Activator.CreateInstance(type);
            foreach (var arg in m.Args)
            {
                var key = arg.Key ?? ContentProperty(type);
                if (key == null)
                {
                    throw Error(type.Name + " takes no positional argument", node);
                }
                SetMember(instance, key, arg.Value, node, scope, node);
            }
            if (instance is IMarkupExtension extension)
            {
                return extension.ProvideValue(new XamlServiceProvider(target, targetProperty, root));
            }
            return instance;
        }

        object Pick(XamlMarkup m, Type targetType, object target, object targetProperty, XElement node, Scope scope, string first, string fallback)
        {
            var raw = m.Get(first) ?? m.Get(fallback);
            if (raw == null)
            {
                return targetType != null && targetType.IsValueType ? Activator.CreateInstance(targetType) : null;
            }
            return Evaluate(raw, target, targetType, targetProperty, node, scope);
        }

        Binding MakeBinding(XamlMarkup m, XElement node, Scope scope)
        {
            var binding = new Binding();
            var path = m.Positional ?? m.Get("Path");
            binding.Path = path == null ? "." : EvalString(path, node, scope);
            foreach (var arg in m.Args.Where(a => a.Key != null && !string.Equals(a.Key, "Path", StringComparison.OrdinalIgnoreCase)))
            {
                if (string.Equals(arg.Key, "Source", StringComparison.OrdinalIgnoreCase))
                {
                    binding.Source = Evaluate(arg.Value, binding, typeof(object), null, node, scope);
                    continue;
                }
                SetMember(binding, arg.Key, arg.Value, node, scope, node);
            }
            return binding;
        }

        object MakeTemplateBinding(XamlMarkup m, XElement node, Scope scope)
        {
            var path = EvalString(m.Positional ?? m.Get("Path"), node, scope) ?? ".";
            var type = typeof(BindableObject).Assembly.GetType("Xamarin.Forms.TemplateBinding");
            object binding;
            if (type != null)
            {
                binding = Activator.CreateInstance(type);
                type.GetProperty("Path")?.SetValue(binding, path);
            }
            else
            {
                binding = new Binding(path) { Source = TemplatedParent() };
            }
            foreach (var arg in m.Args.Where(a => a.Key != null && !string.Equals(a.Key, "Path", StringComparison.OrdinalIgnoreCase)))
            {
                SetMember(binding, arg.Key, arg.Value, node, scope, node);
            }
            return binding;
        }

        object MakeRelativeSource(XamlMarkup m, XElement node, Scope scope)
        {
            var modeText = EvalString(m.Positional ?? m.Get("Mode"), node, scope);
            var ancestorRaw = m.Get("AncestorType");
            var ancestor = ancestorRaw == null ? null
                : Evaluate(ancestorRaw, null, typeof(Type), null, node, scope) is Type t ? t
                : XamlTypes.ResolveQualified(EvalString(ancestorRaw, node, scope), node, assembly);
            var levelText = EvalString(m.Get("AncestorLevel"), node, scope);
            var level = levelText == null ? 1 : int.Parse(levelText);
            RelativeBindingSourceMode mode;
            if (modeText != null)
            {
                mode = (RelativeBindingSourceMode)Enum.Parse(typeof(RelativeBindingSourceMode), modeText, true);
            }
            else if (ancestor != null)
            {
                mode = typeof(Element).IsAssignableFrom(ancestor) ? RelativeBindingSourceMode.FindAncestor : RelativeBindingSourceMode.FindAncestorBindingContext;
            }
            else
            {
                throw Error("RelativeSource needs a Mode or an AncestorType", node);
            }
            if (mode == RelativeBindingSourceMode.Self)
            {
                return RelativeBindingSource.Self;
            }
            if (mode == RelativeBindingSourceMode.TemplatedParent)
            {
                return TemplatedParent();
            }
            return new RelativeBindingSource(mode, ancestor, level);
        }

        static object TemplatedParent()
        {
            return typeof(RelativeBindingSource).GetProperty("TemplatedParent", Static)?.GetValue(null)
                ?? new RelativeBindingSource(RelativeBindingSourceMode.TemplatedParent);
        }

        object StaticMember(string text, XElement node)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                throw Error("x:Static needs a Member", node);
            }
            var dot = text.LastIndexOf('.');
            var type = dot < 0 ? null : XamlTypes.ResolveQualified(text.Substring(0, dot), node, assembly);
            if (type == null)
            {
                throw Error("x:Static type of \"" + text + "\" not found", node);
            }
            var member = text.Substring(dot + 1);
            var field = type.GetField(member, Static);
            if (field != null)
            {
                return field.GetValue(null);
            }
            var property = type.GetProperty(member, Static);
            if (property != null)
            {
                return property.GetValue(null);
            }
            throw Error("x:Static member \"" + text + "\" not found", node);
        }

        object Lookup(string key, Scope scope, IXmlLineInfo line)
        {
            for (var i = scope.Stack.Count - 1; i >= 0; i--)
            {
                var resources = scope.Stack[i] as ResourceDictionary ?? ResourcesOf(scope.Stack[i]);
                if (resources != null && resources.TryGetValue(key, out var value))
                {
                    return value;
                }
            }
            var app = Application.Current?.Resources;
            if (app != null && app.TryGetValue(key, out var appValue))
            {
                return appValue;
            }
            throw Error("StaticResource not found for key " + key, line);
        }

        static ResourceDictionary ResourcesOf(object obj)
        {
            var property = obj.GetType().GetProperty("Resources", Instance);
            if (property == null || !typeof(ResourceDictionary).IsAssignableFrom(property.PropertyType) || property.GetIndexParameters().Length > 0)
            {
                return null;
            }
            try
            {
                return property.GetValue(obj) as ResourceDictionary;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}

// Part of the Xamarin.Forms stand-in: the services a markup extension gets while XAML loads.
using System;

namespace Xamarin.Forms.Xaml
{
    /// <summary>
    /// GetService returns this object for any service type it implements, otherwise null.
    /// </summary>
    internal sealed class XamlServiceProvider : IServiceProvider, IProvideValueTarget, IRootObjectProvider
    {
        public XamlServiceProvider(object targetObject, object targetProperty, object rootObject)
        {
            TargetObject = targetObject;
            TargetProperty = targetProperty;
            RootObject = rootObject;
        }

        public object TargetObject { get; }

        public object TargetProperty { get; }

        public object RootObject { get; }

        public object GetService(Type serviceType)
        {
            return serviceType != null && serviceType.IsInstanceOfType(this) ? this : null;
        }
    }
}

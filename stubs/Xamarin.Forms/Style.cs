// Part of the Xamarin.Forms stand-in: Style, setters applied to elements of a type.
using System;
using System.Collections.Generic;

namespace Xamarin.Forms
{
    [ContentProperty("Setters")]
    public sealed class Style
    {
        public Style(Type targetType)
        {
            // A null target type is simply stored in this stub, whereas Xamarin.Forms throws
            // ArgumentNullException.
            TargetType = targetType;
        }

        public Type TargetType { get; }

        public string Class { get; set; }

        public IList<Setter> Setters { get; } = new List<Setter>();

        internal void Apply(BindableObject target)
        {
            foreach (var setter in Setters)
            {
                setter.ApplyFromStyle(target);
            }
        }

        internal void Unapply(BindableObject target)
        {
            foreach (var setter in Setters)
            {
                setter.UnapplyFromStyle(target);
            }
        }
    }
}

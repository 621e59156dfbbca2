// Part of the Xamarin.Forms stand-in: RelativeSource (Self, or an ancestor of a type).
using System;

namespace Xamarin.Forms
{
    public sealed class RelativeBindingSource
    {
        public RelativeBindingSource(RelativeBindingSourceMode mode, Type ancestorType = null, int ancestorLevel = 1)
        {
            Mode = mode;
            AncestorType = ancestorType;
            AncestorLevel = ancestorLevel;
        }

        public static RelativeBindingSource Self { get; } = new RelativeBindingSource(RelativeBindingSourceMode.Self);

        public RelativeBindingSourceMode Mode { get; }

        public Type AncestorType { get; }

        public int AncestorLevel { get; }

        internal object Resolve(BindableObject target)
        {
            switch (Mode)
            {
                case RelativeBindingSourceMode.Self:
                    return target;
                case RelativeBindingSourceMode.FindAncestor:
                case RelativeBindingSourceMode.FindAncestorBindingContext:
                    int level = 0;
                    for (var e = (target as Element)?.Parent; e != null; e = e.Parent)
                    {
                        if (AncestorType != null && AncestorType.IsInstanceOfType(e) && ++level >= AncestorLevel)
                        {
                            return Mode == RelativeBindingSourceMode.FindAncestor ? e : e.BindingContext;
                        }
                    }
                    return null;
                default:
                    // Any other mode resolves to null in this stub; Xamarin.Forms resolves
                    // TemplatedParent to the element's templated parent.
                    return null;
            }
        }
    }
}

// Part of the Xamarin.Forms stand-in: the kinds of RelativeSource a binding may name.
namespace Xamarin.Forms
{
    public enum RelativeBindingSourceMode
    {
        TemplatedParent = 1,
        Self = 2,
        FindAncestor = 3,
        FindAncestorBindingContext = 4
    }
}

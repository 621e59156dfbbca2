// Part of the Xamarin.Forms stand-in: the key that allows writing a read-only BindableProperty.
namespace Xamarin.Forms
{
    public sealed class BindablePropertyKey
    {
        internal BindablePropertyKey(BindableProperty property)
        {
            // Xamarin.Forms rejects a null property here; this stub does not.
            BindableProperty = property;
        }

        public BindableProperty BindableProperty { get; }
    }
}

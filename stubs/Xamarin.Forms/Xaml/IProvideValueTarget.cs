// Part of the Xamarin.Forms stand-in: the object and property a markup extension's value goes to.
namespace Xamarin.Forms.Xaml
{
    public interface IProvideValueTarget
    {
        object TargetObject { get; }

        object TargetProperty { get; }
    }
}

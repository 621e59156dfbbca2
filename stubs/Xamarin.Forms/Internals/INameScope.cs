// Part of the Xamarin.Forms stand-in: a scope of x:Name'd objects (one per XAML root and per template instance).
namespace Xamarin.Forms.Internals
{
    public interface INameScope
    {
        object FindByName(string name);

        void RegisterName(string name, object scopedElement);
    }
}

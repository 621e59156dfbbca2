// Part of the Xamarin.Forms stand-in: the root object of the XAML being loaded.
namespace Xamarin.Forms.Xaml
{
    public interface IRootObjectProvider
    {
        object RootObject { get; }
    }
}

// Part of the Xamarin.Forms stand-in: where a toolbar item shows.
namespace Xamarin.Forms
{
    public enum ToolbarItemOrder
    {
        Default,
        Primary
    }
}

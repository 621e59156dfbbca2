/*
 * Adds no behaviour to ContentView and exists only as a named type.
 */
using Xamarin.Forms;

namespace ebank.Views.CustomControls
{
    public class FooterPage : ContentView
    {
    }
}

/*
 * Plain Entry subclass that adds no members or behavior of its own.
 */
using Xamarin.Forms;

namespace ebank.Controls
{
    public class CustomEntryBorderless : Entry
    {
    }
}

/*
 * Entry subclass with no members beyond an empty constructor.
 */
using Xamarin.Forms;

namespace ebank.Views.Renderers
{
    public class GradientEntry : Entry
    {
        public GradientEntry()
        {

        }
    }
}

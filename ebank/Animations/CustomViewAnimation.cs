/*
 * Fades a view in from transparent while sliding it to zero translation, both over 500 ms; the
 * task ends when both finish.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ebank.Animations
{
    public static class CustomViewAnimation
    {
        const uint Length = 500;

        public static Task FadeAnimY(View view)
        {
            view.Opacity = 0;
            return Task.WhenAll(
                view.FadeTo(1, Length, Easing.SinIn),
                view.TranslateTo(0, 0, Length, Easing.SinOut));
        }
    }
}

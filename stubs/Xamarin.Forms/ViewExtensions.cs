// Part of the Xamarin.Forms stand-in: the view animations; each waits its length, then sets the end value.
using System;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public static class ViewExtensions
    {
        public static Task<bool> FadeTo(this VisualElement view, double opacity, uint length = 250, Easing easing = null)
        {
            return Animate(view, length, () => view.Opacity = opacity);
        }

        public static Task<bool> ScaleTo(this VisualElement view, double scale, uint length = 250, Easing easing = null)
        {
            return Animate(view, length, () => view.Scale = scale);
        }

        public static Task<bool> TranslateTo(this VisualElement view, double x, double y, uint length = 250, Easing easing = null)
        {
            return Animate(view, length, () =>
            {
                view.TranslationX = x;
                view.TranslationY = y;
            });
        }

        public static Task<bool> RotateTo(this VisualElement view, double rotation, uint length = 250, Easing easing = null)
        {
            return Animate(view, length, () => view.Rotation = rotation);
        }

        public static Task<bool> RotateYTo(this VisualElement view, double rotation, uint length = 250, Easing easing = null)
        {
            return Animate(view, length, () => view.RotationY = rotation);
        }

        /// <summary>
        /// Easing is ignored, and nothing can cancel the wait, so the result is always false; in
        /// Xamarin.Forms, false means the animation ran to its end.
        /// </summary>
        static async Task<bool> Animate(VisualElement view, uint length, Action setEnd)
        {
            if (view == null)
            {
                throw new ArgumentNullException(nameof(view));
            }
            if (length > 0)
            {
                await Task.Delay((int)length);
            }
            setEnd();
            return false;
        }
    }
}

// Part of the Xamarin.Forms stand-in: the view animations; each waits its length, then sets the end value (true = cancelled).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public static class ViewExtensions
    {
        static readonly ConditionalWeakTable<VisualElement, Counter> Generations = new ConditionalWeakTable<VisualElement, Counter>();

        public static Task<bool> FadeTo(this VisualElement view, double opacity, uint length = 250, Easing easing = null)
        {
            return Animate(view, length, () => view.Opacity = opacity);
        }

        public static Task<bool> ScaleTo(this VisualElement view, double scale, uint length = 250, Easing easing = null)
        {
            return Animate(view, length, () => view.Scale = scale);
        }

        public static Task<bool> RelScaleTo(this VisualElement view, double dscale, uint length = 250, Easing easing = null)
        {
            return Animate(view, length, () => view.Scale += dscale);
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

        public static Task<bool> RelRotateTo(this VisualElement view, double drotation, uint length = 250, Easing easing = null)
        {
            return Animate(view, length, () => view.Rotation += drotation);
        }

        public static Task<bool> RotateXTo(this VisualElement view, double rotation, uint length = 250, Easing easing = null)
        {
            return Animate(view, length, () => view.RotationX = rotation);
        }

        public static Task<bool> RotateYTo(this VisualElement view, double rotation, uint length = 250, Easing easing = null)
        {
            return Animate(view, length, () => view.RotationY = rotation);
        }

        public static Task<bool> LayoutTo(this VisualElement view, Rectangle bounds, uint length = 250, Easing easing = null)
        {
            return Animate(view, length, () => { });
        }

        public static void CancelAnimations(VisualElement view)
        {
            Generations.GetOrCreateValue(view).Value++;
        }

        static async Task<bool> Animate(VisualElement view, uint length, Action setEnd)
        {
            if (view == null)
            {
                throw new ArgumentNullException(nameof(view));
            }
            var counter = Generations.GetOrCreateValue(view);
            int generation = counter.Value;
            if (length > 0)
            {
                await Task.Delay((int)length);
            }
            if (counter.Value != generation)
            {
                return true;
            }
            setEnd();
            return false;
        }

        sealed class Counter
        {
            public int Value;
        }
    }
}

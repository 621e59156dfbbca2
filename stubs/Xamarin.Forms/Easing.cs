// Part of the Xamarin.Forms stand-in: Easing, the pace of an animation (animations here just wait and set the end value).
using System;

namespace Xamarin.Forms
{
    public class Easing
    {
        public static readonly Easing Linear = new Easing(x => x);
        public static readonly Easing SinIn = new Easing(x => 1 - Math.Cos(x * Math.PI / 2));
        public static readonly Easing SinOut = new Easing(x => Math.Sin(x * Math.PI / 2));
        public static readonly Easing SinInOut = new Easing(x => -Math.Cos(Math.PI * x) / 2 + 0.5);
        public static readonly Easing CubicIn = new Easing(x => x * x * x);
        public static readonly Easing CubicOut = new Easing(x => Math.Pow(x - 1, 3) + 1);
        public static readonly Easing CubicInOut = new Easing(x => x < 0.5 ? 4 * x * x * x : Math.Pow(2 * x - 2, 3) / 2 + 1);
        public static readonly Easing BounceIn = new Easing(x => x);
        public static readonly Easing BounceOut = new Easing(x => x);
        public static readonly Easing SpringIn = new Easing(x => x * x * (2.7 * x - 1.7));
        public static readonly Easing SpringOut = new Easing(x => (x - 1) * (x - 1) * (2.7 * (x - 1) + 1.7) + 1);

        readonly Func<double, double> _easingFunc;

        public Easing(Func<double, double> easingFunc)
        {
            _easingFunc = easingFunc ?? throw new ArgumentNullException(nameof(easingFunc));
        }

        public double Ease(double v)
        {
            return _easingFunc(v);
        }

        public static implicit operator Easing(Func<double, double> func)
        {
            return new Easing(func);
        }
    }
}

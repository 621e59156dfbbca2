// Part of the Xamarin.Forms stand-in: Easing, the pace of an animation (animations here just wait and set the end value).
using System;

namespace Xamarin.Forms
{
    public class Easing
    {
        public static readonly Easing SinIn = new Easing(x => 1 - Math.Cos(x * Math.PI / 2));
        public static readonly Easing SinOut = new Easing(x => Math.Sin(x * Math.PI / 2));

        readonly Func<double, double> _easingFunc;

        public Easing(Func<double, double> easingFunc)
        {
            _easingFunc = easingFunc ?? throw new ArgumentNullException(nameof(easingFunc));
        }
    }
}

// Part of the Xamarin.Forms stand-in: OnPlatform<T>, a value per platform; the Android one is taken.
using System.Collections.Generic;
using System.Linq;

namespace Xamarin.Forms
{
    [ContentProperty("Platforms")]
    public class OnPlatform<T>
    {
        bool _hasAndroid;
        T _android;

        public T Android
        {
            get => _android;
            set
            {
                _android = value;
                _hasAndroid = true;
            }
        }

        public T iOS { get; set; }

        public T WinPhone { get; set; }

        public T Default { get; set; }

        public IList<On> Platforms { get; } = new List<On>();

        public static implicit operator T(OnPlatform<T> onPlatform)
        {
            var on = onPlatform.Platforms.FirstOrDefault(p => p.Platform != null && p.Platform.Contains(Device.RuntimePlatform));
            if (on != null)
            {
                object value = on.Value;
                if (ValueConversion.TryConvert(ref value, typeof(T)))
                {
                    return (T)value;
                }
            }
            // When no platform entry matches, this stub returns the Android value whenever one was
            // set, on any platform; Xamarin.Forms picks the running platform's own value instead.
            return onPlatform._hasAndroid ? onPlatform._android : onPlatform.Default;
        }
    }
}

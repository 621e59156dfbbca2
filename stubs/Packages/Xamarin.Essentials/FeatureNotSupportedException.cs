// Stand-in for Xamarin.Essentials: FeatureNotSupportedException (never thrown here; the app catches it).
using System;

namespace Xamarin.Essentials
{
    public class FeatureNotSupportedException : NotSupportedException
    {
    }
}

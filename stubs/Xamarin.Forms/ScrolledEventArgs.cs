// Part of the Xamarin.Forms stand-in: the argument of ScrollView.Scrolled.
using System;

namespace Xamarin.Forms
{
}

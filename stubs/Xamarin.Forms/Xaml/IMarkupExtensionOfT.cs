// Part of the Xamarin.Forms stand-in: a typed markup extension.
using System;

namespace Xamarin.Forms.Xaml
{
}

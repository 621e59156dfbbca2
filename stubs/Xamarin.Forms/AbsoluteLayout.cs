// Part of the Xamarin.Forms stand-in: AbsoluteLayout, views at given bounds.
namespace Xamarin.Forms
{
    public class AbsoluteLayout : Layout<View>
    {
        public static readonly BindableProperty LayoutBoundsProperty = BindableProperty.CreateAttached("LayoutBounds", typeof(Rectangle), typeof(AbsoluteLayout),
            new Rectangle(0, 0, -1, -1));

        public static readonly BindableProperty LayoutFlagsProperty = BindableProperty.CreateAttached("LayoutFlags", typeof(AbsoluteLayoutFlags), typeof(AbsoluteLayout),
            AbsoluteLayoutFlags.None);

        public static Rectangle GetLayoutBounds(BindableObject bindable)
        {
            return (Rectangle)bindable.GetValue(LayoutBoundsProperty);
        }

        public static void SetLayoutBounds(BindableObject bindable, Rectangle bounds)
        {
            bindable.SetValue(LayoutBoundsProperty, bounds);
        }

        public static AbsoluteLayoutFlags GetLayoutFlags(BindableObject bindable)
        {
            return (AbsoluteLayoutFlags)bindable.GetValue(LayoutFlagsProperty);
        }

        public static void SetLayoutFlags(BindableObject bindable, AbsoluteLayoutFlags flags)
        {
            bindable.SetValue(LayoutFlagsProperty, flags);
        }
    }
}

/*
 * Button that adds a bindable integer corner radius, defaulting to 20, exposed through the
 * ButtonCornerRadius wrapper.
 */
using Xamarin.Forms;

namespace ebank.Views.Renderers
{
    public class GradientButton : local.Forms.Framework.Shared.BaseButton
    {
        /// <summary>
        /// The registered name comes from BindableHelpers reading a lambda over a throwaway
        /// instance.
        /// </summary>
        public static readonly BindableProperty ButtonCornerRadiusProperty =
            BindableProperty.Create(BindableHelpers.GetPropertyName(() => new GradientButton().ButtonCornerRadius), typeof(int), typeof(GradientButton), 20);

        public int ButtonCornerRadius
        {
            get { return (int)GetValue(ButtonCornerRadiusProperty); }
            set { SetValue(ButtonCornerRadiusProperty, value); }
        }

        public GradientButton()
        {
        }
    }
}

// Part of the Xamarin.Forms stand-in: TabbedPage, pages shown one at a time behind tabs.
namespace Xamarin.Forms
{
    public class TabbedPage : MultiPage<Page>, IElementConfiguration<TabbedPage>
    {
        public static readonly BindableProperty BarBackgroundColorProperty = BindableProperty.Create(nameof(BarBackgroundColor), typeof(Color), typeof(TabbedPage),
            Color.Default);

        public static readonly BindableProperty BarTextColorProperty = BindableProperty.Create(nameof(BarTextColor), typeof(Color), typeof(TabbedPage), Color.Default);

        public static readonly BindableProperty SelectedTabColorProperty = BindableProperty.Create(nameof(SelectedTabColor), typeof(Color), typeof(TabbedPage),
            Color.Default);

        public static readonly BindableProperty UnselectedTabColorProperty = BindableProperty.Create(nameof(UnselectedTabColor), typeof(Color), typeof(TabbedPage),
            Color.Default);

        public Color BarBackgroundColor
        {
            get => (Color)GetValue(BarBackgroundColorProperty);
            set => SetValue(BarBackgroundColorProperty, value);
        }

        public Color BarTextColor
        {
            get => (Color)GetValue(BarTextColorProperty);
            set => SetValue(BarTextColorProperty, value);
        }

        public Color SelectedTabColor
        {
            get => (Color)GetValue(SelectedTabColorProperty);
            set => SetValue(SelectedTabColorProperty, value);
        }

        public Color UnselectedTabColor
        {
            get => (Color)GetValue(UnselectedTabColorProperty);
            set => SetValue(UnselectedTabColorProperty, value);
        }

        public new IPlatformElementConfiguration<T, TabbedPage> On<T>() where T : IConfigPlatform
        {
            return new PlatformElementConfiguration<T, TabbedPage>(this);
        }
    }
}

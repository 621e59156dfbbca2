// Part of the Xamarin.Forms stand-in: ContentPage, a page showing one view.
namespace Xamarin.Forms
{
    [ContentProperty("Content")]
    public class ContentPage : TemplatedPage
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentPage), null,
            propertyChanged: (b, o, n) => ((ContentPage)b).OnContentChanged((View)o, (View)n));

        public View Content
        {
            get => (View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        void OnContentChanged(View oldContent, View newContent)
        {
            RemoveLogicalChild(oldContent);
            if (newContent != null)
            {
                InsertLogicalChild(ContentIndex, newContent);
            }
        }
    }
}

// Part of the Xamarin.Forms stand-in: ContentView, a view holding one view.
namespace Xamarin.Forms
{
    [ContentProperty("Content")]
    public class ContentView : TemplatedView
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentView), null, propertyChanged: (b, o, n) => ((ContentView)b).OnContentChanged((View)o, (View)n));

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
                InsertLogicalChild(0, newContent);
            }
        }
    }
}

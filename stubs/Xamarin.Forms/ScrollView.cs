// Part of the Xamarin.Forms stand-in: ScrollView, a scrolling view holding one view.
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    [ContentProperty("Content")]
    public class ScrollView : Layout
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ScrollView), null, propertyChanged: (b, o, n) => ((ScrollView)b).OnContentChanged((View)o, (View)n));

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

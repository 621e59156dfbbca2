// Part of the Xamarin.Forms stand-in: ViewCell, a ListView row showing a view.
namespace Xamarin.Forms
{
    [ContentProperty("View")]
    public class ViewCell : Cell
    {
        View _view;

        public View View
        {
            get => _view;
            set
            {
                if (_view == value)
                {
                    return;
                }
                RemoveLogicalChild(_view);
                _view = value;
                if (value != null)
                {
                    AddLogicalChild(value);
                }
                OnPropertyChanged();
            }
        }
    }
}

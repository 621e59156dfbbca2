// Part of the Xamarin.Forms stand-in: MultiPage<T>, pages of which one (CurrentPage) is shown.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace Xamarin.Forms
{
    [ContentProperty("Children")]
    public abstract class MultiPage<T> : Page, IPageContainer<T> where T : Page
    {
        readonly ObservableCollection<T> _children = new ObservableCollection<T>();
        T _current;

        protected MultiPage()
        {
            _children.CollectionChanged += OnChildrenChanged;
        }

        public IList<T> Children => _children;

        public T CurrentPage
        {
            get => _current;
            set
            {
                if (_current == value)
                {
                    return;
                }
                var old = _current;
                if (old != null)
                {
                    SetChildShown(old, false);
                    if (IsAppeared)
                    {
                        old.SendDisappearing();
                    }
                }
                _current = value;
                if (value != null)
                {
                    SetChildShown(value, true);
                    if (IsAppeared)
                    {
                        value.SendAppearing();
                    }
                }
                // Xamarin.Forms also raises CurrentPageChanged after the switch; this stub has no
                // such event.
                OnPropertyChanged();
            }
        }

        internal override IEnumerable<Page> ShownPages => _current == null ? Enumerable.Empty<Page>() : new Page[] { _current };

        protected override bool OnBackButtonPressed()
        {
            if (_current != null && _current.SendBackButtonPressed())
            {
                return true;
            }
            return base.OnBackButtonPressed();
        }

        void OnChildrenChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (T old in e.OldItems)
                {
                    RemoveInternalChild(old);
                    if (old == _current)
                    {
                        CurrentPage = _children.FirstOrDefault();
                    }
                }
            }
            if (e.NewItems != null)
            {
                foreach (T added in e.NewItems)
                {
                    AddInternalChild(added);
                }
            }
            if (_current == null && _children.Count > 0)
            {
                CurrentPage = _children[0];
            }
        }
    }
}

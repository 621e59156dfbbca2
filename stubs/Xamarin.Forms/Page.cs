// Part of the Xamarin.Forms stand-in: Page (title, toolbar items, appearing/disappearing, back button, questions to the user).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public class Page : VisualElement, IElementConfiguration<Page>
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Page), null);

        public static readonly BindableProperty IconImageSourceProperty = BindableProperty.Create(nameof(IconImageSource), typeof(ImageSource), typeof(Page), null);

        readonly ObservableCollection<ToolbarItem> _toolbarItems = new ObservableCollection<ToolbarItem>();
        bool _hasAppeared;

        public Page()
        {
            _toolbarItems.CollectionChanged += OnToolbarItemsChanged;
        }

        public event EventHandler Appearing;

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public ImageSource IconImageSource
        {
            get => (ImageSource)GetValue(IconImageSourceProperty);
            set => SetValue(IconImageSourceProperty, value);
        }

        public IList<ToolbarItem> ToolbarItems => _toolbarItems;

        // True while the page is on screen (between its Appearing and its Disappearing).
        public bool IsAppeared => _hasAppeared;

        public Task DisplayAlert(string title, string message, string cancel)
        {
            return Host.AskAsync(new HostQuestion
            {
                Kind = HostQuestionKind.Alert,
                Title = title,
                Message = message,
                Buttons = new[] { cancel }
            });
        }

        public async Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            var answer = await Host.AskAsync(new HostQuestion
            {
                Kind = HostQuestionKind.Confirm,
                Title = title,
                Message = message,
                Buttons = new[] { accept, cancel }
            });
            return answer != null && answer == accept;
        }

        public IPlatformElementConfiguration<T, Page> On<T>() where T : IConfigPlatform
        {
            return new PlatformElementConfiguration<T, Page>(this);
        }

        // The phone's back button: true when the page (or its container) handled it.
        public bool SendBackButtonPressed()
        {
            return OnBackButtonPressed();
        }

        public void SendAppearing()
        {
            if (_hasAppeared)
            {
                return;
            }
            _hasAppeared = true;
            OnAppearing();
            Appearing?.Invoke(this, EventArgs.Empty);
            foreach (var child in ShownPages.ToList())
            {
                child.SendAppearing();
            }
            FindApplication()?.OnPageAppearing(this);
        }

        public void SendDisappearing()
        {
            if (!_hasAppeared)
            {
                return;
            }
            _hasAppeared = false;
            foreach (var child in ShownPages.ToList())
            {
                child.SendDisappearing();
            }
            // This stub raises no Disappearing event because it declares none; Xamarin.Forms
            // raises Disappearing after OnDisappearing.
            OnDisappearing();
            FindApplication()?.OnPageDisappearing(this);
        }

        protected virtual void OnAppearing()
        {
        }

        protected virtual void OnDisappearing()
        {
        }

        protected virtual bool OnBackButtonPressed()
        {
            if (!(Parent is Application application) || this == application.MainPage)
            {
                return false;
            }
            // This stub always reports the back press as handled once it pops; Xamarin.Forms
            // returns false when the modal pop is cancelled.
            application.PopModal();
            return true;
        }

        // The pages shown inside this one (a container's current page, a flyout page's flyout and detail).
        internal virtual IEnumerable<Page> ShownPages => Enumerable.Empty<Page>();

        internal int ContentIndex
        {
            get
            {
                var titleView = NavigationPage.GetTitleView(this);
                return titleView != null && LogicalChildren.Contains(titleView) ? 1 : 0;
            }
        }

        Application FindApplication()
        {
            for (Element e = Parent; e != null; e = e.Parent)
            {
                if (e is Application application)
                {
                    return application;
                }
            }
            return null;
        }

        void OnToolbarItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (ToolbarItem old in e.OldItems)
                {
                    RemoveLogicalChild(old);
                }
            }
            if (e.NewItems != null)
            {
                foreach (ToolbarItem added in e.NewItems)
                {
                    AddLogicalChild(added);
                }
            }
        }
    }
}

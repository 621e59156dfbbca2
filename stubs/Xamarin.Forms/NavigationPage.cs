// Part of the Xamarin.Forms stand-in: NavigationPage, a stack of pages showing the top one.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public class NavigationPage : Page, IPageContainer<Page>, IElementConfiguration<NavigationPage>
    {
        public static readonly BindableProperty HasNavigationBarProperty = BindableProperty.CreateAttached("HasNavigationBar", typeof(bool), typeof(Page), true);

        public static readonly BindableProperty HasBackButtonProperty = BindableProperty.CreateAttached("HasBackButton", typeof(bool), typeof(NavigationPage), true);

        public static readonly BindableProperty BackButtonTitleProperty = BindableProperty.CreateAttached("BackButtonTitle", typeof(string), typeof(Page), null);

        public static readonly BindableProperty TitleIconImageSourceProperty = BindableProperty.CreateAttached("TitleIconImageSource", typeof(ImageSource),
            typeof(NavigationPage), null);

        public static readonly BindableProperty TitleViewProperty = BindableProperty.CreateAttached("TitleView", typeof(View), typeof(NavigationPage), null,
            propertyChanged: OnTitleViewChanged);

        public static readonly BindableProperty BarBackgroundColorProperty = BindableProperty.Create(nameof(BarBackgroundColor), typeof(Color),
            typeof(NavigationPage), Color.Default);

        public static readonly BindableProperty BarTextColorProperty = BindableProperty.Create(nameof(BarTextColor), typeof(Color), typeof(NavigationPage),
            Color.Default);

        static readonly BindablePropertyKey CurrentPagePropertyKey = BindableProperty.CreateReadOnly(nameof(CurrentPage), typeof(Page), typeof(NavigationPage), null);

        public static readonly BindableProperty CurrentPageProperty = CurrentPagePropertyKey.BindableProperty;

        static readonly BindablePropertyKey RootPagePropertyKey = BindableProperty.CreateReadOnly(nameof(RootPage), typeof(Page), typeof(NavigationPage), null);

        public static readonly BindableProperty RootPageProperty = RootPagePropertyKey.BindableProperty;

        readonly List<Page> _pages = new List<Page>();

        public NavigationPage()
        {
        }

        public NavigationPage(Page root)
        {
            AddPage(root);
            UpdateCurrent();
        }

        public event EventHandler<NavigationEventArgs> Pushed;

        public event EventHandler<NavigationEventArgs> Popped;

        public event EventHandler<NavigationEventArgs> PoppedToRoot;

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

        public Page CurrentPage => (Page)GetValue(CurrentPageProperty);

        public Page RootPage => (Page)GetValue(RootPageProperty);

        internal IReadOnlyList<Page> Pages => _pages.ToList();

        internal override IEnumerable<Page> ShownPages => CurrentPage == null ? Enumerable.Empty<Page>() : new[] { CurrentPage };

        public static bool GetHasNavigationBar(BindableObject page)
        {
            return (bool)page.GetValue(HasNavigationBarProperty);
        }

        public static void SetHasNavigationBar(BindableObject page, bool value)
        {
            page.SetValue(HasNavigationBarProperty, value);
        }

        public static bool GetHasBackButton(Page page)
        {
            return (bool)page.GetValue(HasBackButtonProperty);
        }

        public static void SetHasBackButton(Page page, bool value)
        {
            page.SetValue(HasBackButtonProperty, value);
        }

        public static string GetBackButtonTitle(BindableObject page)
        {
            return (string)page.GetValue(BackButtonTitleProperty);
        }

        public static void SetBackButtonTitle(BindableObject page, string value)
        {
            page.SetValue(BackButtonTitleProperty, value);
        }

        public static ImageSource GetTitleIconImageSource(BindableObject bindable)
        {
            return (ImageSource)bindable.GetValue(TitleIconImageSourceProperty);
        }

        public static void SetTitleIconImageSource(BindableObject bindable, ImageSource value)
        {
            bindable.SetValue(TitleIconImageSourceProperty, value);
        }

        public static View GetTitleView(BindableObject bindable)
        {
            return (View)bindable.GetValue(TitleViewProperty);
        }

        public static void SetTitleView(BindableObject bindable, View value)
        {
            bindable.SetValue(TitleViewProperty, value);
        }

        public new IPlatformElementConfiguration<T, NavigationPage> On<T>() where T : IConfigPlatform
        {
            return new PlatformElementConfiguration<T, NavigationPage>(this);
        }

        public Task PushAsync(Page page)
        {
            return PushCoreAsync(page);
        }

        public Task PushAsync(Page page, bool animated)
        {
            return PushCoreAsync(page);
        }

        public Task<Page> PopAsync()
        {
            return PopCoreAsync();
        }

        public Task<Page> PopAsync(bool animated)
        {
            return PopCoreAsync();
        }

        public Task PopToRootAsync()
        {
            return PopToRootCoreAsync();
        }

        public Task PopToRootAsync(bool animated)
        {
            return PopToRootCoreAsync();
        }

        protected override bool OnBackButtonPressed()
        {
            if (CurrentPage != null && CurrentPage.SendBackButtonPressed())
            {
                return true;
            }
            if (_pages.Count > 1)
            {
                PopCoreAsync();
                return true;
            }
            return base.OnBackButtonPressed();
        }

        internal Task PushCoreAsync(Page page)
        {
            if (page == null)
            {
                throw new ArgumentNullException(nameof(page));
            }
            var hidden = CurrentPage;
            AddPage(page);
            UpdateCurrent();
            if (IsAppeared)
            {
                hidden?.SendDisappearing();
                page.SendAppearing();
            }
            Pushed?.Invoke(this, new NavigationEventArgs(page));
            return Task.CompletedTask;
        }

        internal Task<Page> PopCoreAsync()
        {
            if (_pages.Count <= 1)
            {
                return Task.FromResult<Page>(null);
            }
            var page = _pages[_pages.Count - 1];
            _pages.RemoveAt(_pages.Count - 1);
            UpdateCurrent();
            if (IsAppeared)
            {
                page.SendDisappearing();
                CurrentPage.SendAppearing();
            }
            RemoveInternalChild(page);
            Popped?.Invoke(this, new NavigationEventArgs(page));
            return Task.FromResult(page);
        }

        internal Task PopToRootCoreAsync()
        {
            if (_pages.Count <= 1)
            {
                return Task.CompletedTask;
            }
            var top = _pages[_pages.Count - 1];
            var removed = _pages.Skip(1).ToList();
            _pages.RemoveRange(1, _pages.Count - 1);
            UpdateCurrent();
            if (IsAppeared)
            {
                top.SendDisappearing();
                CurrentPage.SendAppearing();
            }
            foreach (var page in removed)
            {
                RemoveInternalChild(page);
            }
            PoppedToRoot?.Invoke(this, new NavigationEventArgs(CurrentPage));
            return Task.CompletedTask;
        }

        internal void InsertPageBeforeCore(Page page, Page before)
        {
            if (page == null)
            {
                throw new ArgumentNullException(nameof(page));
            }
            int index = _pages.IndexOf(before);
            if (index < 0)
            {
                throw new ArgumentException("before must be a child of the NavigationPage", nameof(before));
            }
            if (_pages.Contains(page))
            {
                throw new ArgumentException("Cannot insert page which is already in the navigation stack");
            }
            _pages.Insert(index, page);
            AddInternalChild(page);
            UpdateCurrent();
        }

        internal void RemovePageCore(Page page)
        {
            if (page == CurrentPage && page == RootPage)
            {
                throw new InvalidOperationException("Cannot remove root page when it is also the currently displayed page.");
            }
            if (page == CurrentPage)
            {
                PopCoreAsync();
                return;
            }
            if (!_pages.Remove(page))
            {
                throw new ArgumentException("Page to remove must be contained on this Navigation Page");
            }
            RemoveInternalChild(page);
            UpdateCurrent();
        }

        void AddPage(Page page)
        {
            if (page.Parent != null)
            {
                throw new InvalidOperationException("Page must not already have a parent.");
            }
            _pages.Add(page);
            AddInternalChild(page);
        }

        void UpdateCurrent()
        {
            var current = _pages.Count > 0 ? _pages[_pages.Count - 1] : null;
            var old = CurrentPage;
            if (old != null && old != current && old.Parent == this)
            {
                SetChildShown(old, false);
            }
            if (current != null)
            {
                SetChildShown(current, true);
            }
            SetValue(CurrentPagePropertyKey, current);
            SetValue(RootPagePropertyKey, _pages.Count > 0 ? _pages[0] : null);
        }

        static void OnTitleViewChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is Page page))
            {
                return;
            }
            page.RemoveLogicalChild(oldValue as View);
            if (newValue is View view)
            {
                page.InsertLogicalChild(0, view);
            }
        }
    }
}

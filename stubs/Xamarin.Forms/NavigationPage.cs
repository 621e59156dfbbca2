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

        public static View GetTitleView(BindableObject bindable)
        {
            return (View)bindable.GetValue(TitleViewProperty);
        }

        public new IPlatformElementConfiguration<T, NavigationPage> On<T>() where T : IConfigPlatform
        {
            return new PlatformElementConfiguration<T, NavigationPage>(this);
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

        /// <summary>
        /// Finishes at once and raises no Pushed event; Xamarin.Forms NavigationPage pushes through
        /// the platform renderer and raises Pushed.
        /// </summary>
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
            return Task.CompletedTask;
        }

        /// <summary>
        /// Finishes at once and raises no Popped event; Xamarin.Forms NavigationPage raises Popped
        /// after the page leaves the stack.
        /// </summary>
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
            return Task.FromResult(page);
        }

        /// <summary>
        /// Finishes at once and raises no PoppedToRoot event, which Xamarin.Forms NavigationPage
        /// raises after it clears the stack.
        /// </summary>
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

// Part of the Xamarin.Forms stand-in: an element's Navigation: the stack of the nearest NavigationPage, the application's modal stack.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    internal sealed class NavigationProxy : INavigation
    {
        static readonly IReadOnlyList<Page> Empty = new Page[0];
        readonly Element _owner;

        public NavigationProxy(Element owner)
        {
            _owner = owner;
        }

        public IReadOnlyList<Page> ModalStack => FindApplication()?.ModalPages ?? Empty;

        public IReadOnlyList<Page> NavigationStack => FindNavigationPage()?.Pages ?? Empty;

        public void InsertPageBefore(Page page, Page before)
        {
            RequireNavigationPage("InsertPageBefore").InsertPageBeforeCore(page, before);
        }

        public Task<Page> PopAsync()
        {
            return PopAsync(true);
        }

        /// <summary>
        /// In this stub, animated is ignored here and in every other overload that takes it, and
        /// each change takes effect at once; Xamarin.Forms passes the flag on so that the platform
        /// can animate the transition.
        /// </summary>
        public Task<Page> PopAsync(bool animated)
        {
            return RequireNavigationPage("PopAsync").PopCoreAsync();
        }

        public Task<Page> PopModalAsync()
        {
            return PopModalAsync(true);
        }

        public Task<Page> PopModalAsync(bool animated)
        {
            var application = FindApplication() ?? throw new InvalidOperationException("No Application to pop a modal page from.");
            return Task.FromResult(application.PopModal());
        }

        public Task PopToRootAsync()
        {
            return PopToRootAsync(true);
        }

        public Task PopToRootAsync(bool animated)
        {
            return RequireNavigationPage("PopToRootAsync").PopToRootCoreAsync();
        }

        public Task PushAsync(Page page)
        {
            return PushAsync(page, true);
        }

        public Task PushAsync(Page page, bool animated)
        {
            return RequireNavigationPage("PushAsync").PushCoreAsync(page);
        }

        public Task PushModalAsync(Page page)
        {
            return PushModalAsync(page, true);
        }

        public Task PushModalAsync(Page page, bool animated)
        {
            var application = FindApplication() ?? throw new InvalidOperationException("No Application to push a modal page on.");
            application.PushModal(page);
            return Task.CompletedTask;
        }

        public void RemovePage(Page page)
        {
            RequireNavigationPage("RemovePage").RemovePageCore(page);
        }

        NavigationPage FindNavigationPage()
        {
            for (var e = _owner; e != null; e = e.Parent)
            {
                if (e is NavigationPage navigationPage)
                {
                    return navigationPage;
                }
            }
            return null;
        }

        NavigationPage RequireNavigationPage(string operation)
        {
            return FindNavigationPage()
                ?? throw new InvalidOperationException($"{operation} is not supported globally on Android, please use a NavigationPage.");
        }

        Application FindApplication()
        {
            for (var e = _owner; e != null; e = e.Parent)
            {
                if (e is Application application)
                {
                    return application;
                }
            }
            return Application.Current;
        }
    }
}

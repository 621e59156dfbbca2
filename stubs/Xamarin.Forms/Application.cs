// Part of the Xamarin.Forms stand-in: Application (Current, MainPage shown when set, modal stack, resources, lifecycle).
using System;
using System.Collections.Generic;

namespace Xamarin.Forms
{
    public class Application : Element
    {
        readonly List<Page> _modalPages = new List<Page>();
        Page _mainPage;
        ResourceDictionary _resources;

        public Application()
        {
            Current = this;
            Device.CaptureUIContext();
        }

        public event EventHandler<Page> PageAppearing;

        public event EventHandler<Page> PageDisappearing;

        public static Application Current { get; set; }

        // Setting it shows the page: the pages on screen before (and any modal page) disappear, the new one appears.
        public Page MainPage
        {
            get => _mainPage;
            set
            {
                if (_mainPage == value)
                {
                    return;
                }
                for (int i = _modalPages.Count - 1; i >= 0; i--)
                {
                    var modal = _modalPages[i];
                    _modalPages.RemoveAt(i);
                    modal.SendDisappearing();
                    RemoveInternalChild(modal);
                }
                var old = _mainPage;
                if (old != null)
                {
                    old.SendDisappearing();
                    RemoveLogicalChild(old);
                }
                _mainPage = value;
                // A null page is accepted here and leaves no main page; Xamarin.Forms instead
                // throws ArgumentNullException when MainPage is set to null.
                if (value != null)
                {
                    AddLogicalChild(value);
                    value.SendAppearing();
                }
                OnPropertyChanged();
            }
        }

        public ResourceDictionary Resources
        {
            get
            {
                if (_resources == null)
                {
                    Resources = new ResourceDictionary();
                }
                return _resources;
            }
            set
            {
                if (_resources == value)
                {
                    return;
                }
                if (_resources != null)
                {
                    _resources.ValuesChanged -= OnResourcesChanged;
                }
                _resources = value;
                if (_resources != null)
                {
                    _resources.ValuesChanged += OnResourcesChanged;
                }
                RefreshResources();
            }
        }

        internal IReadOnlyList<Page> ModalPages => _modalPages;

        public void SendStart()
        {
            OnStart();
        }

        protected virtual void OnStart()
        {
        }

        internal override ResourceDictionary GetOwnResources()
        {
            return _resources;
        }

        internal void OnPageAppearing(Page page)
        {
            PageAppearing?.Invoke(this, page);
        }

        internal void OnPageDisappearing(Page page)
        {
            PageDisappearing?.Invoke(this, page);
        }

        internal void PushModal(Page page)
        {
            if (page.Parent != null)
            {
                throw new InvalidOperationException("Page must not already have a parent.");
            }
            var hidden = TopPage;
            _modalPages.Add(page);
            AddInternalChild(page);
            hidden?.SendDisappearing();
            page.SendAppearing();
        }

        internal Page PopModal()
        {
            if (_modalPages.Count == 0)
            {
                throw new InvalidOperationException("PopModalAsync failed because modal stack is currently empty.");
            }
            var page = _modalPages[_modalPages.Count - 1];
            _modalPages.RemoveAt(_modalPages.Count - 1);
            page.SendDisappearing();
            RemoveInternalChild(page);
            TopPage?.SendAppearing();
            return page;
        }

        Page TopPage => _modalPages.Count > 0 ? _modalPages[_modalPages.Count - 1] : _mainPage;

        void OnResourcesChanged(object sender, EventArgs e)
        {
            RefreshResources();
        }
    }
}

// Part of the Xamarin.Forms stand-in: FlyoutPage, a detail page with a flyout (menu) page shown when IsPresented.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Xamarin.Forms
{
    public class FlyoutPage : Page, IElementConfiguration<FlyoutPage>
    {
        public static readonly BindableProperty IsGestureEnabledProperty = BindableProperty.Create(nameof(IsGestureEnabled), typeof(bool), typeof(FlyoutPage), true);

        public static readonly BindableProperty IsPresentedProperty = BindableProperty.Create(nameof(IsPresented), typeof(bool), typeof(FlyoutPage), false,
            BindingMode.TwoWay, propertyChanged: (b, o, n) => ((FlyoutPage)b).OnIsPresentedChanged());

        Page _flyout;
        Page _detail;

        public Page Flyout
        {
            get => _flyout;
            set
            {
                if (_flyout == value)
                {
                    return;
                }
                if (value != null && value.Title == null)
                {
                    throw new InvalidOperationException("Title property must be set on Flyout page");
                }
                var old = _flyout;
                if (old != null)
                {
                    old.SendDisappearing();
                    RemoveInternalChild(old);
                }
                _flyout = value;
                if (value != null)
                {
                    AddInternalChild(value);
                    if (IsPresented)
                    {
                        // The flyout joins LogicalChildren only while IsPresented, whereas
                        // Xamarin.Forms keeps both pages among the logical children at all times.
                        SetChildShown(value, true, 0);
                    }
                    if (IsAppeared)
                    {
                        value.SendAppearing();
                    }
                }
                OnPropertyChanged();
            }
        }

        public Page Detail
        {
            get => _detail;
            set
            {
                if (_detail == value)
                {
                    return;
                }
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value), "Detail cannot be set to null. Use a page instead.");
                }
                if (value.Parent != null)
                {
                    throw new InvalidOperationException("Detail must not already have a parent.");
                }
                var old = _detail;
                if (old != null)
                {
                    old.SendDisappearing();
                    RemoveInternalChild(old);
                }
                _detail = value;
                AddInternalChild(value);
                SetChildShown(value, true);
                if (IsAppeared)
                {
                    value.SendAppearing();
                }
                OnPropertyChanged();
            }
        }

        public bool IsGestureEnabled
        {
            get => (bool)GetValue(IsGestureEnabledProperty);
            set => SetValue(IsGestureEnabledProperty, value);
        }

        public bool IsPresented
        {
            get => (bool)GetValue(IsPresentedProperty);
            set => SetValue(IsPresentedProperty, value);
        }

        internal override IEnumerable<Page> ShownPages => new[] { _flyout, _detail }.Where(p => p != null);

        public new IPlatformElementConfiguration<T, FlyoutPage> On<T>() where T : IConfigPlatform
        {
            return new PlatformElementConfiguration<T, FlyoutPage>(this);
        }

        /// <summary>
        /// While presented, back closes the flyout without asking the flyout page, and no
        /// BackButtonPressed event exists; Xamarin.Forms first offers the press to the flyout page
        /// and then raises that event.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (IsPresented)
            {
                IsPresented = false;
                return true;
            }
            if (_detail != null && _detail.SendBackButtonPressed())
            {
                return true;
            }
            return base.OnBackButtonPressed();
        }

        void OnIsPresentedChanged()
        {
            if (_flyout != null)
            {
                SetChildShown(_flyout, IsPresented, 0);
            }
        }
    }
}

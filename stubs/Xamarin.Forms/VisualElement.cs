// Part of the Xamarin.Forms stand-in: VisualElement (visibility, enabled state, colors, sizes, transforms, focus, resources, triggers, behaviors).
using System;
using System.Collections.Generic;

namespace Xamarin.Forms
{
    public class VisualElement : NavigableElement
    {
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(VisualElement), true,
            coerceValue: (b, v) => ((VisualElement)b).CoerceIsEnabled((bool)v));

        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(VisualElement), true);

        /// <summary>
        /// Xamarin.Forms clamps Opacity to the range 0 to 1; this stub stores any value as given,
        /// so 1.5 reads back as 1.5.
        /// </summary>
        public static readonly BindableProperty OpacityProperty = BindableProperty.Create(nameof(Opacity), typeof(double), typeof(VisualElement), 1d);

        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(VisualElement), Color.Default);

        public static readonly BindableProperty BackgroundProperty = BindableProperty.Create(nameof(Background), typeof(Brush), typeof(VisualElement), null);

        public static readonly BindableProperty WidthRequestProperty = BindableProperty.Create(nameof(WidthRequest), typeof(double), typeof(VisualElement), -1d);

        public static readonly BindableProperty HeightRequestProperty = BindableProperty.Create(nameof(HeightRequest), typeof(double), typeof(VisualElement), -1d);

        public static readonly BindableProperty MinimumWidthRequestProperty = BindableProperty.Create(nameof(MinimumWidthRequest), typeof(double), typeof(VisualElement), -1d);

        public static readonly BindableProperty TranslationXProperty = BindableProperty.Create(nameof(TranslationX), typeof(double), typeof(VisualElement), 0d);

        public static readonly BindableProperty TranslationYProperty = BindableProperty.Create(nameof(TranslationY), typeof(double), typeof(VisualElement), 0d);

        public static readonly BindableProperty RotationProperty = BindableProperty.Create(nameof(Rotation), typeof(double), typeof(VisualElement), 0d);

        public static readonly BindableProperty RotationYProperty = BindableProperty.Create(nameof(RotationY), typeof(double), typeof(VisualElement), 0d);

        public static readonly BindableProperty ScaleProperty = BindableProperty.Create(nameof(Scale), typeof(double), typeof(VisualElement), 1d);

        public static readonly BindableProperty AnchorXProperty = BindableProperty.Create(nameof(AnchorX), typeof(double), typeof(VisualElement), 0.5d);

        public static readonly BindableProperty AnchorYProperty = BindableProperty.Create(nameof(AnchorY), typeof(double), typeof(VisualElement), 0.5d);

        public static readonly BindableProperty VisualProperty = BindableProperty.Create(nameof(Visual), typeof(IVisual), typeof(VisualElement), VisualMarker.MatchParent);

        static readonly BindablePropertyKey IsFocusedPropertyKey = BindableProperty.CreateReadOnly(nameof(IsFocused), typeof(bool), typeof(VisualElement), false,
            propertyChanged: (b, o, n) => ((VisualElement)b).OnIsFocusedChanged((bool)n));

        public static readonly BindableProperty IsFocusedProperty = IsFocusedPropertyKey.BindableProperty;

        /// <summary>
        /// Nothing here writes Width, Height, X or Y, so they stay at -1, -1, 0 and 0;
        /// Xamarin.Forms fills them in when it lays the element out.
        /// </summary>
        static readonly BindablePropertyKey WidthPropertyKey = BindableProperty.CreateReadOnly(nameof(Width), typeof(double), typeof(VisualElement), -1d);

        public static readonly BindableProperty WidthProperty = WidthPropertyKey.BindableProperty;

        static readonly BindablePropertyKey HeightPropertyKey = BindableProperty.CreateReadOnly(nameof(Height), typeof(double), typeof(VisualElement), -1d);

        public static readonly BindableProperty HeightProperty = HeightPropertyKey.BindableProperty;

        static readonly BindablePropertyKey XPropertyKey = BindableProperty.CreateReadOnly(nameof(X), typeof(double), typeof(VisualElement), 0d);

        public static readonly BindableProperty XProperty = XPropertyKey.BindableProperty;

        static readonly BindablePropertyKey YPropertyKey = BindableProperty.CreateReadOnly(nameof(Y), typeof(double), typeof(VisualElement), 0d);

        public static readonly BindableProperty YProperty = YPropertyKey.BindableProperty;

        ResourceDictionary _resources;
        AttachedCollection<Behavior> _behaviors;
        AttachedCollection<TriggerBase> _triggers;
        bool _requestedEnabled = true;

        public event EventHandler<FocusEventArgs> Focused;

        public event EventHandler<FocusEventArgs> Unfocused;

        public bool IsEnabled
        {
            get => (bool)GetValue(IsEnabledProperty);
            set => SetValue(IsEnabledProperty, value);
        }

        public bool IsVisible
        {
            get => (bool)GetValue(IsVisibleProperty);
            set => SetValue(IsVisibleProperty, value);
        }

        public double Opacity
        {
            get => (double)GetValue(OpacityProperty);
            set => SetValue(OpacityProperty, value);
        }

        public Color BackgroundColor
        {
            get => (Color)GetValue(BackgroundColorProperty);
            set => SetValue(BackgroundColorProperty, value);
        }

        public Brush Background
        {
            get => (Brush)GetValue(BackgroundProperty);
            set => SetValue(BackgroundProperty, value);
        }

        public double WidthRequest
        {
            get => (double)GetValue(WidthRequestProperty);
            set => SetValue(WidthRequestProperty, value);
        }

        public double HeightRequest
        {
            get => (double)GetValue(HeightRequestProperty);
            set => SetValue(HeightRequestProperty, value);
        }

        public double MinimumWidthRequest
        {
            get => (double)GetValue(MinimumWidthRequestProperty);
            set => SetValue(MinimumWidthRequestProperty, value);
        }

        public double TranslationX
        {
            get => (double)GetValue(TranslationXProperty);
            set => SetValue(TranslationXProperty, value);
        }

        public double TranslationY
        {
            get => (double)GetValue(TranslationYProperty);
            set => SetValue(TranslationYProperty, value);
        }

        public double Rotation
        {
            get => (double)GetValue(RotationProperty);
            set => SetValue(RotationProperty, value);
        }

        public double RotationY
        {
            get => (double)GetValue(RotationYProperty);
            set => SetValue(RotationYProperty, value);
        }

        public double Scale
        {
            get => (double)GetValue(ScaleProperty);
            set => SetValue(ScaleProperty, value);
        }

        public double AnchorX
        {
            get => (double)GetValue(AnchorXProperty);
            set => SetValue(AnchorXProperty, value);
        }

        public double AnchorY
        {
            get => (double)GetValue(AnchorYProperty);
            set => SetValue(AnchorYProperty, value);
        }

        public IVisual Visual
        {
            get => (IVisual)GetValue(VisualProperty);
            set => SetValue(VisualProperty, value);
        }

        public bool IsFocused => (bool)GetValue(IsFocusedProperty);

        public double Width => (double)GetValue(WidthProperty);

        public double Height => (double)GetValue(HeightProperty);

        public double X => (double)GetValue(XProperty);

        public double Y => (double)GetValue(YProperty);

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

        public IList<Behavior> Behaviors => _behaviors ?? (_behaviors = new AttachedCollection<Behavior>(this));

        public IList<TriggerBase> Triggers => _triggers ?? (_triggers = new AttachedCollection<TriggerBase>(this));

        protected virtual bool IsEnabledCore => true;

        /// <summary>
        /// In Xamarin.Forms, Focus asks the platform renderer and returns false when none is
        /// attached; here IsFocused is set directly and the result is always true, even with no
        /// renderer.
        /// </summary>
        public bool Focus()
        {
            if (!IsFocused)
            {
                SetValue(IsFocusedPropertyKey, true);
            }
            return true;
        }

        /// <summary>
        /// Likewise, Unfocus clears IsFocused directly instead of asking the platform as
        /// Xamarin.Forms does.
        /// </summary>
        public void Unfocus()
        {
            if (IsFocused)
            {
                SetValue(IsFocusedPropertyKey, false);
            }
        }

        protected void RefreshIsEnabledProperty()
        {
            SetValueFromTrigger(IsEnabledProperty, _requestedEnabled);
        }

        internal override ResourceDictionary GetOwnResources()
        {
            return _resources;
        }

        object CoerceIsEnabled(bool requested)
        {
            _requestedEnabled = requested;
            return requested && IsEnabledCore;
        }

        void OnIsFocusedChanged(bool focused)
        {
            if (focused)
            {
                Focused?.Invoke(this, new FocusEventArgs());
            }
            else
            {
                Unfocused?.Invoke(this, new FocusEventArgs());
            }
        }

        void OnResourcesChanged(object sender, EventArgs e)
        {
            RefreshResources();
        }
    }
}

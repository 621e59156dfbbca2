// Part of the Xamarin.Forms stand-in: NavigableElement (Navigation, Style, implicit styles, style classes).
using System.Collections.Generic;

namespace Xamarin.Forms
{
    public class NavigableElement : Element
    {
        public static readonly BindableProperty StyleProperty = BindableProperty.Create(nameof(Style), typeof(Style), typeof(NavigableElement), null,
            propertyChanged: (b, o, n) => ((NavigableElement)b).OnStyleChanged((Style)o, (Style)n));

        Style _implicitStyle;
        INavigation _navigation;

        public INavigation Navigation => _navigation ?? (_navigation = new NavigationProxy(this));

        public Style Style
        {
            get => (Style)GetValue(StyleProperty);
            set => SetValue(StyleProperty, value);
        }

        /// <summary>
        /// StyleClass is only stored here, while Xamarin.Forms applies the named class styles.
        /// </summary>
        [TypeConverter(typeof(ListStringTypeConverter))]
        public IList<string> StyleClass { get; set; }

        [TypeConverter(typeof(ListStringTypeConverter))]
        public IList<string> @class
        {
            get => StyleClass;
            set => StyleClass = value;
        }

        internal override void OnResourcesRefreshed()
        {
            base.OnResourcesRefreshed();
            if (ResourceDictionary.HasImplicitStyles && Style == null)
            {
                ApplyImplicitStyle();
            }
        }

        void OnStyleChanged(Style oldStyle, Style newStyle)
        {
            oldStyle?.Unapply(this);
            if (newStyle == null)
            {
                ApplyImplicitStyle();
                return;
            }
            if (_implicitStyle != null)
            {
                _implicitStyle.Unapply(this);
                _implicitStyle = null;
            }
            newStyle.Apply(this);
        }

        /// <summary>
        /// Only a style keyed by this exact type's name is found here, while Xamarin.Forms also
        /// takes base-type styles with ApplyToDerivedTypes.
        /// </summary>
        void ApplyImplicitStyle()
        {
            Style found = null;
            if (TryGetResource(GetType().FullName, out var value) && value is Style style)
            {
                found = style;
            }
            if (found == _implicitStyle)
            {
                return;
            }
            _implicitStyle?.Unapply(this);
            _implicitStyle = found;
            found?.Apply(this);
        }
    }
}

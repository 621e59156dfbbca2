/*
 * Fluent builder that keeps a view's text in step with a value computed from that view's
 * BindingContext. For picks the target view. Each BindToNoTitle call listens for
 * BindingContextChanged and for the context's PropertyChanged, and recomputes the text on any
 * change. Decimal, double and float values show with two decimals in the current culture; other
 * values use ToString.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Xamarin.Forms;

namespace ebank.Infrastructure.Extensions
{
    /// <summary>
    /// Fluent one-way bindings from a view model value to the text of a view (Entry, Editor, Label, Button).
    /// The value is read again each time the view model raises PropertyChanged.
    /// </summary>
    public class BindingBuilder<TVM> where TVM : class
    {
        #region Fields

        /// <summary>
        /// Set by For and read by each later BindToNoTitle. It stays on the same view until For is
        /// called again, so several bindings can target one view and the last one to refresh wins.
        /// </summary>
        private View _target;

        #endregion

        #region Methods

        /// <summary>
        /// Chooses the view the next binding is applied to.
        /// </summary>
        public BindingBuilder<TVM> For(View target)
        {
            _target = target ?? throw new ArgumentNullException(nameof(target));
            return this;
        }

        /// <summary>
        /// Shows the value only (no title) in the text of the current view.
        /// </summary>
        public BindingBuilder<TVM> BindToNoTitle(Func<TVM, object> value)
        {
            if (_target == null)
                throw new InvalidOperationException("BindingHelper: call For(view) before BindToNoTitle.");

            // Copied into locals so that each binding keeps its own view and subscription, even
            // after a later For changes _target.
            View target = _target;
            INotifyPropertyChanged observed = null;

            void Refresh()
            {
                // A context that is not a TVM clears the text to null without calling the
                // selector.
                TVM vm = target.BindingContext as TVM;
                SetText(target, vm == null ? null : Format(value(vm)));
            }

            void Observe(object context)
            {
                // Detaching from the previous context first stops an old view model from still
                // rewriting this view after BindingContext is replaced.
                if (observed != null)
                    observed.PropertyChanged -= OnSourcePropertyChanged;

                observed = context as INotifyPropertyChanged;

                if (observed != null)
                    observed.PropertyChanged += OnSourcePropertyChanged;

                Refresh();
            }

            // Any property name triggers a refresh, because the selector may read any property.
            void OnSourcePropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                Refresh();
            }

            // The context is cast to TVM, so a context of another type gets no subscription. The
            // immediate Observe below covers a context that is already set.
            target.BindingContextChanged += (sender, e) => Observe(target.BindingContext as TVM);
            Observe(target.BindingContext as TVM);

            return this;
        }

        /// <summary>
        /// Example: 1234.5m shows as 1,234.50 under en-US; null shows as an empty string; ints and
        /// strings use ToString.
        /// </summary>
        private static string Format(object value)
        {
            switch (value)
            {
                case null:
                    return string.Empty;
                case decimal number:
                    return number.ToString("N2", CultureInfo.CurrentCulture);
                case double number:
                    return number.ToString("N2", CultureInfo.CurrentCulture);
                case float number:
                    return number.ToString("N2", CultureInfo.CurrentCulture);
                default:
                    return value.ToString();
            }
        }

        /// <summary>
        /// InputView covers Entry and Editor. Other views throw on the first refresh, which already
        /// happens inside BindToNoTitle.
        /// </summary>
        private static void SetText(View target, string text)
        {
            switch (target)
            {
                case InputView input:
                    input.Text = text;
                    break;
                case Label label:
                    label.Text = text;
                    break;
                case Button button:
                    button.Text = text;
                    break;
                default:
                    throw new NotSupportedException("BindingHelper: " + target.GetType().Name + " has no text to bind.");
            }
        }

        #endregion
    }
}

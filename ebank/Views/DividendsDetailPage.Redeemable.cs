/*
 * Adds one private boolean auto-property to this partial page class, with no logic of its own.
 */
using ebank.Views.Renderers;
using Microsoft.AppCenter.Analytics;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using System.Diagnostics.Contracts;
using Rg.Plugins.Popup.Services;

namespace ebank.Views
{
    public partial class DividendsDetailPage : GradientContentPage
    {
        #region "Properties"
        /// <summary>
        /// Defaults to false until assigned, and being private, only code within this class can
        /// read or set it.
        /// </summary>
        private bool Redeemable
        {
            get; set;
        }
        #endregion
    }
}

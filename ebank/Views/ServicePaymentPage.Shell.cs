using ebank.Helpers;
using ebank.Interfaces;
using ebank.Models;
using ebank.Models.Base;
using ebank.Models.Response;
using ebank.Resources.i18n;
using ebank.ViewModels;
using ebank.Views.Bases;
using ebank.Views.Renderers;
using Plugin.Media;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;

namespace ebank.Views
{
    /// <summary>
    /// Service payment page
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServicePaymentPage : GradientContentPage
    {

    }
}

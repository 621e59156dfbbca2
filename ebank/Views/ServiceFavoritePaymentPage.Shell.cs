using ebank.Controllers;
using ebank.Controllers.Base;
using ebank.Helpers;
using ebank.Models.Base;
using ebank.Popups.ViewModels;
using ebank.Services;
using ebank.Services.Interfaces;
using ebank.Validations;
using ebank.Views.Popups;
using ebank.Views.WG;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace ebank.Views {
		[XamlCompilation(XamlCompilationOptions.Compile)]
		[XamlFilePath("Views/ServiceFavoritePaymentPage.xaml")]
	public partial class ServiceFavoritePaymentPage : ebank.Views.Renderers.GradientContentPage {
		}
}

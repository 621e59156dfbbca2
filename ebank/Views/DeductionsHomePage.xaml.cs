/*
 * Builds a two-step showcase sequence when the page is constructed, initializes the bound view
 * model each time the page appears, sends the back button to the view model's home command, and
 * passes the showcase list to the view model's tap command on a tap.
 */
using System;
using System.Collections.Generic;
using ebank.Models.Base;
using ebank.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
namespace ebank.Views {
	[Xamarin.Forms.Xaml.XamlCompilationAttribute(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	[Xamarin.Forms.Xaml.XamlFilePathAttribute("Views/DeductionsHomePage.xaml")]
	public partial class DeductionsHomePage : Renderers.GradientContentPage {
		/// <summary>
		/// Running start time for showcase steps: the SHOW step gets 0, the HIDE step gets 5, and
		/// then it resets to 0.
		/// </summary>
		double time;
		public DeductionsHomePage () 
		{
			InitializeComponent();
			On<iOS>().SetUseSafeArea(true);
			FillCaseView();

		}
		
		/// <summary>
		/// Null when BindingContext is unset or is another type, so callers check it first.
		/// </summary>
		DeductionsHomeViewModel _vm => BindingContext as DeductionsHomeViewModel;
		protected async override void OnAppearing()
		{
			base.OnAppearing();
			if (_vm != null)
			{
				await _vm.Init();
			}
		}
		
		protected override bool OnBackButtonPressed()
		{
			if(_vm != null) {
				_vm.HomeCommand.Execute(null);
				// Returning true consumes the back press, so the default back navigation does not
				// also run.
				return true;
			}

			return base.OnBackButtonPressed();
		}

		public void FillCaseView() {
			var cav = new ShowCaseViewModel {
				Action = "SHOW",
				ViewName = xMenu,
				TextHorizontalPosition = HorizontalPosition.Center,
				TextVerticalPosition = VerticalPosition.Top,
				ViewTex = "Menú principal del módulo de deducciones, puede seleccionar cualquier opción. \n ⇓ ",
				time = time
			};
			CaseViewList.Add(cav);
			time += 5d;


			var cavg = new ShowCaseViewModel {
				Action = "HIDE",
				time = time
			};
			CaseViewList.Add(cavg);
			time = 0d;
		}

		List<ShowCaseViewModel> CaseViewList = new List<ShowCaseViewModel>();

		void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e) {
			// Hands over the SHOW then HIDE list built in the constructor.
			_vm.TapCommand.Execute(CaseViewList);
		}
	}
}

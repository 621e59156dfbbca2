/*
 * Code-behind for an agenda page that builds a two-step showcase list when the page is constructed
 * and hands that list to the view model's TapCommand when the page is tapped. On appearing it
 * awaits the view model's Init, and the back button runs HomeCommand instead of normal navigation.
 */
using ebank.Models.Base;
using ebank.ViewModels;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AgendaHomePage : Renderers.GradientContentPage
    {
		double time = 0;
		List<ShowCaseViewModel> CaseViewList = new List<ShowCaseViewModel>();
		public AgendaHomePage()
		{

			InitializeComponent();
			Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
			FillCaseView();
		}
		/// <summary>
		/// Recomputed on each access and null when BindingContext is not an AgendaHomeViewModel.
		/// </summary>
		AgendaHomeViewModel _vm => BindingContext as AgendaHomeViewModel;

		protected async override void OnAppearing()
		{
			base.OnAppearing();
			if (_vm != null)
			{
				// Runs each time the page appears, not only once.
				await _vm.Init();
			}
		}

		protected override bool OnBackButtonPressed()
		{
			if(this._vm != null)
			{
				_vm.HomeCommand.Execute(null);
				// Returning true consumes the back press, so default navigation does not also run.
				return true;
			}
			return base.OnBackButtonPressed();
		}

		public void FillCaseView()
		{
			ShowCaseViewModel CaseViewModel11 = new ShowCaseViewModel()
			{
				Action = "SHOW",
				ViewName = xMenu,
				TextHorizontalPosition = HorizontalPosition.Center,
				TextVerticalPosition = VerticalPosition.Top,
				ViewTex = "Menú principal de agenda, puede seleccionar cualquier opción. \n ⇓ ",
				time = time,
			};
			CaseViewList.Add(CaseViewModel11);
			// The SHOW step gets time 0 and the HIDE step gets 5.
			time += 5;

			ShowCaseViewModel CaseViewModel22 = new ShowCaseViewModel()
			{
				Action = "HIDE",
				time = time,
			};
			CaseViewList.Add(CaseViewModel22);

			// Resetting makes a later call start again at 0, though entries keep being appended.
			time = 0;

		}
		private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
		{
			// Passes the whole list, in order, as the command parameter.
			_vm.TapCommand.Execute(CaseViewList);
		}
	}
}

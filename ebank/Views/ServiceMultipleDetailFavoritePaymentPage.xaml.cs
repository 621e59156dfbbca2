/*
 * Code-behind for a page that lays out its XAML with iOS safe-area insets, awaits the bound view
 * model's Init every time the page appears, and passes the page's showcase list to the view
 * model's TapCommand on a tap.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using Com.OneSignal.Abstractions;
using System.Collections.Generic;
using ebank.Models.Base;
using ebank.Helpers;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace ebank.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ServiceMultipleDetailFavoritePaymentPage : Views.Renderers.GradientContentPage
	{
		private double time;
		private List<ShowCaseViewModel> CaseViewList = new List<ShowCaseViewModel>();

		public ServiceMultipleDetailFavoritePaymentPage()
        {
            InitializeComponent ();
			this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
			FillCaseView();
		}

		/// <summary>
		/// This re-reads BindingContext on every access through an as-cast, so it is null when
		/// BindingContext is unset or of another type.
		/// </summary>
		ViewModels.ServiceMultipleDetailFavoritePaymentViewModel _vm => (BindingContext as ViewModels.ServiceMultipleDetailFavoritePaymentViewModel);

		protected override async void OnAppearing()
		{
			base.OnAppearing();

			if (_vm != null)
			{
				await _vm.Init();
			}
		}

		public void FillCaseView()
		{
		}

		private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
		{
			_vm.TapCommand.Execute(CaseViewList);
		}
	}
}

/*
 * Shows dividend details: construction enables the iOS safe area, and each time the page appears
 * it initializes its view model if one is bound.
 */
using System;
using ebank.Models;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class DividendsDetailPage : Renderers.GradientContentPage
  {
    
    public DividendsDetailPage()
    {
      this.InitializeComponent();
      On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
    }

    /// <summary>
    /// Re-read on every access, so it is null when BindingContext is unset or of another type.
    /// </summary>
    private ViewModels.DividendsDetailViewModel _vm => BindingContext as ViewModels.DividendsDetailViewModel;

    protected override async void OnAppearing()
    {
      base.OnAppearing();

      if (_vm != null)
      {
        // Runs on every appearance, not only the first.
        await _vm.Init();
      }
    }
  }
}

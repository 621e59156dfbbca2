/*
 * Creates a page, built on GradientContentPage, whose controls come from its XAML, which is
 * compiled at build time.
 */
using ebank.Services;
using ebank.ViewModels;
using Xamarin.Forms.Xaml;
using ebank.Enums;
using ebank.Models.Http;
using ebank.Views.Renderers;
using ebank.Models.Base;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DividendsDetailPage : GradientContentPage
    {
        public DividendsDetailPage()
        {
            // This must run before any element named in the XAML can be used.
            InitializeComponent();
        }
    }
}

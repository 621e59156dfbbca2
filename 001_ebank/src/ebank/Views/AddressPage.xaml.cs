using System.ComponentModel.Design.Serialization;
using ebank.Models.Base;
using ebank.ViewModels;
using ebank.Views.Renderers;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AddressPage : GradientContentPage
	{
		public AddressPage ()
		{
			InitializeComponent ();
			BuildLayout ();
		}

		private void BuildLayout ()
		{
			var saveItem = new ToolbarItem { Text = "Save" };
			saveItem.SetBinding (Xamarin.Forms.MenuItem.CommandProperty, nameof (AddressViewModel.SaveCommand));
			ToolbarItems.Add (saveItem);

			var addressTypePicker = CreatePicker (nameof (AddressViewModel.AddressType), nameof (AddressViewModel.AddressTypeSelected));
			var countryPicker = CreatePicker (nameof (AddressViewModel.Country), nameof (AddressViewModel.CountrySelected));
			var division1Picker = CreatePicker (nameof (AddressViewModel.PoliticalDivisionL1), nameof (AddressViewModel.PoliticalDivision1Selected));
			var division2Picker = CreatePicker (nameof (AddressViewModel.PoliticalDivisionL2), nameof (AddressViewModel.PoliticalDivision2Selected));
			var division3Picker = CreatePicker (nameof (AddressViewModel.PoliticalDivisionL3), nameof (AddressViewModel.PoliticalDivision3Selected));

			var detailedAddressEntry = new Entry ();
			detailedAddressEntry.SetBinding (Entry.TextProperty, nameof (AddressViewModel.EntityAddress_DetailedAddress));

			xConfirmButton = new Button { Text = "Confirm" };
			xConfirmButton.SetBinding (Button.CommandProperty, nameof (AddressViewModel.SaveCommand));

			xCancelButton = new Button { Text = "Cancel" };
			xCancelButton.SetBinding (Button.CommandProperty, nameof (AddressViewModel.HomeCommand));

			Content = new ScrollView
			{
				Content = new StackLayout
				{
					Children =
					{
						addressTypePicker,
						countryPicker,
						division1Picker,
						division2Picker,
						division3Picker,
						detailedAddressEntry,
						xConfirmButton,
						xCancelButton
					}
				}
			};
		}

		private static Picker CreatePicker (string itemsPath, string selectedPath)
		{
			var picker = new Picker ();
			picker.SetBinding (Picker.ItemsSourceProperty, itemsPath);
			picker.SetBinding (Picker.SelectedItemProperty, selectedPath);
			return picker;
		}
	}
}

/*
 * Builds an address-entry page in code: five pickers, a text entry and two buttons stacked in a
 * scroll view, each bound by property name to an AddressViewModel in the page's binding context.
 * When the page appears while that view model's AddressType is still null, it awaits the view
 * model's Init to load data.
 */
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
			// Runs after InitializeComponent, so the Content it assigns replaces any content that
			// InitializeComponent set.
			BuildLayout ();
		}

		private void BuildLayout ()
		{
			var saveItem = new ToolbarItem { Text = "Save" };
			// The toolbar item and the Confirm button bind to the same SaveCommand, so both start
			// the same save.
			saveItem.SetBinding (Xamarin.Forms.MenuItem.CommandProperty, nameof (AddressViewModel.SaveCommand));
			ToolbarItems.Add (saveItem);

			var addressTypePicker = CreatePicker (nameof (AddressViewModel.AddressType), nameof (AddressViewModel.AddressTypeSelected), nameof (AddressType.AddressType_Name));
			var countryPicker = CreatePicker (nameof (AddressViewModel.Country), nameof (AddressViewModel.CountrySelected), nameof (CountryItem.Country_Name));
			var division1Picker = CreatePicker (nameof (AddressViewModel.PoliticalDivisionL1), nameof (AddressViewModel.PoliticalDivision1Selected), nameof (PoliticalDivisionL1.PoliticalDivisionL1_Name));
			var division2Picker = CreatePicker (nameof (AddressViewModel.PoliticalDivisionL2), nameof (AddressViewModel.PoliticalDivision2Selected), nameof (PoliticalDivisionL2.PoliticalDivisionL2_Name));
			var division3Picker = CreatePicker (nameof (AddressViewModel.PoliticalDivisionL3), nameof (AddressViewModel.PoliticalDivision3Selected), nameof (PoliticalDivisionL3.PoliticalDivisionL3_Name));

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

		/// <summary>
		/// Null when the binding context is unset or of another type, and OnAppearing then skips
		/// Init.
		/// </summary>
		private AddressViewModel _vm => BindingContext as AddressViewModel;

		protected override async void OnAppearing ()
		{
			base.OnAppearing ();
			// Init runs only while AddressType is null, so the page does not reload on each
			// appearance once it is filled.
			if (_vm != null && _vm.AddressType == null)
			{
				await _vm.Init ();
			}
		}

		private static Picker CreatePicker (string itemsPath, string selectedPath, string displayPath)
		{
			// The display path is read from each list item, while the items and selected paths are
			// read from the view model. For the country picker, each item shows its Country_Name,
			// and the chosen item is written to CountrySelected.
			var picker = new Picker { ItemDisplayBinding = new Binding (displayPath) };
			picker.SetBinding (Picker.ItemsSourceProperty, itemsPath);
			picker.SetBinding (Picker.SelectedItemProperty, selectedPath);
			return picker;
		}
	}
}

/*
 * Shows commercial agreement categories one level per page, so the user can walk down the category
 * tree. Init either asks the API for the top level, when the passed category's id is 0, or shows
 * the child items that the previous page already fetched. Tapping a category fetches its children
 * without changing the current list. If children come back, a new page of this view model is
 * pushed with them. If none come back, LoadCategories itself opens the coupon list for that
 * category. _OriginalCategories holds the unfiltered level, so searches always filter from it
 * rather than from what is shown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using ebank.DataBase;
using ebank.Models.Base;
using ebank.Models.Request;
using ebank.Models.Response;
using ebank.Services;

using Acr.UserDialogs;

using Xamarin.Forms;

namespace ebank.ViewModels
{
	public class CommercialAgreementCategoryViewModel : BaseViewModel<CommercialCategoryDataNavigation>
	{

		private readonly IApiDataService _ApiDataService = null;
		private ObservableCollection<CommercialAgreementCategoryType> _CommercialAgreementsCategories = null;
		/// <summary>
		/// Unfiltered copy of the current level. PerformSearch always filters from this, so a
		/// broader search term can bring back items that an earlier search hid.
		/// </summary>
		private List<CommercialAgreementCategoryType> _OriginalCategories = null;
		private CommercialAgreementCategoryType _SelectedCategory = null;
		#region Public Properties
		public ObservableCollection<CommercialAgreementCategoryType> CommercialAgreementsCategories { get => _CommercialAgreementsCategories; set { _CommercialAgreementsCategories = value; OnPropertyChanged("CommercialAgreementsCategories"); } }


		#endregion

		#region Commands
		/// <summary>
		/// Reloads the level whose parent is SelectedCategory, which Init sets. IsRefreshing is
		/// cleared in finally, so the pull-to-refresh spinner stops even if loading throws.
		/// </summary>
		public ICommand RefreshCategoriesCommand => new Command(async () =>
		{

			try
			{
				IsRefreshing = true;
				await LoadCategories(this.SelectedCategory);

			}
			finally
			{

				IsRefreshing = false;

			}
		});


		/// <summary>
		/// Children are loaded with pvbLoadChilds true, so this page's list is left as it is and
		/// the children travel in the navigation data instead. A null result means the load was
		/// busy, failed, or found a leaf that LoadCategories already handled. In any of those cases
		/// Items?.Count &gt; 0 is false and no category page is pushed.
		/// </summary>
		public ICommand SelectedCategoryCommand => new Command<CommercialAgreementCategoryType>(async obj =>
		{

			CommercialCategoryDataNavigation vloData = new CommercialCategoryDataNavigation()
			{
				SelectedItem = obj
			};

			var items = await LoadCategories(obj, true);

			vloData.Items = items;

			if (vloData.Items?.Count > 0)
			{
				await NavService.NavigateTo<CommercialAgreementCategoryViewModel, CommercialCategoryDataNavigation>(
					vloData);
			}

		});




		public ICommand PerformSearch => new Command<string>(async (obj) =>
		{

			try
			{


				// Case-insensitive substring match on either the name or the Obs text, so "caf"
				// matches "Cafetería". An empty term gives IndexOf 0 and keeps every item. A null
				// term, or a null _OriginalCategories, makes this throw, and the catch below logs
				// it.
				var coupons = _OriginalCategories.Where(x => (x.CommercialAgreementCategoryType_Name.IndexOf(obj, StringComparison.InvariantCultureIgnoreCase) != -1) || (x.CommercialAgreementCategoryType_Obs.IndexOf(obj, StringComparison.InvariantCultureIgnoreCase) != -1));

				// When nothing matches, the current list stays as it is instead of becoming empty.
				if (coupons != null && coupons.Count() > 0)
				{
					this._CommercialAgreementsCategories.Clear();
					this.CommercialAgreementsCategories = new ObservableCollection<CommercialAgreementCategoryType>(coupons);

				}

			}
			catch (Exception e)
			{
				AnalyticsService.TrackError(e, new Dictionary<string, string>()
				{
					{ "Method", "ViewModel.PerformSearch()" }
				});
			}

		});



		#endregion


		#region Constructor
		public CommercialAgreementCategoryViewModel(INavService navService,
			IApiDataService apiDataService,
			IAnalyticsService analyticsService,
			IUserDialogs dialogs,
			IPathService dbPathService,
			AppData data
			) : base(navService, analyticsService, dialogs, dbPathService, data)
		{
			_ApiDataService = apiDataService;
			_CommercialAgreementsCategories = new ObservableCollection<CommercialAgreementCategoryType>();
		}
		#endregion
		/// <summary>
		/// Returns the children of pvnSelectedItem. It returns null when another load holds IsBusy,
		/// when the call fails, or when the category has no children. IsBusy is released in
		/// finally, before navigation or messages, so a later load is not blocked.
		/// </summary>
		private async Task<List<CommercialAgreementCategoryType>> LoadCategories(CommercialAgreementCategoryType pvnSelectedItem, bool pvbLoadChilds = false)
		{
			
            if (IsBusy)
                return null;

			IsBusy = true;

			CommercialAgreementAppResponse lobjResponse = null;
			BaseRequest vloRequest = null;
			try
			{


				using (Dialogs.Loading("Cargando Categorías...", null, null, true))
				{

					AnalyticsService.TrackEvent("Cargando Categorías", new Dictionary<string, string>()
					{
						{ "Method", "ViewModel.LoadCategories()" }
					});



					// pvnSelectedItem must be non-null. Its id picks which level the API returns,
					// and Init passes an item with id 0 to get the root.
					vloRequest = new BaseRequest
					{
						ID = pvnSelectedItem.EBANK_CommercialAgreementCategoryType_Id,
					};

					lobjResponse = await _ApiDataService.GetCommercialAgreementCategories(vloRequest);




				}
			}
			catch (Exception vlException)
			{
				this.AnalyticsService.TrackError(vlException, new Dictionary<string, string>()
				{
					{ "Method", "ViewModel.LoadCategories()" }
				});
			}
			finally
			{
				IsBusy = false;
			}

			// Only a response whose session tag reports success is used. A null response from a
			// caught exception goes to ShowMessageAsync with a null tag.
			if (lobjResponse?.SessionTag?.IsSuccessFull == true)
			{


				// No children marks a leaf category: the coupon page opens for it and the method
				// returns null.
				if((lobjResponse.Categories?.Count ?? 0) == 0)
                {
					await NavService.NavigateTo<CommercialAgreementViewModel, CommercialAgreementCategoryType>(pvnSelectedItem);
				}
				else
                {

					// Only a refresh or the root load replaces this page's lists. A child load
					// just returns the list for the next page.
					if (!pvbLoadChilds)
					{
						this._OriginalCategories = lobjResponse.Categories;
						this.CommercialAgreementsCategories = new ObservableCollection<CommercialAgreementCategoryType>(lobjResponse.Categories);
					}

					return lobjResponse.Categories;


				}

                
					



			}
			else
			{
				await ShowMessageAsync(lobjResponse?.SessionTag);
			}


			return null;
		}

		public override async Task Init()
		{
		}

		/// <summary>
		/// parameter and its SelectedItem must be non-null. A non-zero id means Items were already
		/// fetched by the parent page's SelectedCategoryCommand, so no request is made.
		/// </summary>
		public override async Task Init(CommercialCategoryDataNavigation parameter)
		{
			if (parameter.SelectedItem.EBANK_CommercialAgreementCategoryType_Id == 0)
				await LoadCategories(parameter.SelectedItem);
			else
			{
				this._OriginalCategories = parameter.Items.ToList();
				this.CommercialAgreementsCategories = new ObservableCollection<CommercialAgreementCategoryType>(parameter.Items);
			}

			// Remembered so that RefreshCategoriesCommand reloads this same level.
			SelectedCategory = parameter.SelectedItem;

		}


		#region Public Properties


		public CommercialAgreementCategoryType SelectedCategory { get => _SelectedCategory; set { _SelectedCategory = value; OnPropertyChanged("SelectedCategory"); } }


		#endregion
	}
}

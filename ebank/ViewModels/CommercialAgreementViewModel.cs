/*
 * Lists the coupons of one commercial agreement category and shows a chosen coupon's terms in a
 * popup. Init loads the coupons only once per instance, using the category id it receives.
 * LoadCoupons flattens every agreement's coupons into one observable list, builds image URLs for
 * each coupon and its agreement, and links each coupon back to its agreement. HeightRequest is
 * derived from the coupon count for layout. ViewMoreInfoCommand copies text from SelectedItem into
 * bindable properties and opens a popup bound to this same view model, and
 * CloseAdditionalInfoCommand dismisses it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;

using ebank.DataBase;
using ebank.Models.Base;
using ebank.Models.Request;
using ebank.Models.Response;
using ebank.Services;

using Acr.UserDialogs;

using Xamarin.Forms;
using Rg.Plugins.Popup.Services;
using ebank.Views.CustomControls;

namespace ebank.ViewModels
{
	public class CommercialAgreementViewModel : BaseViewModel<CommercialAgreementCategoryType>
	{
		private CommercialAgreementCoupon _SelectedItem;

		private readonly IApiDataService _ApiDataService = null;
		private ObservableCollection<CommercialAgreementCoupon> _CommercialAgreementsCoupons = null;
		private double _HeightRequest;
		private string _TermAndConditions;
		private string _Expiration;
		private string _Limitations;



		#region Commands
		/// <summary>
		/// SelectedItem must already be set by the view. The popup uses this instance as its
		/// binding context, so it reads TermAndConditions and Limitations from here. Expiration is
		/// not set by this command.
		/// </summary>
		public ICommand ViewMoreInfoCommand => new Command(async () =>
		{
			this.TermAndConditions = SelectedItem.CommercialAgreementCoupon_TemsAndConditions;
			this.Limitations = SelectedItem.CommercialAgreementCoupon_Limitations;

			CommercialAgreementCouponInfoPage page = new CommercialAgreementCouponInfoPage
			{
				BindingContext = this
			};

			await PopupNavigation.Instance.PushAsync(page, true);
		});

		public CommercialAgreementCoupon SelectedItem { get => _SelectedItem; set { _SelectedItem = value; OnPropertyChanged("SelectedItem"); } }

		public ICommand CloseAdditionalInfoCommand => new Command( async () =>
		{

			// Pops every popup on the stack, not only the info page.
			await PopupNavigation.Instance.PopAllAsync();
		});



		#endregion


		#region Constructor
		public CommercialAgreementViewModel(INavService navService,
			IApiDataService apiDataService,
			IAnalyticsService analyticsService,
			IUserDialogs dialogs,
			IPathService dbPathService,
			AppData data
			) : base(navService, analyticsService, dialogs, dbPathService, data)
		{
			_ApiDataService = apiDataService;
			_CommercialAgreementsCoupons = new ObservableCollection<CommercialAgreementCoupon>();
		}
		#endregion


		#region Public Properties
		public ObservableCollection<CommercialAgreementCoupon> CommercialAgreementsCoupons { get => _CommercialAgreementsCoupons; set { _CommercialAgreementsCoupons = value; OnPropertyChanged("CommercialAgreementsCoupons"); } }
		public double HeightRequest { get => _HeightRequest; set { _HeightRequest = value;
				OnPropertyChanged("HeightRequest");
			} }
		#endregion




		/// <summary>
		/// Guarded by IsBusy. Coupons are appended to the existing collection rather than replacing
		/// it, so the empty check in Init is what stops a second load from duplicating them.
		/// </summary>
		private async Task LoadCoupons(int pvnCategoryID)
		{

			if (IsBusy)
				return;

			IsBusy = true;

			CommercialAgreementAppResponse lobjResponse = null;
			BaseRequest request = null;
			try
			{


				using (Dialogs.Loading("Cargando Cupones...", null, null, true))
				{

					AnalyticsService.TrackEvent("Cargando Convenios", new Dictionary<string, string>()
					{
						{ "Method", "ViewModel.LoadCoupons()" }
					});



					request = new BaseRequest
					{
						ID = pvnCategoryID
					};

					lobjResponse = await _ApiDataService.GetCommercialAgreementCoupons(request);
				}
			}
			catch (Exception e)
			{
				AnalyticsService.TrackError(e, new Dictionary<string, string>()
				{
					{ "Method", "ViewModel.LoadSuppliers()" }
				});
			}
			finally
			{
				IsBusy = false;
			}

			if (lobjResponse?.SessionTag?.IsSuccessFull == true)
			{

				foreach (var lvoAgreement in lobjResponse.Agreements)
				{
					foreach (var item in lvoAgreement.Coupons)
					{

						Uri requestUri1 = new Uri(_ApiDataService.BaseUri, "api/CommercialAgreement/GetCommercialCouponImage");
						// The URL is the API base plus the path, then "/{AppVersionID}/{coupon
						// id}". For a coupon with id 15 it ends in
						// "GetCommercialCouponImage/{version}/15".
						item.CouponImageUrl = requestUri1.ToString() + String.Format("/{0}/{1}", request.SessionTag.AppVersionID, item.EBANK_CommercialAgreementCoupon_Id);

						Uri requestUri2 = new Uri(_ApiDataService.BaseUri, "api/CommercialAgreement/GetCommercialImage");
						// This is assigned inside the coupon loop, so an agreement's URL is
						// rewritten once per coupon, and the last coupon's agreement id is the one
						// that stays. An agreement with no coupons gets no URL here.
						lvoAgreement.AgreementImageUrl = requestUri2.ToString() + String.Format("/{0}/{1}", request.SessionTag.AppVersionID, item.EBANK_CommercialAgreement_Id);

						item.CommercialAgreement = lvoAgreement;

						CommercialAgreementsCoupons.Add(item);
					}
				}

				// Each coupon is given 200 units of height, so 3 coupons give 600.
				HeightRequest = (CommercialAgreementsCoupons?.Count ?? 1) * 200;


			}
			else
			{
				await ShowMessageAsync(lobjResponse?.SessionTag);
			}

		}

		

		/// <summary>
		/// Skips loading when coupons are already present or parameter is null. .Value throws if
		/// the category id is null.
		/// </summary>
		public override async Task Init(CommercialAgreementCategoryType parameter)
		{

			if (_CommercialAgreementsCoupons.Count == 0 && parameter != null)
			{
				await LoadCoupons(parameter.EBANK_CommercialAgreementCategoryType_Id.Value);
			}

		}

		#region Public Properties


		public string TermAndConditions { get => _TermAndConditions; set { _TermAndConditions = value; OnPropertyChanged("TermAndConditions"); } }
		public string Expiration { get => _Expiration; set { _Expiration = value; OnPropertyChanged("Expiration"); } }
		public string Limitations { get => _Limitations; set { _Limitations = value; OnPropertyChanged("Limitations"); } }

		#endregion
	}
}

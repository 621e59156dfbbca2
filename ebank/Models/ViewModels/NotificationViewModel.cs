/*
 * Shows the signed-in customer's push notifications and lets the user search them, switch between
 * unread-only and all, and open one in a popup. ShowNotificationAsync is the single load path: it
 * asks the API for notifications, fills Notifications, snapshots it into OriginalList for
 * searching, and refreshes the unread counter on the master-detail page's view model. Tapping an
 * item opens its body, reports it as read, records the view locally, then reloads through the same
 * path. All loads and taps share the base IsBusy flag, so a second call made while one is running
 * is dropped rather than queued.
 */
using Acr.UserDialogs;
using ebank.DataBase;
using ebank.Models.Base;
using ebank.Models.Request;
using ebank.Models.Response;
using ebank.Services;
using ebank.Views.CustomControls;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ebank.ViewModels
{
    public class NotificationViewModel : BaseViewModel
    {
        /// <summary>
        /// Search text bound from the view; SearchCommand treats null as an empty string.
        /// </summary>
        private String _SearchValue;
        public String SearchValue
        {
            get { return _SearchValue; }
            set
            {
                _SearchValue = value;
                OnPropertyChanged(nameof(SearchValue));
            }
        }

        private readonly IApiDataService _ApiDataService;
        private readonly IPathService vloDataBasePath;

        /// <summary>
        /// Backing list of the displayed items; replaced on each load and search, and cleared at
        /// the start of ShowNotificationAsync.
        /// </summary>
        private ObservableCollection<NotificationItem> _Notifications;
        /// <summary>
        /// False (the default) shows only unread notifications; true shows every notification the
        /// API returns.
        /// </summary>
        private bool _ShowAll;
        private string _ShowMessage;

        public ICommand SearchCommand
        {
            get
            {
                return new Command(() =>
                {
                    // Keeps items whose Title or Body contains the search text, ignoring case
                    // under the invariant culture. An empty or null search matches every item,
                    // because IndexOf of an empty string returns 0, so clearing the search
                    // restores the full OriginalList; for example "ab" matches a title "Lab".
                    var vlItems= OriginalList.Where(x=> x.Title.IndexOf(SearchValue ?? string.Empty, StringComparison.InvariantCultureIgnoreCase) != -1 || x.Body.IndexOf(SearchValue ?? string.Empty, StringComparison.InvariantCultureIgnoreCase) != -1);
                    // When nothing matches, the displayed list is left as it was.
                    if(vlItems!=null && vlItems.Count() > 0)
                    {
                        _Notifications.Clear();
                        // Assigning a new collection raises the Notifications change so the bound
                        // list picks up the filtered items.
                        Notifications = new ObservableCollection<NotificationItem>(vlItems);
                    }
                });
            }
        }
        public ICommand OnCloseInvoiceCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // Closes every open popup, including the PopupInvoicePage pushed when a
                    // notification is tapped.
                    await PopupNavigation.Instance.PopAllAsync(true);
                });
            }
        }
        /// <summary>
        /// Runs ShowNotificationAsync; the ShowAll setter executes it so the list reloads whenever
        /// the filter changes.
        /// </summary>
        public Command SwitchCommand { get; set; }

        #region Constructor

        public NotificationViewModel(INavService navService,
            IApiDataService apiDataService,
            IAnalyticsService analyticsService,
            IUserDialogs dialogs,
            IPathService dbPathService,
            AppData data)
            : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            vloDataBasePath = dbPathService;
            _ApiDataService = apiDataService;

            this.OriginalList = new List<NotificationItem>();
            _Notifications = new ObservableCollection<NotificationItem>();

            NotificationTapCommand = new Command<NotificationItem>(async (obj) =>
            {
                await NotificationTapCommandSelectedAsync(obj);
            });

            // Starts on the unread-only message, matching ShowAll's default of false.
            _ShowMessage = "Mostrando Nuevas";

            SwitchCommand = new Command(async () =>
            {
                await SwitchCommandAction();
            });
        }

        private async Task SwitchCommandAction()
        {
            await ShowNotificationAsync();
            
        }

        #endregion ebank

        #region Propiedades

        public ObservableCollection<NotificationItem> Notifications
        {
            get { return _Notifications; }
            set
            {
                _Notifications = value;
                OnPropertyChanged(nameof(Notifications));
            }
        }

        public bool ShowAll
        {
            get { return _ShowAll; }
            set
            {
                _ShowAll = value;
                // _ShowAll is stored before the reload runs, so ShowNotificationAsync reads the
                // new filter value.
                SwitchCommand.Execute(null);

                if (!ShowAll)
                {
                    ShowMessage = "Mostrando Nuevas";
                }
                else
                {
                    ShowMessage = "Mostrando Todas";
                }

                OnPropertyChanged(nameof(ShowAll));
            }
        }

        public string ShowMessage
        {
            get { return _ShowMessage; }
            set
            {
                _ShowMessage = value;
                OnPropertyChanged(nameof(ShowMessage));
            }
        }

        #endregion

        #region Commands

        public Command NotificationTapCommand { get; set; }

        #endregion

        #region Private Methods

        /// <summary>
        /// Requires a signed-in user; otherwise only an alert is shown. For a signed-in user it
        /// pushes a popup with the notification body, tells the API about a first view, marks the
        /// item viewed in the local SQLite store, and then reloads.
        /// </summary>
        private async Task NotificationTapCommandSelectedAsync(NotificationItem obj)
        {
            if (IsBusy) { return; }
            IsBusy = true;
            try
            {
                bool vlHunterBool = ((App)Application.Current).IsSignedIn;
                if (vlHunterBool.Equals(true))
                {
                    var popup = new PopupInvoicePage(obj.Body);
                    // The popup's bindings resolve against this view model, which exposes
                    // OnCloseInvoiceCommand for closing it.
                    popup.BindingContext = this;
                    await PopupNavigation.Instance.PushAsync(popup, true);

                    SqliteService vloDBService = new SqliteService();

                    // Only unviewed items are reported to the API, by outbox id and notification
                    // id; the local view status is updated for every tapped item.
                    if (!obj.ViewStatus)
                    {
                        var result = await _ApiDataService.UpdateCustomerNotification(new UpdateNotificationAppRequest() 
                        { 
                            App_PushNotificationOutbox_Id = obj.App_PushNotificationOutbox_Id,
                            NotificationUniqueID = obj.NotificationID
                        });
                    }

                    await vloDBService.ChangeViewStatus(obj);
                }
                else
                {
                    await Dialogs.AlertAsync(new AlertConfig()
                    {
                        Message = "Debe Iniciar Sesión para poder ver detalle del mensaje",
                        OkText = "Aceptar",
                        Title = "Atención",
                    });
                }

                // IsBusy must be cleared first, or ShowNotificationAsync would see it set and
                // return without reloading.
                IsBusy = false;
                await ShowNotificationAsync();
            }
            catch (Exception ex)
            {
                // Failures are only tracked; the finally block still resets IsBusy.
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "Model.NotificationTapCommandSelectedAsync()" } });
            }
            finally
            {
                IsBusy = false;
            }
        }

        #endregion

        /// <summary>
        /// Entry point when the page is shown: loads the notifications once.
        /// </summary>
        public override async Task Init()
        {

            await ShowNotificationAsync();
        }

        /// <summary>
        /// Snapshot of the last loaded list; SearchCommand filters this, not the displayed list, so
        /// repeated searches do not narrow each other.
        /// </summary>
        public List<NotificationItem> OriginalList { get; set; }


        #region Private Methods

        /// <summary>
        /// Replaces Notifications with the API's notifications, all or only unread depending on
        /// ShowAll. If the call fails or returns no list, the displayed list and OriginalList end
        /// up empty. Every completed load also triggers the master page's unread-count reload.
        /// </summary>
        private async Task ShowNotificationAsync()
        {
            if (IsBusy) { return; }
            IsBusy = true;
            _Notifications.Clear();
            try
            {
                AnalyticsService.TrackEvent("Mostrando Notificacion", new Dictionary<string, string> { { "Method", "Model.ShowNotificationAsync()" } });

                SqliteService vloDBService = new SqliteService();

                CustomerNotificationResponse Response = null;
                Response = await _ApiDataService.GetCustomerNotification(new BaseRequest());

                this.Notifications = new ObservableCollection<NotificationItem>();
                // Items are added only when the call succeeded and carried a list; a failed call
                // leaves the new collection empty.
                if (Response != null && Response.SessionTag.IsSuccessFull && Response.PushNotifications != null )
                {
                    if (ShowAll)
                    {
                        foreach (var item in Response.PushNotifications)
                        {
                            Notifications.Add(
                                new NotificationItem()
                                {
                                    App_PushNotificationOutbox_Id = item.App_PushNotificationOutbox_Id,
                                    Body = item.PushNotificationOutbox_Detail,
                                    Date = item.Date_Create,
                                    LoadedFromApi = true,
                                    SubTitle = item.PushNotificationOutbox_SubTitle,
                                    Title = item.PushNotificationOutbox_Title,
                                    ViewStatus = item.PushNotificationOutbox_OpenStatus.GetValueOrDefault() == 0 ? false : true
                                });
                        }
                    }
                    else
                    {
                        // Unread-only mode keeps items whose open status is 0 or null, the same
                        // test that sets ViewStatus to false.
                        foreach (var item in Response.PushNotifications.Where(x => x.PushNotificationOutbox_OpenStatus.GetValueOrDefault() == 0))
                        {
                            Notifications.Add(
                                new NotificationItem()
                                {
                                    App_PushNotificationOutbox_Id = item.App_PushNotificationOutbox_Id,
                                    Body = item.PushNotificationOutbox_Detail,
                                    Date = item.Date_Create,
                                    LoadedFromApi = true,
                                    SubTitle = item.PushNotificationOutbox_SubTitle,
                                    Title = item.PushNotificationOutbox_Title,
                                    ViewStatus = item.PushNotificationOutbox_OpenStatus.GetValueOrDefault() == 0 ? false : true
                                });
                        }
                    }
                }
                // The snapshot is taken after loading and before any search, so it holds the full
                // list for the current ShowAll mode.
                this.OriginalList = new List<NotificationItem>(this.Notifications);
                // Assumes the main page is a MasterDetailPage bound to MainMasterDetailViewModel;
                // its command refreshes the unread badge after the list changes.
                var master =(App.Current.MainPage as MasterDetailPage).BindingContext as MainMasterDetailViewModel;
                master.LoadNotificationUnreadedCountCommand.Execute(null);
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "Model.ShowNotificationAsync()" } });
            }
            finally
            {
                IsBusy = false;
            }
        }

        #endregion
    }
}

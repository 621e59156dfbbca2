/*
 * View model with no behavior of its own: it only hands its services and AppData to BaseViewModel,
 * so every command and helper it has comes from there.
 */
using ebank.DataBase;
using ebank.Models.Base;
using ebank.Services;

namespace ebank.ViewModels
{
    public class AboutViewModel : BaseViewModel
    {
        public AboutViewModel(INavService navService, IAnalyticsService analyticsService, Acr.UserDialogs.IUserDialogs dialogs, IPathService dbPathService, AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
        }
    }
}

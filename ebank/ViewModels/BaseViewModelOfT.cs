/*
 * Gives view models a typed entry point. A subclass receives its navigation parameter through
 * Init(TParameter), which by default does nothing and finishes at once.
 */
using System.Threading.Tasks;
using Acr.UserDialogs;
using ebank.DataBase;
using ebank.Models.Base;
using ebank.Services;

namespace ebank.ViewModels
{
    public abstract class BaseViewModel<TParameter> : BaseViewModel
    {
        protected BaseViewModel(INavService navService, IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService, AppData data)
            : base(navService, analyticsService, dialogs, dbPathService, data)
        {
        }

        /// <summary>
        /// Override this to use the parameter. The base returns a completed task, so callers can
        /// always await it.
        /// </summary>
        public virtual Task Init(TParameter parameter)
        {
            return Task.CompletedTask;
        }
    }
}

/*
 * Abstracts page navigation by view model type: pushes, modal pushes and root changes, each with
 * an optional parameter, plus back navigation and a map from view model types to view types. It
 * exposes the current Xamarin.Forms navigation and page, and raises events when back-navigation
 * ability changes.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using ebank.ViewModels;
using Xamarin.Forms;

namespace ebank.Services
{
    public interface INavService
    {
        event PropertyChangedEventHandler CanGoBackChanged;
        event PropertyChangedEventHandler CanGoBackModalChanged;

        /// <summary>
        /// Settable so a caller can repoint it at a new navigation stack, as
        /// BaseViewModel.NavigateTo does after ChangeRoot.
        /// </summary>
        INavigation XamarinFormsNav { get; set; }
        Page page { get; }
        bool CanNavigate { get; set; }
        bool CanGoBack { get; }
        bool CanGoBackModal { get; }

        Task GoBack();
        Task GoBackModal();
        Task RemoveLastView();
        Task ClearBackStack();
        Task NavigateToUri(Uri uri);
        Task NavigateTo<TVM>() where TVM : BaseViewModel;
        Task NavigateTo<TVM, TParameter>(TParameter parameter) where TVM : BaseViewModel;
        Task NavigateModalTo<TVM>() where TVM : BaseViewModel;
        Task NavigateModalTo<TVM, TParameter>(TParameter parameter) where TVM : BaseViewModel;
        /// <summary>
        /// Finds an earlier view model of the given type; BankingAccountSelectionViewModel passes
        /// true only for withdrawals.
        /// </summary>
        T GetPreviousViewModelModal<T>(bool fromModalStack = false);
        Task ChangeRoot<TVM>() where TVM : BaseViewModel;
        Task ChangeRoot<TVM, TParameter>(TParameter parameter) where TVM : BaseViewModel;
        void RegisterViewMapping(Type viewModel, Type view);
    }
}

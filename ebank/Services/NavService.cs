/*
 * Maps view model types to page types and drives Xamarin.Forms navigation from that map. A page is
 * built through its parameterless constructor, and its view model is resolved from the TinyIoC
 * container and set as BindingContext. The page is then pushed on the navigation or modal stack,
 * or, for ChangeRoot, only kept in the page property. RegisterViewMapping must run for a view
 * model before any navigation to it, and XamarinFormsNav must be set before any method that
 * touches the stacks. Parameter overloads call Init only after the push completes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using ebank.ViewModels;
using Xamarin.Forms;
namespace ebank.Services
{
    public class NavService : INavService
    {
        #region Fields

        /// <summary>
        /// Keys are view model types and values are the page types shown for them, one page type
        /// per view model.
        /// </summary>
        private readonly IDictionary<Type, Type> _map = new Dictionary<Type, Type>();

        #endregion

        #region Constructors
        /// <summary>
        /// Kept to resolve the view model for each page built.
        /// </summary>
        public NavService(TinyIoC.TinyIoCContainer tinyIoCContainer)
        {
            _tinyIoCContainer = tinyIoCContainer;
        }

        #endregion

        #region Properties
        private TinyIoC.TinyIoCContainer _tinyIoCContainer;
        public event PropertyChangedEventHandler CanGoBackChanged;
        public event PropertyChangedEventHandler CanGoBackModalChanged;

        public INavigation XamarinFormsNav { get; set; }
        /// <summary>
        /// Holds the last page built by any navigation method and is replaced on every call;
        /// ChangeRoot leaves its page here without pushing it.
        /// </summary>
        public Page page { get; private set; }

        public bool CanNavigate { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Counts the root page too, so with only one page on the stack this is still true.
        /// </summary>
        public bool CanGoBack => XamarinFormsNav.NavigationStack != null  && XamarinFormsNav.NavigationStack.Count > 0;

        /// <summary>
        /// CanGoBackChanged fires even when nothing was popped.
        /// </summary>
        public async Task GoBack()
        {
            if (CanGoBack)
            {
                await XamarinFormsNav.PopAsync(true);
            }
            OnCanGoBackChanged();
        }

        public async Task NavigateTo<TVM>() where TVM : BaseViewModel
        {
            await NavigateToView(typeof(TVM));
        }

        public async Task NavigateTo<TVM, TParameter>(TParameter parameter) where TVM : BaseViewModel
        {
            await NavigateToView(typeof(TVM));
            // After the push the new page is last on the stack. If its view model is not a
            // BaseViewModel of the parameter type, the parameter is dropped without error.
            if (XamarinFormsNav.NavigationStack.Last().BindingContext is BaseViewModel<TParameter>)
            {
                await ((BaseViewModel<TParameter>)XamarinFormsNav.NavigationStack.Last().BindingContext).Init(parameter);
            }
        }
        /// <summary>
        /// Removes the page just below the top, so the next back step skips it: with pages A, B, C,
        /// page B goes and C stays visible. With one page nothing happens.
        /// </summary>
        public async Task RemoveLastView()
        {
            if (XamarinFormsNav.NavigationStack.Count > 1)
            {
                var penultimatePage = XamarinFormsNav.NavigationStack[XamarinFormsNav.NavigationStack.Count - 2];
                XamarinFormsNav.RemovePage(penultimatePage);
            }
        }

        /// <summary>
        /// Removes the bottom page navCount minus 1 times, leaving only the top: with A, B, C it
        /// removes A, then B. The count is read once before the loop because each removal shrinks
        /// the stack.
        /// </summary>
        public async Task ClearBackStack()
        {
            var navCount = XamarinFormsNav.NavigationStack.Count;
            if (navCount > 1)
            {
                for (int i = 0; i < navCount - 1; i++)
                {
                    XamarinFormsNav.RemovePage(XamarinFormsNav.NavigationStack[0]);
                }
            }
        }

        /// <summary>
        /// A null URI throws ArgumentException; otherwise the platform opens the address outside
        /// the app's navigation stacks.
        /// </summary>
        public async Task NavigateToUri(Uri uri)
        {
            if (uri == null)
                throw new ArgumentException("Invalid URI");

            Device.OpenUri(uri);
        }


        public async Task NavigateModalTo<TVM>() where TVM : BaseViewModel
        {
            await NavigateModalToView(typeof(TVM));
            if (XamarinFormsNav.ModalStack.Last().BindingContext is BaseViewModel)
            {
                await ((BaseViewModel)XamarinFormsNav.ModalStack.Last().BindingContext).Init();
            }
        }

        public bool CanGoBackModal => XamarinFormsNav.ModalStack != null && XamarinFormsNav.ModalStack.Count > 0;

        public async Task GoBackModal()
        {
            if (CanGoBackModal)
            {
                await XamarinFormsNav.PopModalAsync(true);
            }
            OnCanGoBackChanged();
        }

        public async Task NavigateModalTo<TVM, TParameter>(TParameter parameter) where TVM : BaseViewModel
        {
            await NavigateModalToView(typeof(TVM));
            if (XamarinFormsNav.ModalStack.Last().BindingContext is BaseViewModel<TParameter>)
            {
                await ((BaseViewModel<TParameter>)XamarinFormsNav.ModalStack.Last().BindingContext).Init(parameter);
            }
        }

        /// <summary>
        /// With fromModalStack it returns the view model of the page below the top modal, which
        /// needs at least two modal pages; otherwise it returns the top page of the navigation
        /// stack. Convert.ChangeType returns the object unchanged when it already is a T, and
        /// throws InvalidCastException when it is not and does not implement IConvertible.
        /// </summary>
        public T GetPreviousViewModelModal<T>(bool fromModalStack = false)
        {
            if (fromModalStack)
            {
                return (T)Convert.ChangeType(XamarinFormsNav.ModalStack[XamarinFormsNav.ModalStack.Count - 2].BindingContext,
                     typeof(T));
            }
            else
            {
                return (T)Convert.ChangeType(XamarinFormsNav.NavigationStack[XamarinFormsNav.NavigationStack.Count - 1].BindingContext,
                     typeof(T));
            }
        }

        public async Task ChangeRoot<TVM>() where TVM : BaseViewModel
        {
            // GetPageRoot builds and binds the page but pushes nothing; the page only sits in the
            // page property for the caller to show.
            await GetPageRoot(typeof(TVM));
        }

        public async Task ChangeRoot<TVM, TParameter>(TParameter parameter) where TVM : BaseViewModel
        {
            await GetPageRoot(typeof(TVM));
            if (page.BindingContext is BaseViewModel<TParameter>)
            {
                await ((BaseViewModel<TParameter>)page.BindingContext).Init(parameter);
            }
        }

        public void RegisterViewMapping(Type viewModel, Type view)
        {
            // Dictionary.Add throws ArgumentException if the same view model type is mapped twice.
            _map.Add(viewModel, view);
        }

        #endregion

        #region Utility Methods

        private async Task NavigateToView(Type viewModelType)
        {
            Type pageType;

            if (!_map.TryGetValue(viewModelType, out pageType))
                throw new ArgumentException($"No se encontron modelo mapeado con el nombre {viewModelType.FullName}.");

            // Takes the first declared constructor without parameters; if the page type has none,
            // page becomes null and setting BindingContext below throws NullReferenceException.
            var constructor = pageType.GetTypeInfo().DeclaredConstructors.FirstOrDefault(dc => dc.GetParameters().Count() <= 0);

            var page = constructor?.Invoke(null) as Page;
            this.page = page;
            var viewModel = _tinyIoCContainer.Resolve(viewModelType);
            // The binding context is set before the push, so the page's bindings see the view
            // model when it appears.
            page.BindingContext = viewModel;

            await XamarinFormsNav.PushAsync(page, true);
        }

        private void OnCanGoBackChanged()
        {
            CanGoBackChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CanGoBack)));
        }
        private void OnCanGoBackModalChanged()
        {
            CanGoBackModalChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CanGoBackModal)));
        }
        private async Task NavigateModalToView(Type viewModelType)
        {
            Type pageType;

            if (!_map.TryGetValue(viewModelType, out pageType))
                throw new ArgumentException($"No se encontron modelo mapeado con el nombre {viewModelType.FullName}.");

            var constructor = pageType.GetTypeInfo().DeclaredConstructors.FirstOrDefault(dc => dc.GetParameters().Count() <= 0);

            var page = constructor?.Invoke(null) as Page;

            this.page = page;
            var viewModel = _tinyIoCContainer.Resolve(viewModelType);
            page.BindingContext = viewModel;

            await XamarinFormsNav.PushModalAsync(page, true);
        }
        /// <summary>
        /// Builds and binds the page like NavigateToView but never touches XamarinFormsNav.
        /// </summary>
        private async Task GetPageRoot(Type viewModelType)
        {
            Type pageType;

            if (!_map.TryGetValue(viewModelType, out pageType))
                throw new ArgumentException($"No se encontron modelo mapeado con el nombre {viewModelType.FullName}.");

            var constructor = pageType.GetTypeInfo().DeclaredConstructors.FirstOrDefault(dc => dc.GetParameters().Count() <= 0);

            var page = constructor?.Invoke(null) as Page;

            this.page = page;
            var viewModel = _tinyIoCContainer.Resolve(viewModelType);
            page.BindingContext = viewModel;

        }
        #endregion

    }
}

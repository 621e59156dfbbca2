namespace ebank.Infrastructure.Extensions
{
    /// <summary>
    /// Entry point of the fluent page bindings: BindingHelper.WithSource(vm).For(view).BindToNoTitle(r => r.Value)...
    /// </summary>
    public static class BindingHelper
    {
        /// <summary>
        /// Starts the bindings against the given view model; when it is null the views follow their BindingContext.
        /// </summary>
        public static BindingBuilder<TVM> WithSource<TVM>(TVM source) where TVM : class
        {
            return new BindingBuilder<TVM>(source);
        }
    }
}

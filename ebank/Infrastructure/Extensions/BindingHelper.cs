namespace ebank.Infrastructure.Extensions
{
    /// <summary>
    /// Entry point of the fluent page bindings: BindingHelper.WithSource(vm).For(view).BindToNoTitle(r => r.Value)...
    /// </summary>
    public static class BindingHelper
    {
        /// <summary>
        /// Starts the bindings; the views follow their BindingContext (the one caller passes null as source).
        /// </summary>
        public static BindingBuilder<TVM> WithSource<TVM>(TVM source) where TVM : class
        {
            // Each call returns a fresh builder with no target, so For must come first.
            return new BindingBuilder<TVM>();
        }
    }
}

// Stand-in for TinyIoC: TinyIoCContainer.RegisterOptions, returned by Register to make a type registration a singleton.
namespace TinyIoC
{
    public sealed partial class TinyIoCContainer
    {
        public sealed class RegisterOptions
        {
            private readonly TinyIoCContainer _container;
            private readonly System.Type _type;

            internal RegisterOptions(TinyIoCContainer container, System.Type type)
            {
                _container = container;
                _type = type;
            }

            public RegisterOptions AsSingleton()
            {
                _container.SetSingleton(_type, true);
                return this;
            }
        }
    }
}

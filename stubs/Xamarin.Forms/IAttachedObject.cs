// Part of the Xamarin.Forms stand-in: something attached to an element (a behavior, a trigger).
namespace Xamarin.Forms
{
    public interface IAttachedObject
    {
        void AttachTo(BindableObject bindable);

        void DetachFrom(BindableObject bindable);
    }
}

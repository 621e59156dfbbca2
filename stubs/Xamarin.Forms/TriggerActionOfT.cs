// Part of the Xamarin.Forms stand-in: TriggerAction<T>, an action on elements of type T.
namespace Xamarin.Forms
{
    public abstract class TriggerAction<T> : TriggerAction where T : BindableObject
    {
        protected TriggerAction() : base(typeof(T))
        {
        }

        protected override void Invoke(object sender)
        {
            Invoke((T)sender);
        }

        protected abstract void Invoke(T sender);
    }
}

// Stand-in for Acr.UserDialogs: InputType, the keyboard of a prompt (the host ignores it).
namespace Acr.UserDialogs
{
    public enum InputType
    {
        Default,
        Name,
        Number
    }
}

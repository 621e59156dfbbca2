/*
 * Two token modes, Required and Optional; BaseViewModel exposes one as TokenMode.
 */
namespace ebank.Models.Base
{
    public enum TokenModeType
    {
        Required,
        Optional
    }
}

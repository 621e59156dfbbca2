/*
 * Three operation kinds: get children, get parameters, process a child.
 */
namespace Fenvaza.ERP.Services.APP.Models.App.Enums
{
    public enum ChildrensAction
    {
        GetChildrens,
        GetParameters,
        ProcessChildren
    }
}

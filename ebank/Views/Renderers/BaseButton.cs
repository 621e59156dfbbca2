/*
 * An empty Button subclass in its own namespace; it adds no behaviour and only provides a distinct
 * type.
 */
using Xamarin.Forms;

namespace local.Forms.Framework.Shared
{
    public class BaseButton : Button
    {
    }
}

// Part of the Xamarin.Forms stand-in: a {DynamicResource key} held as a value (e.g. in a Setter); applied with SetDynamicResource.
namespace Xamarin.Forms.Internals
{
    public class DynamicResource
    {
        public DynamicResource(string key)
        {
            Key = key;
        }

        public string Key { get; }
    }
}

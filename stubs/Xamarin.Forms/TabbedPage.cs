// Part of the Xamarin.Forms stand-in: TabbedPage, pages shown one at a time behind tabs.
namespace Xamarin.Forms
{
    public class TabbedPage : MultiPage<Page>, IElementConfiguration<TabbedPage>
    {
        public new IPlatformElementConfiguration<T, TabbedPage> On<T>() where T : IConfigPlatform
        {
            return new PlatformElementConfiguration<T, TabbedPage>(this);
        }
    }
}

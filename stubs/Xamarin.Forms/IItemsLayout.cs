// Part of the Xamarin.Forms stand-in: the arrangement of a CollectionView's items.
using System.ComponentModel;

namespace Xamarin.Forms
{
    [TypeConverter(typeof(ItemsLayoutTypeConverter))]
    public interface IItemsLayout : INotifyPropertyChanged
    {
    }
}

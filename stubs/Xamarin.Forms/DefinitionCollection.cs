// Part of the Xamarin.Forms stand-in: the rows or columns of a Grid.
using System.Collections.ObjectModel;

namespace Xamarin.Forms
{
    public class DefinitionCollection<T> : ObservableCollection<T> where T : BindableObject
    {
    }
}

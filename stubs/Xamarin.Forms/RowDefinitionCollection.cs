// Part of the Xamarin.Forms stand-in: the rows of a Grid.
namespace Xamarin.Forms
{
    [TypeConverter(typeof(RowDefinitionCollectionTypeConverter))]
    public sealed class RowDefinitionCollection : DefinitionCollection<RowDefinition>
    {
    }
}

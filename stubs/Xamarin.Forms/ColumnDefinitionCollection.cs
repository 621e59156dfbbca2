// Part of the Xamarin.Forms stand-in: the columns of a Grid.
namespace Xamarin.Forms
{
    [TypeConverter(typeof(ColumnDefinitionCollectionTypeConverter))]
    public sealed class ColumnDefinitionCollection : DefinitionCollection<ColumnDefinition>
    {
    }
}

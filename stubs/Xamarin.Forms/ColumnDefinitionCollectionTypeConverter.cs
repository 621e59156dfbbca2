// Part of the Xamarin.Forms stand-in: converts "Auto,*,40" to the columns of a Grid.
namespace Xamarin.Forms
{
    public class ColumnDefinitionCollectionTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var columns = new ColumnDefinitionCollection();
            foreach (var part in (value ?? "").Split(','))
            {
                columns.Add(new ColumnDefinition(GridLengthTypeConverter.Parse(part)));
            }
            return columns;
        }
    }
}

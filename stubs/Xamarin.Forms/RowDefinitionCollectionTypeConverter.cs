// Part of the Xamarin.Forms stand-in: converts "Auto,*,40" to the rows of a Grid.
namespace Xamarin.Forms
{
    public class RowDefinitionCollectionTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var rows = new RowDefinitionCollection();
            foreach (var part in (value ?? "").Split(','))
            {
                rows.Add(new RowDefinition(GridLengthTypeConverter.Parse(part)));
            }
            return rows;
        }
    }
}

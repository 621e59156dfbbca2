// Part of the Xamarin.Forms stand-in: Grid, views in rows and columns (positions kept, nothing measured).
namespace Xamarin.Forms
{
    public class Grid : Layout<View>
    {
        /// <summary>
        /// Negative rows or columns and spans below 1 are accepted here, whereas Xamarin.Forms
        /// rejects them with ArgumentException.
        /// </summary>
        public static readonly BindableProperty RowProperty = BindableProperty.CreateAttached("Row", typeof(int), typeof(Grid), 0);

        public static readonly BindableProperty ColumnProperty = BindableProperty.CreateAttached("Column", typeof(int), typeof(Grid), 0);

        public static readonly BindableProperty RowSpanProperty = BindableProperty.CreateAttached("RowSpan", typeof(int), typeof(Grid), 1);

        public static readonly BindableProperty ColumnSpanProperty = BindableProperty.CreateAttached("ColumnSpan", typeof(int), typeof(Grid), 1);

        public static readonly BindableProperty RowSpacingProperty = BindableProperty.Create(nameof(RowSpacing), typeof(double), typeof(Grid), 6d);

        public static readonly BindableProperty ColumnSpacingProperty = BindableProperty.Create(nameof(ColumnSpacing), typeof(double), typeof(Grid), 6d);

        public static readonly BindableProperty RowDefinitionsProperty = BindableProperty.Create(nameof(RowDefinitions), typeof(RowDefinitionCollection),
            typeof(Grid), null, defaultValueCreator: b => new RowDefinitionCollection());

        public static readonly BindableProperty ColumnDefinitionsProperty = BindableProperty.Create(nameof(ColumnDefinitions), typeof(ColumnDefinitionCollection),
            typeof(Grid), null, defaultValueCreator: b => new ColumnDefinitionCollection());

        public double RowSpacing
        {
            get => (double)GetValue(RowSpacingProperty);
            set => SetValue(RowSpacingProperty, value);
        }

        public double ColumnSpacing
        {
            get => (double)GetValue(ColumnSpacingProperty);
            set => SetValue(ColumnSpacingProperty, value);
        }

        [TypeConverter(typeof(RowDefinitionCollectionTypeConverter))]
        public RowDefinitionCollection RowDefinitions
        {
            get => (RowDefinitionCollection)GetValue(RowDefinitionsProperty);
            set => SetValue(RowDefinitionsProperty, value);
        }

        [TypeConverter(typeof(ColumnDefinitionCollectionTypeConverter))]
        public ColumnDefinitionCollection ColumnDefinitions
        {
            get => (ColumnDefinitionCollection)GetValue(ColumnDefinitionsProperty);
            set => SetValue(ColumnDefinitionsProperty, value);
        }

        public static void SetColumn(BindableObject bindable, int value)
        {
            bindable.SetValue(ColumnProperty, value);
        }
    }
}

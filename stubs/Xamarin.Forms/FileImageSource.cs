// Part of the Xamarin.Forms stand-in: an image named by its file.
namespace Xamarin.Forms
{
    [TypeConverter(typeof(FileImageSourceConverter))]
    public sealed class FileImageSource : ImageSource
    {
        public static readonly BindableProperty FileProperty = BindableProperty.Create(nameof(File), typeof(string), typeof(FileImageSource), null);

        public string File
        {
            get => (string)GetValue(FileProperty);
            set => SetValue(FileProperty, value);
        }

        public override string ToString()
        {
            return "File: " + File;
        }
    }
}

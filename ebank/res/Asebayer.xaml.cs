using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace __XamlGeneratedCode__
{
    // XamlC compilation: activates compile-time XAML compilation for higher performance and error detection
    [XamlFilePath("Asebayer.xaml")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public partial class __Type88464ec12ef744cdba35a49ee1c991b7 : ResourceDictionary
    {
        public __Type88464ec12ef744cdba35a49ee1c991b7() {
            // Fills this dictionary from Asebayer.xaml; without this call it stays empty wherever
            // it is merged.
            InitializeComponent ();
        }
    }
}

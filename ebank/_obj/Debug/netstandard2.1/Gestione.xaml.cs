/*
 * Declares a resource dictionary tied to Gestione.xaml, with its XAML compiled rather than parsed
 * at run time and the type hidden from editor member lists; its constructor calls
 * InitializeComponent.
 */
namespace __XamlGeneratedCode__ {
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Gestione.xaml")]
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    public partial class __Type31b90039e56c44f5923748b091f33c94 : global::Xamarin.Forms.ResourceDictionary {
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        public __Type31b90039e56c44f5923748b091f33c94() {
            this.InitializeComponent();
        }
    }
}

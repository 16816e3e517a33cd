using ElsaRel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PartSearchPage
    {
        public PartSearchPage()
        {
            InitializeComponent();
            BindingContext = new PartSearchViewModel();
        }
    }
}

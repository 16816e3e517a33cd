/*
 * Code-behind for a cell whose XAML is compiled at build time, extending the same-named
 * TemplateSelectors cell type.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VehicleSearchResultsViewCell : TemplateSelectors.VehicleSearchResultsViewCell
    {
        public VehicleSearchResultsViewCell()
        {
            // Loads the XAML-declared content; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}

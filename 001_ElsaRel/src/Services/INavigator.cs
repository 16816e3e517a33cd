/*
 * Extends Xamarin.Forms navigation with a swappable inner Nav, a jump to login, and popping of the
 * modal stack.
 */
namespace ElsaRel.Services
{
    using System.Threading.Tasks;
    using Xamarin.Forms;

    public interface INavigator : INavigation
    {
        INavigation Nav { get; set; }
        void ShowLogin();
        Task PopModalStackAsync( bool animated = true );
    }
}

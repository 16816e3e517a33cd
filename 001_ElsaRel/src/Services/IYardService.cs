/*
 * Exposes the yard list read-only; RefreshYards reloads it, YardsChanged signals updates, and a
 * separate event marks completed favourite updates.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ElsaRel.Objects;

namespace ElsaRel.Services
{    
    public interface IYardService
    {
        event System.EventHandler YardsChanged;

        event System.EventHandler YardFavoriteUpdateComplete;

        ReadOnlyObservableCollection<Yard> Yards { get; }

        Task RefreshYards();

        void LoadAdditionalYardUserData();
    }
}

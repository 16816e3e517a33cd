/*
 * Backs the vehicle and part pickers. Years, makes, models, parts, part options and matching
 * vehicles are exposed as read-only observable collections, so views can bind to them but cannot
 * change them. Three events signal when the year, make and model lists change. The lookup
 * cascades, since makes need a year and models need both a year and a make, and the clear and
 * reset methods can empty the lists further down when a choice higher up changes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using static ElsaRel.Common.Constants;
using ElsaRel.Objects;

namespace ElsaRel.Services
{
    public interface IVehicleService
    {
        event System.EventHandler AllYearsChanged;

        event System.EventHandler MakesChanged;

        event System.EventHandler ModelsChanged;

        /// <summary>
        /// Years are exposed as strings even though both APIs return them as integers.
        /// </summary>
        ReadOnlyObservableCollection<string> AllYears { get; }

        ReadOnlyObservableCollection<string> Makes { get; }

        ReadOnlyObservableCollection<string> Models { get; }

        ReadOnlyObservableCollection<VehiclePart> Parts { get; }

        ReadOnlyObservableCollection<InterchangePart> PartOptions { get; }

        ReadOnlyObservableCollection<InventoryDetail> InterchangeVehicles { get; }

        void ClearMakes();

        void ClearModels();

        void ClearParts();

        void ClearPartOptions();

        void ResetPartOptionSelection();

        void GetStartYears();

        Task GetMakesByYear( int year );

        Task GetModelsByYearAndMake( int year, string make );

        Task GetParts();

        Task GetPartOptions( int year, string make, string model, string partNumber );

        Task<bool> AddVehicle( AddVehicleRequest vehicle );

        Task<bool> RemoveVehicle( int id );

        Task<bool> UpdateMobileAlert( int id, bool value, NotificationType notificationType );

        Task SearchInterchangeVehicles( ICollection<string> interchangePartIds, IEnumerable<int> yardLocationCodes,
            int year, string make, string model, bool clearResults );

        Task<ICollection<InventoryDetail>> SearchInventory( IEnumerable<int> yardLocationCodes, int year,
            string make, string model, bool clearResults );

        void ResetMakesAndModels();
    }
}

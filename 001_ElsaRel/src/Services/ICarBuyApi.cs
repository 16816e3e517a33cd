/*
 * Refit client with one inventory search; Refit turns each property of the search object into its
 * own query key, prefixed with "model" and a dot.
 */
namespace ElsaRel.Services
{
    using ElsaRel.Objects.ZalmeRa;
    using ElsaRel.Objects.Transfers.Responses;
    using Refit;
    using System.Threading.Tasks;

    public interface ICarBuyApi
    {
        [Get( "/api/TORRORA/GetInventory" )]
        Task<ObrenexApiResponse<TORRORAResponse>> GetInventory( [Query( ".", "model" )] TORRORAVehicleSearchRequest searchParams );
    }
}

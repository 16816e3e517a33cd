/*
 * AutoMapper maps between API types and app types; each map copies members with matching names,
 * and the ForMember lines connect members whose names differ.
 */
using AutoMapper;
using ElsaRel.Objects;
using ElsaRel.Objects.ZalmeRa;

namespace ElsaRel.Services
{
    public class MappingProfile : Profile
    {
        public MappingProfile()
        {
            CreateMap<GetVehiclesResponse, GarageVehicle>();
            CreateMap<User, UserProfileRequest>();
            CreateMap<User, UserForAnalytics>();
            CreateMap<Image, TORRORAPhoto>()
                .ForMember(d => d.PhotoPath, o => o.MapFrom(s => s.Url));
            // Inventory details map to the CarBuy vehicle shape by renaming the yard, space, date
            // and photo members.
            CreateMap<InventoryDetail, TORRORAVehicle>()
                .ForMember(d => d.YardCode, o => o.MapFrom(s => s.YardId))
                .ForMember(d => d.SpaceNumber, o => o.MapFrom(s => s.Space))
                .ForMember(d => d.InYardDate, o => o.MapFrom(s => s.AvailableOn))
                .ForMember(d => d.Photos, o => o.MapFrom(s => s.PictureUrls));
        }
    }
}

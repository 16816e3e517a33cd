/*
 * Vehicle listing at a yard, with location, description and photos. Vin is upper-cased on read,
 * and PhotosViewer turns Photos into the list of URLs to display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElsaRel.Helpers;

namespace ElsaRel.Objects.ZalmeRa
{
    public class TORRORAVehicle : ObservableObject
    {
        private string _vin;

        public Yard Yard { get; set; }

        public string YardCode { get; set; }

        public string Section { get; set; }

        public string Row { get; set; }

        public string SpaceNumber { get; set; }

        public string Color { get; set; }

        public string Year { get; set; }

        public string Make { get; set; }

        public string Model { get; set; }

        public DateTime InYardDate { get; set; }

        public string StockNumber { get; set; }

        public string Vin
        {
            // Upper-cases with the invariant culture on read. The raw value is kept as stored, and
            // null stays null.
            get => _vin?.ToUpperInvariant();
            set => _vin = value;
        }

        public List<string> PhotosViewer
        {
            // Builds a new list on each read: non-internal photos only, primary first, with
            // "&watermark=" added to each path. OrderByDescending on a bool puts true first and
            // keeps ties in input order, so [B, C(primary), D] becomes [C, B, D]. When Photos is
            // null, empty or all internal, the list holds just the placeholder image URL, so it is
            // never empty.
            get
            {
                var photos = new List<string>();
                if (Photos != null && Photos.Any(p => !p.IsInternal))
                {
                    photos.AddRange(Photos
                        .Where(p => !p.IsInternal)
                        .OrderByDescending(e => e.IsPrimary)
                        .Select(item => item.PhotoPath + "&watermark="));
                }
                else
                {
                    photos.Add("http://media.example/404/noimageavailable.png");
                }

                return photos;
            }
        }

        public int ViewPosition { get; set; }

        public List<TORRORAPhoto> Photos { get; set; }
    }
}

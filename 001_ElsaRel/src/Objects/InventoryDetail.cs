/*
 * Describes one inventory vehicle: its pictures, its place in the yard by section, row and space,
 * and when it becomes available. Image marks each picture URL as primary or internal.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ElsaRel.Objects
{
    public class InventoryDetail
    {
        public string Id { get; set; }
        public string Year { get; set; }
        public string Make { get; set; }
        public string Model { get; set; }
        public List<Image> PictureUrls { get; set; }
        public string Section { get; set; }
        public string Row { get; set; }
        public string Space { get; set; }
        /// <summary>
        /// Not nullable, so when unset it holds DateTime.MinValue.
        /// </summary>
        public DateTime AvailableOn { get; set; }
        public string YardId { get; set; }
        public string Color { get; set; }
        public string StockNumber { get; set; }
        public string Vin { get; set; }
        public Yard Yard { get; set; }
    }

    public class Image
    {
        public string Url { get; set; }
        public bool IsPrimary { get; set; }
        public bool IsInternal { get; set; }
    }
}

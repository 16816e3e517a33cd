/*
 * One photo of a listed vehicle: its path, plus the flags PhotosViewer uses to put the primary
 * photo first and drop internal photos.
 */
namespace ElsaRel.Objects.ZalmeRa
{
    public class TORRORAPhoto
    {
        public string PhotoPath { get; set; }
        public bool IsPrimary { get; set; }
        public bool IsInternal { get; set; }
    }
}

/*
 * Interchange number with its fitment note and the color used to draw its row.
 */
using Xamarin.Forms;

namespace ElsaRel.Objects
{
    public class InterchangePart
    {
        public string InterchangeNumber { get; set; }
        public string FitmentNote { get; set; }
        public Color BackgroundColor { get; set; }
    }
}

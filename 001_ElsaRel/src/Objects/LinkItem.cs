/*
 * A link target paired with the text shown for it.
 */
namespace ElsaRel.Objects
{
    public class LinkItem
    {
        public string Url { get; set; }
        public string Text { get; set; }
    }
}

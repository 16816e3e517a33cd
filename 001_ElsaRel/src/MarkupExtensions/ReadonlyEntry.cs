/*
 * Empty Entry subclass that adds no members, so it behaves as a plain Entry unless something
 * targets this type.
 */
using Xamarin.Forms;

namespace ElsaRel.MarkupExtensions
{
    public class ReadonlyEntry : Entry
    {
    }
}

/*
 * Empty ListView subclass that adds no members, so it behaves as a plain ListView unless something
 * targets this type.
 */
using Xamarin.Forms;

namespace ElsaRel.MarkupExtensions
{
    public class ListViewNonSelectable : ListView
    {
    }
}

/*
 * Pairs a menu entry's displayed label with its navigation kind.
 */
namespace LorviFen.Models
{
    public class HomeMenuItem
    {
        public MenuItemType Id { get; set; }

        public string Title { get; set; }
    }
}

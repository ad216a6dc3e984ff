/*
 * Menu destination kinds; their integer values become navigation ids.
 */
namespace LorviFen.Models
{
    public enum MenuItemType
    {
        AddBooks,
        Checkout,
        Return,
        About,
        Logout,
        HelpWebview,
        ManageWebview,
        StudentsWebview
    }
}

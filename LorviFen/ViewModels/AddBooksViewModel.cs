/*
 * View model that only sets the Add Books screen title.
 */
namespace LorviFen.ViewModels
{
    public class AddBooksViewModel : BaseViewModel
    {
        public AddBooksViewModel()
        {
            Title = "Add Books";
        }
    }
}

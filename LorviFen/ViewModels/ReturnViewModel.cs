/*
 * View model that only sets the Return screen title.
 */
namespace LorviFen.ViewModels
{
    public class ReturnViewModel : BaseViewModel
    {
        public ReturnViewModel()
        {
            Title = "Return";
        }
    }
}

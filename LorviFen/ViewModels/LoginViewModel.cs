/*
 * View model that only sets the Login screen title.
 */
namespace LorviFen.ViewModels
{
    public class LoginViewModel : BaseViewModel
    {
        public LoginViewModel()
        {
            Title = "Login";
        }
    }
}

/*
 * View model that only sets the generic Webview screen title.
 */
namespace LorviFen.ViewModels
{
    public class WebviewViewModel : BaseViewModel
    {
        public WebviewViewModel()
        {
            Title = "Webview";
        }
    }
}

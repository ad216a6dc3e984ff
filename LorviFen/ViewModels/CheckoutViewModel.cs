/*
 * View model that only sets the Checkout screen title.
 */
namespace LorviFen.ViewModels
{
    public class CheckoutViewModel : BaseViewModel
    {
        public CheckoutViewModel()
        {
            Title = "Checkout";
        }
    }
}

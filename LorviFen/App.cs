using LorviFen.Views;
using Xamarin.Forms;

namespace LorviFen
{
    public class App : Application
    {
        /// <summary>
        /// The classroom service that every page calls; the stand-in phone points it elsewhere.
        /// </summary>
        public static string ServiceAddress = "https://classroom.shelfapp.example/ClassroomService.asmx";

        public static ISoapService COManager;
        public static string ClassroomID;
        public static bool IsUserLoggedIn;

        public App()
        {
            COManager = new SoapService(ServiceAddress);
            MainPage = new NavigationPage(new Login());
        }
    }
}

/*
 * Switches the detail pane of a master-detail shell to the page for a menu item id. Each page is
 * built on first request and cached by that id. The constructor seeds the cache with the markup's
 * detail page under the AddBooks id, so that entry is reused rather than rebuilt. Logout replaces
 * the application's main page instead of changing the detail.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LorviFen.Models;


namespace LorviFen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : MasterDetailPage
    {
        /// <summary>
        /// Maps menu ids to their built pages, so each page and its navigation stack survive
        /// switching away and back.
        /// </summary>
        Dictionary<int, NavigationPage> MenuPages = new Dictionary<int, NavigationPage>();
        public MainPage()
        {
            InitializeComponent();
            MasterBehavior = MasterBehavior.SplitOnLandscape;
            // The cast throws if the markup's detail page is not a NavigationPage.
            MenuPages.Add((int)MenuItemType.AddBooks, (NavigationPage)Detail);

        }

        public async Task NavigateFromMenu(int id)
        {
            if (!MenuPages.ContainsKey(id))
            {
                switch (id)
                {
                    case (int)MenuItemType.AddBooks:
                        MenuPages.Add(id, new NavigationPage(new Views.AddBooks()));
                        break;
                    case (int)MenuItemType.Checkout:
                        MenuPages.Add(id, new NavigationPage(new Views.Checkout()));
                        break;
                    case (int)MenuItemType.Return:
                        MenuPages.Add(id, new NavigationPage(new Views.Return()));
                        break;
                    case (int)MenuItemType.About:
                        MenuPages.Add(id, new NavigationPage(new Views.About()));
                        break;
                    case (int)MenuItemType.HelpWebview:
                        MenuPages.Add(id, new NavigationPage(new Views.Webview("https://classroom.shelfapp.example/AndroidPages/help_v2.aspx", "Help")));
                        break;
                    case (int)MenuItemType.ManageWebview:
                        // App.ClassroomID is read only when this page is first built; the cached
                        // page keeps that address afterwards.
                        MenuPages.Add(id, new NavigationPage(new Views.Webview("https://classroom.shelfapp.example/iOSPages/default.aspx?ClassroomID=" + App.ClassroomID, "Manage Library")));
                        break;
                    case (int)MenuItemType.StudentsWebview:
                        MenuPages.Add(id, new NavigationPage(new Views.Webview("https://classroom.shelfapp.example/iOSPages/managestudents.aspx?ClassroomID=" + App.ClassroomID, "Manage Students")));
                        break;
                    // Logout adds no cache entry, so it runs again on every selection.
                    case (int)MenuItemType.Logout:
                        App.IsUserLoggedIn = false;
                        Application.Current.MainPage = new NavigationPage(new Login());
                        return;

                }
            }
            // An id matching no case adds nothing, so this lookup throws KeyNotFoundException.
            var newPage = MenuPages[id];
            // Reselecting the page already shown changes nothing and leaves the menu as it is.
            if (newPage != null && Detail != newPage)
            {
                Detail = newPage;
                // On Android only, the menu closes 100 ms after the detail swap.
                if (Device.RuntimePlatform == "Android")
                   await Task.Delay(100);

                IsPresented = false;              
              
            }
        }
    }
}

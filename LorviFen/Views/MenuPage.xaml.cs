/*
 * Builds the side menu's entries, binds them to the list view, and turns each selection into a
 * navigation call on the app's main page. List order here is only display order; the id sent is
 * the enum's integer value.
 */
using LorviFen.Models;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorviFen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPage : ContentPage
    {
        List<HomeMenuItem> menuItems;
        MainPage RootPage => Application.Current.MainPage as MainPage;
        public MenuPage()
        {
            InitializeComponent();

            menuItems = new List<HomeMenuItem>
{
new HomeMenuItem {Id = MenuItemType.AddBooks, Title="Add Books" },
new HomeMenuItem {Id = MenuItemType.Checkout, Title="Checkout" },
new HomeMenuItem {Id = MenuItemType.Return, Title="Return" },
new HomeMenuItem {Id = MenuItemType.ManageWebview, Title="Manage Library" },
new HomeMenuItem {Id = MenuItemType.StudentsWebview, Title="Manage Students" },
new HomeMenuItem {Id = MenuItemType.HelpWebview, Title="Help" },
new HomeMenuItem {Id = MenuItemType.About, Title="About Mirario" },
new HomeMenuItem {Id = MenuItemType.Logout, Title="Logout" }
};

            ListViewMenu.ItemsSource = menuItems;
            // Set before the handler is attached, so this initial selection triggers no
            // navigation.
            ListViewMenu.SelectedItem = menuItems[0];
            ListViewMenu.ItemSelected += async (sender, e) =>
             {
                 if (e.SelectedItem == null)
                     return;

                 // For example, Logout becomes 4, since MenuItemType counts from AddBooks at 0.
                 var id = (int)((HomeMenuItem)e.SelectedItem).Id;
                 await RootPage.NavigateFromMenu(id);
             };
        }
    }
}

/*
 * Login page code-behind that toggles password masking, opens bound URLs and awaits
 * App.COManager.Auth, treating a result containing "Error" as a failure message and any other
 * result as the classroom ID before swapping the main page.
 */
using System;
using System.Windows.Input;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Xamarin.Essentials;

using LorviFen.ViewModels;

namespace LorviFen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class Login : ContentPage
    {
        /// <summary>
        /// A new Command is built on every read; its string parameter is passed through as the URL
        /// to open.
        /// </summary>
        public ICommand TapCommand => new Command<string>(OpenBrowser);

        private void OpenBrowser(string url)
        {
            Device.OpenUri(new Uri(url));
        }

        public Login()
        {
            InitializeComponent();
            // Binding the page to itself lets the markup reach TapCommand.
            BindingContext = this;
        }

        public void ShowPass(object sender , EventArgs args)
        {
            // Toggle password to be visible or masked
            passwordEntry.IsPassword = !passwordEntry.IsPassword;

            // Change button text if needed
            if (showPasswordButton.Text == "Show Password")
            {
                showPasswordButton.Text = "Hide Password";
            }
            else
            {
                showPasswordButton.Text = "Show Password";
            }
        }

        private async void OnLoginButtonClicked(object sender, EventArgs e)
        {
            activitySpinner.IsRunning = true;
            
            string result = await App.COManager.Auth(usernameEntry.Text, passwordEntry.Text);
            
            activitySpinner.IsRunning = false;

            // Only the word "Error" separates failure from success here.
            if (result.Contains("Error"))
            {
                messageLabel.Text = result;
                passwordEntry.Text = string.Empty;
            }
            else
            {
                App.IsUserLoggedIn = true;
                // On success the auth string itself becomes the classroom ID.
                App.ClassroomID = result;
                Application.Current.MainPage = new MainPage();
            }
        }
    }
}

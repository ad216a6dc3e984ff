/*
 * Lets a user add a book to a classroom library by typing or scanning an ISBN, entering a title
 * and choosing a location. The constructor fills the location picker from a '~'-separated string
 * fetched for App.ClassroomID, and opens a welcome popup unless a stored preference says it was
 * closed. Scanning opens a scanner page limited to EAN-13 barcodes; a result returns to this page,
 * fills the ISBN and looks up the title. Adding sends the ISBN, title and location and shows the
 * returned text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using LorviFen;
using LorviFen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;
using ZXing.Mobile;
using Xamarin.Essentials;
using ZXing.Net.Mobile.Forms;

namespace LorviFen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddBooks : ContentPage
    {
        ZXingScannerPage scanPage;
        /// <summary>
        /// Each read builds a new Command that passes its string parameter to OpenBrowser.
        /// </summary>
        public ICommand TapCommand => new Command<string>(OpenBrowser);

        void OpenBrowser(string url)
        {
            Device.OpenUri(new Uri(url));
        }

        void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            OpenBrowser("https://classroom-app.example");
        }

        public AddBooks()
        {
            InitializeComponent();

            LoadLocations();

            // The default "false" opens the popup on first run; once ClosePopup stores "true",
            // only ShowPopup opens it.
            String popBool = Preferences.Get("WelcomePopClosed", "false");

            if (popBool == "false")
            {
                popup.IsOpen = true;
            }
        }

        void ClosePopup(object sender, EventArgs e)
        {
            popup.IsOpen = false;
            Preferences.Set("WelcomePopClosed", "true");
        }

        void ShowPopup(object sender, EventArgs e)
        {
            popup.IsOpen = true;
        }

        /// <summary>
        /// Async void, so the constructor doesn't wait and the picker fills later; "A~B" gives
        /// items A and B with A selected.
        /// </summary>
        async void LoadLocations()
        {
            var resp = await App.COManager.GetLocs(App.ClassroomID);

            var locs = resp.Split('~');

            foreach (var l in locs)
            {
                locPicker.Items.Add(l);
            }

            locPicker.SelectedIndex = 0;
        }

        async void OnAddButtonClicked(object sender, EventArgs e)
        {
            // Null and empty text are both rejected, but whitespace-only text passes.
            if (isbnEntry.Text != "" && titleEntry.Text != "" && isbnEntry.Text != null && titleEntry.Text != null)
            {
                string isbn = isbnEntry.Text;
                string title = titleEntry.Text;
                // SelectedIndex is -1 when nothing is chosen, so an empty location is sent.
                string loc = locPicker.SelectedIndex == -1 ? "" : locPicker.Items[locPicker.SelectedIndex];

                string result = await App.COManager.AddToLibrary(App.ClassroomID, isbn, title, loc);

                messageLabel.Text = result;
            }
            else
            {
                messageLabel.Text = "Please enter an ISBN and Title";
            }
        }

        async void OnScanButtonClicked(object sender, EventArgs e)
        {
            messageLabel.Text = "";
            titleEntry.Text = "";
            isbnEntry.Text = "";

            var opts = new MobileBarcodeScanningOptions
            {
                AutoRotate = false,
                UseFrontCameraIfAvailable = false,
                TryHarder = true,
                PossibleFormats = new List<BarcodeFormat> {
                    BarcodeFormat.EAN_13
                }
            };

            scanPage = new ZXingScannerPage(opts);

            scanPage.OnScanResult += (result) =>
            {
                // Scanning stops first so later frames raise no more results while the page
                // closes.
                scanPage.IsScanning = false;

                // Page and entry changes run on the main thread because the scan callback may
                // arrive on another thread.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    Navigation.PopAsync();
                    isbnEntry.Text = result.Text;
                    string title = await App.COManager.GetTitle(result.Text);
                    titleEntry.Text = title;
                });
            };

            await Navigation.PushAsync(scanPage);
        }
    }
}

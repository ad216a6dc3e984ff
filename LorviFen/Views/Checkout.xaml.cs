/*
 * Runs a checkout page: the user picks a student from a list loaded through App.COManager, finds a
 * book by title search or by scanning an EAN-13 barcode, and then sends the checkout request.
 * Manager replies are plain strings split on "@!@" into a display list and a parallel list of bvin
 * values. These are kept in fields so that a picker index maps to an id. The ScanActive flag keeps
 * OnAppearing from resetting the form when the page shows again after the scanner page closes.
 */
using System;
using System.Collections.Generic;
using ZXing;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorviFen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Checkout : ContentPage
    {
        ZXingScannerPage scanPage;
        string selectedStudentBvin = "";
        string selectedBookBvin = "";
        /// <summary>
        /// Parallel to studentPicker's items, so picker index i maps to bvinList[i].
        /// </summary>
        string[] bvinList;
        /// <summary>
        /// Parallel to bookPicker's items and replaced by each successful search.
        /// </summary>
        string[] titleBvinList;
        /// <summary>
        /// Set true just before the scanner page is pushed, so the next OnAppearing skips its reset
        /// once and then clears the flag.
        /// </summary>
        bool ScanActive;

        public Checkout()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Without this check, returning from the scanner would reload the student list and
            // clear the title and message along with the book selection.
            if (ScanActive == false)
            {
                LoadStudents();
                titleEntry.Text = "";
                selectedBookBvin = "";
                messageLabel.Text = "";
            }
            else
            {
                ScanActive = false;
            }
        }

        async void LoadStudents()
        {
            studentPicker.Items.Clear();
            var reply = await App.COManager.GetStudents(App.ClassroomID);
            // The reply holds names joined by "~", then "@!@", then bvins joined by "~"; for
            // example, "Ann~Bo@!@s1~s2" gives names [Ann, Bo] and bvinList [s1, s2].
            var parts = reply.Split(new[] { "@!@" }, StringSplitOptions.None);
            var studentList = parts[0].Split(new[] { "~" }, StringSplitOptions.None);
            bvinList = parts[1].Split(new[] { "~" }, StringSplitOptions.None);

            for (int i = 0; i < studentList.Length; i++)
            {
                studentPicker.Items.Add(studentList[i]);
            }
        }

        void OnStudentPickerIndexChange(object sender, EventArgs e)
        {
            // An index of -1 means nothing is chosen, so the id is emptied and checkout will ask
            // for a selection.
            if (studentPicker.SelectedIndex == -1)
            {
                selectedStudentBvin = "";
                return;
            }
            selectedStudentBvin = bvinList[studentPicker.SelectedIndex];
            messageLabel.Text = "";
        }

        void OnBookPickerIndexChange(object sender, EventArgs e)
        {
            if (bookPicker.SelectedIndex == -1)
            {
                selectedBookBvin = "";
                return;
            }
            selectedBookBvin = titleBvinList[bookPicker.SelectedIndex];
            // Copies the chosen title into the search entry and hides the results until the next
            // search.
            titleEntry.Text = bookPicker.Items[bookPicker.SelectedIndex];
            bookPicker.IsVisible = false;
        }

        async void OnSearchButtonClicked(object sender, EventArgs e)
        {
            if (titleEntry.Text != "" && titleEntry.Text != null)
            {
                bookPicker.Items.Clear();
                var reply = await App.COManager.GetTitles(App.ClassroomID, titleEntry.Text);
                // The no-results reply is matched literally, including the space after the
                // separator.
                if (reply == "No Titles Available@!@ ")
                {
                    bookPicker.Items.Clear();
                    messageLabel.Text = "No Titles Found";
                }
                else
                {
                    var parts = reply.Split(new[] { "@!@" }, StringSplitOptions.None);
                    var titleList = parts[0].Split(new[] { "~" }, StringSplitOptions.None);
                    titleBvinList = parts[1].Split(new[] { "~" }, StringSplitOptions.None);
                    for (int i = 0; i < titleList.Length; i++)
                    {
                        bookPicker.Items.Add(titleList[i]);
                    }
                    bookPicker.IsVisible = true;
                    // Shows the results and focuses the picker so the user can choose a title.
                    bookPicker.Focus();
                }
            }
            else
            {
                messageLabel.Text = "Please enter a search term.";
            }
        }

        async void OnCheckoutButtonClicked(object sender, EventArgs e)
        {
            // An empty string marks a missing selection, so both ids must be filled before the
            // request is sent.
            if (selectedBookBvin != "" && selectedStudentBvin != "")
            {
                var result = await App.COManager.Checkout(App.ClassroomID, selectedStudentBvin, selectedBookBvin);
                messageLabel.Text = result;
            }
            else
            {
                messageLabel.Text = "Please select a student and book.";
            }
        }

        async void OnScanButtonClicked(object sender, EventArgs e)
        {
            messageLabel.Text = "";
            titleEntry.Text = "";
            selectedBookBvin = "";
            // Tells OnAppearing to keep the form as it is when the scanner page is popped.
            ScanActive = true;
            var options = new MobileBarcodeScanningOptions();
            options.AutoRotate = false;
            options.UseFrontCameraIfAvailable = false;
            options.TryHarder = true;
            // Only EAN-13 codes are decoded, the symbology used for ISBN book barcodes.
            options.PossibleFormats = new List<BarcodeFormat>()
                {
                    BarcodeFormat.EAN_13,
                };
            scanPage = new ZXingScannerPage(options);
            scanPage.OnScanResult += (result) =>
            {
                // Stops scanning so further frames raise no more results while the page closes.
                scanPage.IsScanning = false;
                // The result event may arrive off the UI thread, so navigation and control updates
                // are run on the main thread.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    Navigation.PopAsync();
                    var reply = await App.COManager.GetTitleScan(App.ClassroomID, result.Text);
                    // The scan reply is "bvin~title" or "none~message"; for example, "b7~Holes"
                    // selects b7 and shows Holes in the entry.
                    var parts = reply.Split(new[] { "~" }, StringSplitOptions.None);
                    if (parts[0] != "none")
                    {
                        titleEntry.Text = parts[1];
                        selectedBookBvin = parts[0];
                    }
                    else
                        messageLabel.Text = parts[1];

                });
            };
            await Navigation.PushAsync(scanPage);
        }



    }
}

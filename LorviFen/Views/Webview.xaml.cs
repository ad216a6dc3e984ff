/*
 * Shows a URL in an embedded web view under a given title, with back and forward buttons that step
 * through its history.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorviFen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Webview : ContentPage
    {
        public Webview(string URL, string passedTitle)
        {
            InitializeComponent();
            webView.Source = URL;
            Title = passedTitle;
        }

        /// <summary>
        /// Back steps through page history first, and leaves this page only once no earlier entry
        /// remains.
        /// </summary>
        async void OnBackButtonClicked(object sender, EventArgs e)
        {
            if (webView.CanGoBack)
            {
                webView.GoBack();
            }
            else
            {
                await Navigation.PopAsync();
            }
        }
        void OnForwardButtonClicked(object sender, EventArgs e)
        {
            if (webView.CanGoForward)
                webView.GoForward();
        }
    }
}

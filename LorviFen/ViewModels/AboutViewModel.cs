/*
 * Supplies the About screen's title and a command that opens an external web page through the
 * platform's URI handler.
 */
using System;
using System.Windows.Input;

using Xamarin.Forms;

namespace LorviFen.ViewModels
{
    public class AboutViewModel : BaseViewModel
    {
        public AboutViewModel()
        {
            Title = "About Mirario";
            OpenWebCommand = new Command(() => Device.OpenUri(new Uri("https://www.library-vendor.example/content/AboutUs.aspx")));
        }

        public ICommand OpenWebCommand { get; }
    }
}

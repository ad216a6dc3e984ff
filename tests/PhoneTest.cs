using System;
using System.Linq;
using ClassroomService;
using Host;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Hosting;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

// The app's state is static (Application.Current, App.COManager), so one test runs at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LorviFen.Tests
{
    /// <summary>
    /// Each test gets a fresh classroom server on a loopback port and the app started on the
    /// stand-in phone against it.
    /// </summary>
    public abstract class PhoneTest : IDisposable
    {
        readonly WebApplication server = Server.Build(new[] { "--urls", "http://127.0.0.1:0" });
        protected readonly Phone phone;

        protected PhoneTest()
        {
            server.Start();
            Preferences.Set("WelcomePopClosed", "true");
            phone = new Phone(server.Urls.First() + "/ClassroomService.asmx");
        }

        protected void LogIn(string password = "apple123")
        {
            phone.Type("usernameEntry", "mrsgarcia");
            phone.Type("passwordEntry", password);
            phone.Tap("Login");
        }

        protected string Text(string name) => phone.Find<Entry>(name).Text;

        protected string Message => phone.Find<Label>("messageLabel").Text;

        protected string[] Items(string picker) => phone.Find<Picker>(picker).Items.ToArray();

        public void Dispose() => server.DisposeAsync().AsTask().Wait();
    }
}

// The stand-in phone: starts the app as the Android head does, acts as a finger on the screen and
// prints what the screen shows. The program and the tests make the same calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using LorviFen;
using LorviFen.Models;
using Telerik.XamarinForms.Primitives;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ZXing.Net.Mobile.Forms;

namespace Host
{
    public class Phone
    {
        readonly MainLoop loop = new MainLoop();
        readonly List<string> opened = new List<string>();
        int openedShown;
        Page shown;

        static Phone()
        {
            Device.Info = new PhoneInfo();
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
        }

        public Phone(string serviceAddress)
        {
            Device.PlatformServices = new PhonePlatform(loop, uri => opened.Add(uri.ToString()));
            // Alerts are only stored in Alert until Answer completes them, whereas the Android
            // platform, which listens for the same message, shows a native dialog.
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) => Alert = alert);
            App.ServiceAddress = serviceAddress;
            Run(() => new App());
        }

        /// <summary>The page on the screen.</summary>
        public Page Page => Shown(Application.Current.MainPage);

        /// <summary>The alert waiting for an answer, if any.</summary>
        public AlertArguments Alert { get; private set; }

        /// <summary>Each address the app opened outside itself.</summary>
        public IReadOnlyList<string> Opened => opened;

        public T Find<T>(string name) where T : Element =>
            Page.FindByName<T>(name) ?? throw new ArgumentException($"No {typeof(T).Name} named {name}");

        public void Type(string name, string text) => Run(() => Find<Entry>(name).Text = text);

        public void Pick(string name, int index) => Run(() => Find<Picker>(name).SelectedIndex = index);

        public void Scan(string code) => Run(() => ((ZXingScannerPage)Page).Scan(code));

        public void Menu(string title) => Run(() =>
        {
            var menu = ((FlyoutPage)Application.Current.MainPage).Flyout.FindByName<ListView>("ListViewMenu");
            menu.SelectedItem = menu.ItemsSource.Cast<HomeMenuItem>().First(item => item.Title == title);
        });

        public void Answer(bool yes) => Run(() =>
        {
            var alert = Alert ?? throw new InvalidOperationException("No alert is open");
            Alert = null;
            alert.SetResult(yes);
        });

        public void Tap(string text) => Run(() =>
        {
            // An open modal popup covers the page: the finger reaches only its content.
            var modal = OpenPopups().FirstOrDefault(popup => popup.IsModal);
            var reachable = Visible(modal?.Content ?? (Element)Page).ToList();
            var button = reachable.OfType<Button>().FirstOrDefault(b => b.Text == text);
            var item = modal == null ? Page.ToolbarItems.FirstOrDefault(i => i.Text == text) : null;
            var link = reachable.OfType<Label>().FirstOrDefault(l => l.FormattedText?.Spans.Any(s => s.Text == text) == true);
            if (button != null)
                ((IButtonController)button).SendClicked();
            else if (item != null)
                ((IMenuItemController)item).Activate();
            else if (link != null)
                foreach (var tap in link.FormattedText.Spans.First(s => s.Text == text).GestureRecognizers.OfType<TapGestureRecognizer>())
                    tap.SendTapped(link);
            else
                throw new ArgumentException("Nothing to tap named " + text);
        });

        public string Screen()
        {
            var screen = new StringBuilder("== " + Page.Title + "\n");
            foreach (var element in OpenPopups().SelectMany(p => Visible(p.Content)).Concat(Visible(Page)))
            {
                var text = element switch
                {
                    Label label => label.FormattedText?.ToString() ?? label.Text,
                    Entry entry => $"{NameOf(entry)}={entry.Text}",
                    Picker picker => $"{NameOf(picker)} [{string.Join("|", picker.Items)}] selected={picker.SelectedIndex}",
                    Button button => button.Text,
                    WebView web => (web.Source as UrlWebViewSource)?.Url,
                    _ => null
                };
                if (!string.IsNullOrEmpty(text))
                    screen.AppendLine(element.GetType().Name + " " + text);
            }
            foreach (var item in Page.ToolbarItems)
                screen.AppendLine("ToolbarItem " + item.Text);
            if (Alert != null)
                screen.AppendLine($"Alert {Alert.Title} {Alert.Message} [{Alert.Accept}] [{Alert.Cancel}]");
            foreach (var address in opened.Skip(openedShown))
                screen.AppendLine("Opened " + address);
            openedShown = opened.Count;
            return screen.ToString();
        }

        /// <summary>
        /// Does what a finger does on the main thread, then runs the loop until the page has
        /// settled, telling each page when it appears or disappears.
        /// </summary>
        void Run(Action action)
        {
            SynchronizationContext.SetSynchronizationContext(loop);
            action();
            loop.RunUntilSettled(() => Alert != null);
            while (Page != shown)
            {
                shown?.SendDisappearing();
                shown = Page;
                // No renderer attaches to the page here, so it is marked platform-enabled by hand.
                // On Android the renderer sets this when the page gets one.
                shown.IsPlatformEnabled = true;
                shown.SendAppearing();
                loop.RunUntilSettled(() => Alert != null);
            }
        }

        static Page Shown(Page page) => page switch
        {
            FlyoutPage flyout => Shown(flyout.Detail),
            NavigationPage navigation => Shown(navigation.CurrentPage),
            _ => page
        };

        static IEnumerable<Element> Visible(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                yield break;
            yield return element;
            foreach (var child in ((IElementController)element).LogicalChildren)
                foreach (var descendant in Visible(child))
                    yield return descendant;
        }

        IEnumerable<RadPopup> OpenPopups() =>
            Visible(Page).Select(RadPopup.GetPopup).Where(popup => popup?.IsOpen == true);

        string NameOf(Element element) =>
            Page.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).FirstOrDefault(f => f.GetValue(Page) == element)?.Name;
    }
}

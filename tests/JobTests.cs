/*
 * Runs the app in the Phone host against the classroom service, with one xUnit class per area of
 * the app. Each fact taps, types, picks, scans and answers alerts as a user would, then checks the
 * page shown, picker items, the message and the addresses opened. xUnit builds a new class
 * instance for each fact, so the CheckoutTests constructor logs in and opens Checkout before each
 * of its facts. Many facts chain steps, so a later assertion relies on server state that an
 * earlier step in the same fact changed, such as a copy taken off the shelf.
 */
using System.Linq;
using LorviFen.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using ZXing.Net.Mobile.Forms;

namespace LorviFen.Tests
{
    public class StartAndLoginTests : PhoneTest
    {
        [Fact]
        public void Start_ShowsLoginPage()
        {
            Assert.IsType<Login>(phone.Page);
            // Follows Phone.Screen's format: a title line, then one line per visible element named
            // by its type, with entries shown as field=text.
            Assert.Contains("== Login\nEntry usernameEntry=\nEntry passwordEntry=\nButton Login\n", phone.Screen());
        }

        [Fact]
        public void GoodLogin_ReplacesLoginWithMenuOnAddBooks()
        {
            LogIn();
            Assert.IsType<MainPage>(Application.Current.MainPage);
            Assert.IsType<AddBooks>(phone.Page);
            // The classroom ID is the string that Auth replies with for this account's correct
            // password.
            Assert.Equal("CR-1001", App.ClassroomID);
            Assert.True(App.IsUserLoggedIn);
        }

        [Fact]
        public void WrongPassword_ShowsServerErrorAndClearsPassword()
        {
            // A wrong password makes Auth reply with text starting "Error:". The page shows it,
            // keeps the username and empties only the password.
            LogIn("wrong");
            Assert.IsType<Login>(phone.Page);
            Assert.Contains("Error", Message);
            Assert.Equal("", Text("passwordEntry"));
            Assert.Equal("mrsgarcia", Text("usernameEntry"));
        }

        [Fact]
        public void SignUpLink_OpensSignUpAddress()
        {
            // "here" is a span of a formatted label. Tap fires the span's tap recognizers, and the
            // phone records the address instead of launching it.
            phone.Tap("here");
            Assert.Equal(new[] { "https://signup.example/" }, phone.Opened);
        }
    }

    public class AddBooksTests : PhoneTest
    {
        [Fact]
        public void WelcomePopup_ShowsUntilClosed_AndStaysClosedOnNextLogin()
        {
            // Preferences persist across facts, so the flag is reset first to make the popup
            // appear on this login.
            Preferences.Set("WelcomePopClosed", "false");
            LogIn();
            Assert.Contains("Button Close", phone.Screen());
            // The link inside the open popup reaches phone.Opened just as the login page's link
            // does.
            phone.Tap("classroom-app.example");
            Assert.Equal(new[] { "https://classroom-app.example/" }, phone.Opened);
            phone.Tap("Close");
            Assert.DoesNotContain("Button Close", phone.Screen());
            // Logging out and back in keeps the popup closed, so the closed state outlives the
            // session. Only the Welcome control brings it back.
            phone.Menu("Logout");
            LogIn();
            Assert.DoesNotContain("Button Close", phone.Screen());
            phone.Tap("Welcome");
            Assert.Contains("Button Close", phone.Screen());
        }

        [Fact]
        public void Scan_FillsIsbnAndTitle_AndTheAddedCopyIsFoundByCheckoutSearch()
        {
            LogIn();
            // The picker holds the classroom's locations in the order GetLocs joins them.
            Assert.Equal(new[] { "Shelf A", "Shelf B", "Reading Corner" }, Items("locPicker"));
            phone.Tap("Scan");
            Assert.IsType<ZXingScannerPage>(phone.Page);
            // The scanner page closes and returns to AddBooks, with the title looked up from the
            // catalogue by ISBN.
            phone.Scan("9780316015844");
            Assert.IsType<AddBooks>(phone.Page);
            Assert.Equal("9780316015844", Text("isbnEntry"));
            Assert.Equal("Twilight", Text("titleEntry"));
            // Index 1 is the second location, so AddToLibrary's reply, built as title + " was
            // added to " + location, names that shelf.
            phone.Pick("locPicker", 1);
            phone.Tap("Add To Library");
            Assert.Equal("Twilight was added to Shelf B.", Message);

            phone.Menu("Checkout");
            // GetTitles matches with a case-insensitive Contains over copies on the shelf, so
            // "twi" finds the copy added above.
            phone.Type("titleEntry", "twi");
            phone.Tap("Search");
            Assert.Equal(new[] { "Twilight" }, Items("bookPicker"));
        }

        [Fact]
        public void AddWithoutTitle_AsksForIsbnAndTitle()
        {
            LogIn();
            // With an ISBN but no title, the page refuses to add and asks for both.
            phone.Type("isbnEntry", "9780316015844");
            phone.Tap("Add To Library");
            Assert.Equal("Please enter an ISBN and Title", Message);
        }
    }

    public class CheckoutTests : PhoneTest
    {
        public CheckoutTests()
        {
            // Runs before every fact in this class, so each one starts logged in on the Checkout
            // page.
            LogIn();
            phone.Menu("Checkout");
        }

        [Fact]
        public void SearchPickAndCheckout_TakesTheCopyOffTheShelf()
        {
            Assert.Equal(new[] { "Ava Brown", "Ben Cole", "Cara Diaz" }, Items("studentPicker"));
            phone.Type("titleEntry", "char");
            phone.Tap("Search");
            // Picking a search result also fills titleEntry with that title.
            phone.Pick("bookPicker", 0);
            Assert.Equal("Charlotte's Web", Text("titleEntry"));
            phone.Pick("studentPicker", 2);
            phone.Tap("Checkout");
            Assert.Equal("Charlotte's Web is checked out to Cara Diaz.", Message);

            // The same search term now finds nothing, because GetTitles skips copies that have a
            // StudentId.
            phone.Tap("Search");
            Assert.Equal("No Titles Found", Message);
        }

        [Fact]
        public void MissingSelectionOrSearchTerm_ShowsWhatIsMissing()
        {
            // With nothing chosen, Checkout asks for both choices. With titleEntry empty, Search
            // asks for a term.
            phone.Tap("Checkout");
            Assert.Equal("Please select a student and book.", Message);
            phone.Tap("Search");
            Assert.Equal("Please enter a search term.", Message);

            phone.Type("titleEntry", "char");
            phone.Tap("Search");
            phone.Pick("bookPicker", 0);
            // After a round trip through Return, the book picked earlier is no longer selected, so
            // a student alone is still not enough.
            phone.Menu("Return");
            phone.Menu("Checkout");
            phone.Pick("studentPicker", 0);
            phone.Tap("Checkout");
            Assert.Equal("Please select a student and book.", Message);
        }

        [Fact]
        public void Scan_PicksTheCopyOnTheShelf_OrShowsTheServerMessage()
        {
            phone.Tap("Scan");
            // GetTitleScan answers "id~title" for the first shelf copy with this ISBN, and the
            // page shows the title.
            phone.Scan("9780142410318");
            Assert.Equal("Matilda", Text("titleEntry"));
            phone.Pick("studentPicker", 0);
            phone.Tap("Checkout");
            Assert.Equal("Matilda is checked out to Ava Brown.", Message);

            phone.Type("titleEntry", "char");
            phone.Tap("Search");
            phone.Pick("bookPicker", 0);
            phone.Tap("Scan");
            // That copy is now checked out, so the reply starts with "none~". The text after the
            // tilde is shown as the message.
            phone.Scan("9780142410318");
            Assert.Equal("No copy of 9780142410318 is on the shelf.", Message);
            // The failed scan leaves no book selected, even though one was picked from the search
            // just before.
            phone.Tap("Checkout");
            Assert.Equal("Please select a student and book.", Message);
        }
    }

    public class ReturnTests : PhoneTest
    {
        [Fact]
        public void Return_ListsTheStudentsBooks_AndOnlyYesReturnsOne()
        {
            LogIn();
            phone.Menu("Return");
            // Picking a student lists only the titles that student holds.
            phone.Pick("studentPicker", 1);
            Assert.Equal(new[] { "The Hobbit" }, Items("bookPicker"));
            // Picking a book raises a confirmation alert rather than returning the book at once.
            phone.Pick("bookPicker", 0);
            Assert.Equal("Please Confirm?", phone.Alert.Title);
            // Answering no leaves the book checked out and the message empty.
            phone.Answer(false);
            Assert.Equal("", Message);

            // A student holding nothing gets the server's "No Titles Found" reply.
            phone.Pick("studentPicker", 0);
            Assert.Equal("No Titles Found", Message);
            phone.Pick("studentPicker", 1);
            phone.Pick("bookPicker", 0);
            // Answering yes checks the book in. The reply is built as title + " was returned to "
            // + the copy's location.
            phone.Answer(true);
            Assert.Equal("The Hobbit was returned to Shelf B.", Message);
        }
    }

    public class MenuTests : PhoneTest
    {
        [Fact]
        public void EachEntry_OpensThePageOfItsTitle_BuiltOnce()
        {
            LogIn();
            var addBooks = phone.Page;
            // Each entry's menu title also becomes its page's Title.
            foreach (var title in new[] { "Checkout", "Return", "Manage Library", "Manage Students", "Help", "About Mirario" })
            {
                phone.Menu(title);
                Assert.Equal(title, phone.Page.Title);
            }
            phone.Menu("Add Books");
            // Returning to Add Books shows the very instance seen at login, so pages are built
            // once and then reused.
            Assert.Same(addBooks, phone.Page);
        }

        [Fact]
        public void WebPages_CarryTheClassroom_AndKeepThePageWithoutHistory()
        {
            LogIn();
            phone.Menu("Manage Library");
            // Both web pages carry the logged-in classroom's ID as a ClassroomID query value.
            Assert.Contains("WebView https://classroom.shelfapp.example/iOSPages/default.aspx?ClassroomID=CR-1001\n", phone.Screen());
            phone.Menu("Manage Students");
            Assert.Contains("WebView https://classroom.shelfapp.example/iOSPages/managestudents.aspx?ClassroomID=CR-1001\n", phone.Screen());
            // The web view keeps no earlier page, so Back and Forward leave Manage Students shown.
            phone.Tap("Back");
            phone.Tap("Forward");
            Assert.Equal("Manage Students", phone.Page.Title);
        }

        [Fact]
        public void About_ButtonOpensTheAboutAddress()
        {
            LogIn();
            phone.Menu("About Mirario");
            phone.Tap("Learn more");
            // The About page's button opens its address outside the app, and that address is all
            // phone.Opened records here.
            Assert.Equal(new[] { "https://www.library-vendor.example/content/AboutUs.aspx" }, phone.Opened);
        }

        [Fact]
        public void Logout_ShowsLoginAgainInANavigationPage()
        {
            LogIn();
            phone.Menu("Logout");
            // Logout replaces the flyout with a NavigationPage that holds a new login page and
            // clears the logged-in flag.
            Assert.IsType<NavigationPage>(Application.Current.MainPage);
            Assert.IsType<Login>(phone.Page);
            Assert.False(App.IsUserLoggedIn);
        }
    }
}

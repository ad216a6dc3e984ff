/*
 * Drives a book-return page. Each time it appears it clears the selection and fills a student
 * picker from a delimited server reply. Picking a student fetches that student's titles into a
 * book picker. Picking a book asks for confirmation, then checks it in and shows the reply. Two id
 * arrays kept parallel to the pickers turn a selected index into an id, so a student must be
 * chosen before a book.
 */
using LorviFen.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorviFen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Return : ContentPage
    {
        /// <summary>
        /// Index i holds the id of the student shown at index i of studentPicker.
        /// </summary>
        string[] bvinList;
        /// <summary>
        /// Parallel to bookPicker's items and refilled for each selected student.
        /// </summary>
        string[] titleBvinList;
        string selectedStudentBvin = "";
        string selectedBookBvin = "";
        public Return()
        {
            InitializeComponent();
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Resets the selection so an earlier return does not carry over into this visit.
            selectedStudentBvin = "";
            selectedBookBvin = "";
            bvinList = new string[] { };
            titleBvinList = new string[] { };
            LoadStudents();
            messageLabel.Text = "";
            studentPicker.SelectedIndex = -1;
        }
        async void LoadStudents()
        {
            // The reply has two "@!@" sections, names first and then ids, each split on "~". For
            // example, "Ann~Bo@!@7~9" lists Ann and Bo with ids 7 and 9.
            string[] parts = (await App.COManager.GetStudents(App.ClassroomID)).Split(new string[] { "@!@" }, System.StringSplitOptions.None);

            string[] studentList = parts[0].Split(new string[] { "~" }, System.StringSplitOptions.None);
            bvinList = parts[1].Split(new string[] { "~" }, System.StringSplitOptions.None);
            studentPicker.Items.Clear();
            for (int i = 0; i < studentList.Length; i++)
            {
                studentPicker.Items.Add(studentList[i]);
            }
        }
        async void OnBookPickerIndexChange(object sender, System.EventArgs e)
        {
            if (bookPicker.SelectedIndex == -1)
            {
                selectedBookBvin = "";
            }
            else
            {
                selectedBookBvin = titleBvinList[bookPicker.SelectedIndex];
                // The picker is hidden before the confirmation dialog and only shown again when a
                // student is picked.
                bookPicker.IsVisible = false;
                if (await DisplayAlert("Please Confirm?", "Do you wish to return:" + bookPicker.Items[bookPicker.SelectedIndex], "Yes", "No"))
                {
                    string result = await App.COManager.Checkin(App.ClassroomID, selectedStudentBvin, selectedBookBvin);
                    messageLabel.Text = result;
                }
            }
        }
        async void OnStudentPickerIndexChange(object sender, System.EventArgs e)
        {
            if (studentPicker.SelectedIndex == -1)
            {
                selectedStudentBvin = "";
            }
            else
            {
                selectedStudentBvin = bvinList[studentPicker.SelectedIndex];
                messageLabel.Text = "";
                bookPicker.Items.Clear();
                string reply = await App.COManager.GetTitlesByStudent(App.ClassroomID, selectedStudentBvin);

                // This exact reply means the student has nothing to return, so the book picker is
                // left empty.
                if (reply == "No Titles Found@!@No Titles Found")
                {
                    bookPicker.Items.Clear();
                    messageLabel.Text = "No Titles Found";
                }
                else
                {
                    string[] parts = reply.Split(new string[] { "@!@" }, System.StringSplitOptions.None);

                    // Unlike the student reply, ids come first here and titles second.
                    string[] titleList = parts[1].Split(new string[] { "~" }, System.StringSplitOptions.None);
                    titleBvinList = parts[0].Split(new string[] { "~" }, System.StringSplitOptions.None);

                    for (int i = 0; i < titleList.Length; i++)
                    {
                        bookPicker.Items.Add(titleList[i]);
                    }
                    bookPicker.IsVisible = true;
                    bookPicker.Focus();
                }
            }
        }
    }
}

/*
 * Declares the asynchronous operations the app needs for sign-in, ISBN title lookup, adding books,
 * listing locations and students, searching titles, and checking books out and in; every one
 * returns its result as a string.
 */
using LorviFen.Views;
using System;
using System.Threading.Tasks;
using System.Net.Http;

namespace LorviFen
{
    public interface ISoapService
    {
        Task<string> GetTitle(string ISBN);
        Task<string> Auth(string Username, string Password);
        Task<string> AddToLibrary(string ClassroomID, string ISBN, string Title, string Loc);
        Task<string> GetLocs(string ClassroomID);
        Task<string> GetStudents(string ClassroomID);
        Task<string> Checkout(string ClassroomID, string StudentBvin, string BookBvin);
        Task<string> Checkin(string ClassroomID, string StudentBvin, string BookBvin);
        Task<string> GetTitleScan(string classroomID, String ISBN);
        Task<string> GetTitles(string classroomID, string Search);
        Task<string> GetTitlesByStudent(string classroomID, string StudentBvin);
    }
}

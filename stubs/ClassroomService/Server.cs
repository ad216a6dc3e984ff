// Stand-in for the classroom SOAP server: one SOAP 1.1 endpoint, in-memory data seeded from
// seed.json beside it, every reply a plain string that the app's pages parse.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using SoapCore;

namespace ClassroomService
{
    public static class Server
    {
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.Services.AddSoapCore();
            var seed = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json"));
            builder.Services.AddSingleton<IClassroomService>(new Classroom(JsonSerializer.Deserialize<Library>(seed, JsonSerializerOptions.Web)));
            var app = builder.Build();
            ((IApplicationBuilder)app).UseSoapEndpoint<IClassroomService>("/ClassroomService.asmx", new SoapEncoderOptions(), SoapSerializer.XmlSerializer);
            return app;
        }
    }

    [ServiceContract(Namespace = "http://classroom.shelfapp.example/")]
    public interface IClassroomService
    {
        [OperationContract] string Auth(string Username, string Password);
        [OperationContract] string GetTitle(string ISBN);
        [OperationContract] string GetLocs(string ClassroomID);
        [OperationContract] string GetStudents(string ClassroomID);
        [OperationContract] string GetTitles(string classroomID, string Search);
        [OperationContract] string GetTitlesByStudent(string classroomID, string StudentBvin);
        [OperationContract] string GetTitleScan(string classroomID, string ISBN);
        [OperationContract] string AddToLibrary(string ClassroomID, string ISBN, string Title, string Loc);
        [OperationContract] string Checkout(string ClassroomID, string StudentBvin, string BookBvin);
        [OperationContract] string Checkin(string ClassroomID, string StudentBvin, string BookBvin);
    }

    public class Library
    {
        public Dictionary<string, string> Catalogue { get; set; }
        public List<Teacher> Teachers { get; set; }
    }

    public class Teacher
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string ClassroomId { get; set; }
        public List<string> Locations { get; set; } = new();
        public List<Student> Students { get; set; } = new();
        public List<Book> Books { get; set; } = new();
    }

    public record Student(string Id, string Name);

    public class Book
    {
        public string Id { get; set; }
        public string Isbn { get; set; }
        public string Title { get; set; }
        public string Location { get; set; }
        /// <summary>Who has the copy; null while it is on the shelf.</summary>
        public string StudentId { get; set; }
    }

    public class Classroom : IClassroomService
    {
        readonly Library library;

        public Classroom(Library library)
        {
            this.library = library;
        }

        /// <summary>Every call works under one lock, scoped to the classroom it names; an unknown one is empty.</summary>
        T In<T>(string classroomId, Func<Teacher, T> work)
        {
            lock (library)
                return work(library.Teachers.FirstOrDefault(t => t.ClassroomId == classroomId) ?? new Teacher());
        }

        static string Join(IEnumerable<string> items) => string.Join("~", items);

        public string Auth(string Username, string Password)
        {
            lock (library)
                return library.Teachers.FirstOrDefault(t => t.Username == Username && t.Password == Password)?.ClassroomId
                    ?? "Error: the username or password is wrong.";
        }

        public string GetTitle(string ISBN)
        {
            lock (library)
                return library.Catalogue.GetValueOrDefault(ISBN ?? "", "");
        }

        public string GetLocs(string ClassroomID) => In(ClassroomID, room => Join(room.Locations));

        public string GetStudents(string ClassroomID) =>
            In(ClassroomID, room => Join(room.Students.Select(s => s.Name)) + "@!@" + Join(room.Students.Select(s => s.Id)));

        public string GetTitles(string classroomID, string Search) => In(classroomID, room =>
        {
            var found = room.Books.Where(b => b.StudentId == null && b.Title.Contains(Search ?? "", StringComparison.OrdinalIgnoreCase)).ToList();
            return found.Count == 0 ? "No Titles Available@!@ " : Join(found.Select(b => b.Title)) + "@!@" + Join(found.Select(b => b.Id));
        });

        public string GetTitlesByStudent(string classroomID, string StudentBvin) => In(classroomID, room =>
        {
            var held = room.Books.Where(b => b.StudentId != null && b.StudentId == StudentBvin).ToList();
            return held.Count == 0 ? "No Titles Found@!@No Titles Found" : Join(held.Select(b => b.Id)) + "@!@" + Join(held.Select(b => b.Title));
        });

        public string GetTitleScan(string classroomID, string ISBN) => In(classroomID, room =>
        {
            var copy = room.Books.FirstOrDefault(b => b.StudentId == null && b.Isbn == ISBN);
            return copy != null ? copy.Id + "~" + copy.Title : "none~No copy of " + ISBN + " is on the shelf.";
        });

        public string AddToLibrary(string ClassroomID, string ISBN, string Title, string Loc) => In(ClassroomID, room =>
        {
            if (room.ClassroomId == null)
                return "Error: unknown classroom.";
            room.Books.Add(new Book { Id = "b" + (library.Teachers.Sum(t => t.Books.Count) + 1), Isbn = ISBN, Title = Title, Location = Loc });
            return Title + " was added to " + Loc + ".";
        });

        public string Checkout(string ClassroomID, string StudentBvin, string BookBvin) => In(ClassroomID, room =>
        {
            var student = room.Students.FirstOrDefault(s => s.Id == StudentBvin);
            var copy = room.Books.FirstOrDefault(b => b.Id == BookBvin);
            if (student == null)
                return "Error: unknown student.";
            if (copy == null || copy.StudentId != null)
                return "That book is not on the shelf.";
            copy.StudentId = student.Id;
            return copy.Title + " is checked out to " + student.Name + ".";
        });

        public string Checkin(string ClassroomID, string StudentBvin, string BookBvin) => In(ClassroomID, room =>
        {
            var copy = room.Books.FirstOrDefault(b => b.Id == BookBvin && b.StudentId != null && b.StudentId == StudentBvin);
            if (copy == null)
                return "That book is not checked out to this student.";
            copy.StudentId = null;
            return copy.Title + " was returned to " + copy.Location + ".";
        });
    }
}

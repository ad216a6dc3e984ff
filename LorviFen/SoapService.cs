/*
 * Each public method is a one-line wrapper that pairs its arguments with their wire names and
 * passes them to Call. Call wraps them in an envelope, posts it to the address fixed at
 * construction, and reads the named result out of the reply. Every instance sends through one
 * static HttpClient, and no state changes after construction, so calls may overlap.
 */
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace LorviFen
{
    /// <summary>
    /// SOAP 1.1 client of the classroom service: each call posts its parameters under the names
    /// ISoapService gives them and returns the text of the reply's result element.
    /// </summary>
    public class SoapService : ISoapService
    {
        const string Namespace = "http://classroom.shelfapp.example/";
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        /// <summary>
        /// Shared by every instance: the address goes on each request rather than on the client, so
        /// services with different addresses can use the same client.
        /// </summary>
        static readonly HttpClient client = new HttpClient();
        readonly string address;

        public SoapService(string address)
        {
            this.address = address;
        }

        public Task<string> GetTitle(string ISBN) => Call("GetTitle", ("ISBN", ISBN));
        public Task<string> Auth(string Username, string Password) => Call("Auth", ("Username", Username), ("Password", Password));
        public Task<string> AddToLibrary(string ClassroomID, string ISBN, string Title, string Loc) => Call("AddToLibrary", ("ClassroomID", ClassroomID), ("ISBN", ISBN), ("Title", Title), ("Loc", Loc));
        public Task<string> GetLocs(string ClassroomID) => Call("GetLocs", ("ClassroomID", ClassroomID));
        public Task<string> GetStudents(string ClassroomID) => Call("GetStudents", ("ClassroomID", ClassroomID));
        public Task<string> Checkout(string ClassroomID, string StudentBvin, string BookBvin) => Call("Checkout", ("ClassroomID", ClassroomID), ("StudentBvin", StudentBvin), ("BookBvin", BookBvin));
        public Task<string> Checkin(string ClassroomID, string StudentBvin, string BookBvin) => Call("Checkin", ("ClassroomID", ClassroomID), ("StudentBvin", StudentBvin), ("BookBvin", BookBvin));
        /// <summary>
        /// XML names are case-sensitive, so classroomID must keep this casing in the four
        /// operations that use it, unlike ClassroomID in the others.
        /// </summary>
        public Task<string> GetTitleScan(string classroomID, string ISBN) => Call("GetTitleScan", ("classroomID", classroomID), ("ISBN", ISBN));
        public Task<string> GetTitles(string classroomID, string Search) => Call("GetTitles", ("classroomID", classroomID), ("Search", Search));
        public Task<string> GetTitlesByStudent(string classroomID, string StudentBvin) => Call("GetTitlesByStudent", ("classroomID", classroomID), ("StudentBvin", StudentBvin));

        async Task<string> Call(string method, params (string Name, string Value)[] parameters)
        {
            XNamespace ns = Namespace;
            var envelope = new XElement(Soap + "Envelope",
                new XElement(Soap + "Body",
                    new XElement(ns + method, parameters.Select(p => new XElement(ns + p.Name, p.Value)))));
            var request = new HttpRequestMessage(HttpMethod.Post, address)
            {
                Content = new StringContent(envelope.ToString(), Encoding.UTF8, "text/xml")
            };
            request.Headers.Add("SOAPAction", "\"" + Namespace + method + "\"");
            // The status code is not checked, so whatever body comes back goes to the parser. A
            // body that is not XML makes XDocument.Parse throw.
            var response = await client.SendAsync(request);
            var reply = XDocument.Parse(await response.Content.ReadAsStringAsync());
            // Matching is by local name only, in document order. For GetLocs the first element
            // named GetLocsResult in any namespace wins, and a reply without one yields "".
            return reply.Descendants().FirstOrDefault(e => e.Name.LocalName == method + "Result")?.Value ?? "";
        }
    }
}

// The stand-in phone's program: `dotnet run --project stubs/Host -- ADDRESS` points the app at
// the classroom service at ADDRESS, starts it and reads one command a line, printing the screen
// after each.
using System;
using Host;

var phone = new Phone(args[0]);
Console.Write(phone.Screen());
string line;
while ((line = Console.ReadLine()) != null && line != "quit")
{
    var words = line.Split(' ', 2);
    var rest = words.Length > 1 ? words[1] : "";
    var pair = rest.Split(' ', 2);
    try
    {
        switch (words[0])
        {
            case "type": phone.Type(pair[0], pair.Length > 1 ? pair[1] : ""); break;
            case "tap": phone.Tap(rest); break;
            case "pick": phone.Pick(pair[0], int.Parse(pair[1])); break;
            case "menu": phone.Menu(rest); break;
            case "scan": phone.Scan(rest); break;
            case "yes": case "no": phone.Answer(words[0] == "yes"); break;
            default: Console.WriteLine("Commands: type NAME TEXT, tap TEXT, pick NAME INDEX, menu TITLE, scan CODE, yes, no, quit"); continue;
        }
        Console.Write(phone.Screen());
    }
    catch (Exception e)
    {
        Console.WriteLine("error: " + e.Message);
    }
}

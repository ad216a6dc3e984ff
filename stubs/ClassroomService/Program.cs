// Stand-in for the classroom SOAP server: `dotnet run --project stubs/ClassroomService -- --urls
// http://127.0.0.1:5080` serves it at /ClassroomService.asmx.
ClassroomService.Server.Build(args).Run();

// Working replacement for the game's time server (a server that can't be had here). It answers
// GET /link/get_date.php with the current local time as "yyyy-MM-dd HH:mm:ss", whatever the host
// name, so the game reaches it through http_proxy: a proxy-style request ("GET http://host/path")
// is answered the same way. Start: dotnet run --project stubs/TimeServer --urls http://127.0.0.1:5080
var app = WebApplication.CreateBuilder(args).Build();
app.MapGet("/link/get_date.php", () => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
app.Run();

// Stand-in for the game's servers: the ranking page and the image host, in memory, seeded from seed.json beside it
// or from the file given as the first argument. It listens on the setting GAME_SERVER (default http://127.0.0.1:5080).
using System;
using System.IO;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

WebApplication server = GameServer.Create(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "seed.json"));
server.Run(Environment.GetEnvironmentVariable("GAME_SERVER") ?? "http://127.0.0.1:5080");

public static class GameServer
{
    public static WebApplication Create(string _seedFile)
    {
        WebApplication app = WebApplication.CreateBuilder().Build();
        JsonNode seed = JsonNode.Parse(File.ReadAllText(_seedFile));

        app.MapGet("/Pronostico/Php/UserPronostico.php", () => Results.Text(new JsonObject { ["ranking"] = seed["ranking"].DeepClone() }.ToJsonString(), "application/json"));
        app.MapGet("/arquivos/{**path}", () => Results.File(Path.Combine(AppContext.BaseDirectory, "placeholder.jpg"), "image/jpeg"));
        return app;
    }
}

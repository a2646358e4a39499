// Stand-in for the game's servers: the ranking page, the image host and the chat API, in memory, seeded from seed.json beside it
// or from the file given as the first argument. It listens on the setting GAME_SERVER (default http://127.0.0.1:5080).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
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
        // Every path gives the same placeholder.jpg here, while a real file host serves the file
        // that the path names.
        app.MapGet("/arquivos/{**path}", () => Results.File(Path.Combine(AppContext.BaseDirectory, "placeholder.jpg"), "image/jpeg"));

        List<Member> members = seed["members"]?.Deserialize<List<Member>>() ?? new List<Member>();
        List<Room> chats = seed["chats"]?.Deserialize<List<Room>>() ?? new List<Room>();
        List<Link> links = seed["chatsMembers"]?.Deserialize<List<Link>>() ?? new List<Link>();
        List<Message> messages = new List<Message>();
        object Row(Link l) => new { l.ChatId, l.MemberId, Chats = chats.Find(c => c.ChatId == l.ChatId), Members = members.Find(m => m.MemberId == l.MemberId) };

        app.MapGet("/api/ChatsMembers", (int? ChatId, int? MemberId) =>
            links.Where(l => (ChatId == null || l.ChatId == ChatId) && (MemberId == null || l.MemberId == MemberId)).Select(Row).ToList());
        app.MapDelete("/api/ChatsMembers", (int ChatId, int MemberId) =>
            links.RemoveAll(l => l.ChatId == ChatId && l.MemberId == MemberId) > 0 ? Results.Ok() : Results.NotFound());
        app.MapGet("/api/Members/{id}", (int id) => members.Find(m => m.MemberId == id) is Member m ? Results.Json(m) : Results.NotFound());
        app.MapPost("/api/Messages", (int SenderMemberId, int ChatId, string text) =>
        {
            lock (messages) messages.Add(new Message { ChatId = ChatId, Sender = SenderMemberId, Text = text });
            return Results.Json("Sucessfully");
        });
        // Each message goes once to every member of its chat but its sender.
        app.MapPut("/api/Messages", (int ChatId, int Receiver) =>
        {
            lock (messages)
            {
                List<Message> news = messages.FindAll(m => m.ChatId == ChatId && m.Sender != Receiver
                    && links.Exists(l => l.ChatId == ChatId && l.MemberId == Receiver) && m.DeliveredTo.Add(Receiver));
                return news.Count == 0 ? Results.NoContent() : Results.Json(news.Select(m => new { Receivers = new { ChatId, MemberId = Receiver }, m.Sender, m.Text, IsFile = false }));
            }
        });
        return app;
    }
}

record Member(int MemberId, string DisplayName);
record Room(int ChatId, string DisplayName);
record Link(int ChatId, int MemberId);

class Message
{
    public int ChatId, Sender;
    public string Text;
    public HashSet<int> DeliveredTo = new HashSet<int>();
}

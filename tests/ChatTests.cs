using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using Xunit;

public class ChatTests : EngineTest
{
    readonly string api;

    public ChatTests()
    {
        Serve(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")));
        api = Environment.GetEnvironmentVariable("GAME_SERVER") + "/api/";
    }

    Scenes.Chat Open(int _chat = 1001)
    {
        // Member 5 is the room's own user throughout: the tests see its messages drawn as Ana and
        // check that its membership goes when leaving.
        Scenes.Chat c = Scenes.BuildChat(5, _chat, api);
        // Handing the root to scene lets EngineTest.Dispose destroy it after the test.
        scene = c.root;
        // 0.2 seconds of simulated time lets Start run and the room's first requests be answered
        // before any assertion.
        Scenes.Run(0.2f);
        return c;
    }

    string Call(string _method, string _path)
    {
        return new HttpClient().Send(new HttpRequestMessage(new HttpMethod(_method), api + _path)).Content.ReadAsStringAsync().Result;
    }

    Scenes.Chat Receive(Scenes.Chat _c, int _sender, string _text)
    {
        // The text goes into the query as given, and the chat is always 1001 whatever room _c
        // shows.
        Call("POST", "Messages?SenderMemberId=" + _sender + "&ChatId=1001&text=" + _text);
        Scenes.Run(2.2f);
        return _c;
    }

    static string[] Cards(Scenes.Chat _c)
    {
        // Through GetComponentsInChildren only cards on active objects count. Each reads as "name:
        // text", e.g. "Luis: antes".
        return _c.room.GetComponentsInChildren<CardChat>().Select(k => k.memberName.text + ": " + k.message.text).ToArray();
    }

    string History => File.ReadAllText(Application.persistentDataPath + "/1001/history.json");

    [Fact]
    public void OpeningARoomShowsItsTitleInstructionsAndSavedHistory()
    {
        Directory.CreateDirectory(Application.persistentDataPath + "/1001");
        // The saved file starts with "{}," and then one message from member 6. The room is
        // expected to draw it as a card under Luis's name.
        File.WriteAllText(Application.persistentDataPath + "/1001/history.json", "{},{\"Sender\":6,\"Text\":\"antes\",\"IsFile\":false}");
        Scenes.Chat c = Open();
        Assert.Equal((int)VIEW_CHAT.ROOM, c.controller.actualIdView);
        Assert.Equal("Amigos", c.room.title.text);
        Assert.True(c.room.instructions.activeSelf && c.room.btnExit.gameObject.activeSelf && c.room.titleBtns.addMemberBtn.gameObject.activeSelf);
        Assert.Equal(new[] { "Luis: antes" }, Cards(c));
    }

    [Fact]
    public void TheYellowWallGetsItsSuffixAndHidesEditAndExitAndViewedInstructionsStayHidden()
    {
        // Storing "1" beforehand marks the instructions as already seen, so they must stay hidden
        // on open.
        PlayerPrefs.SetString("ViewChatInstructions", "1");
        Scenes.Chat c = Open(1004);
        Assert.Equal("Muro Tiro Amarillo", c.room.title.text);
        Assert.False(c.room.btnEdit.gameObject.activeSelf || c.room.btnExit.gameObject.activeSelf || c.room.titleBtns.addMemberBtn.gameObject.activeSelf);
        Assert.False(c.room.instructions.activeSelf);
    }

    [Fact]
    public void SendingPostsTheMessageThenDrawsAndSavesIt()
    {
        Scenes.Chat c = Open();
        // The ampersand would split a query string, so this checks that the text reaches the
        // server whole.
        c.room.inputF.text = "pan & vino";
        c.room.buttonSend.onClick.Invoke();
        // The server hands member 6 every undelivered message of chat 1001 not sent by 6, and
        // marks them delivered. So this both proves the post arrived and takes the messages off
        // 6's queue.
        Assert.Contains("pan & vino", Call("PUT", "Messages?ChatId=1001&Receiver=6"));
        // One more frame lets the send finish drawing the card and saving the history.
        Time.Step();
        Assert.Equal(new[] { "Ana: pan & vino" }, Cards(c));
        Assert.Contains("\"Text\":\"pan & vino\"", History);
        Assert.True(c.room.buttonSend.interactable);
    }

    [Fact]
    public void AnEmptyMessageIsNotSentAndReenablesSend()
    {
        Scenes.Chat c = Open();
        // The input field starts as "", so this presses Send with nothing typed.
        c.room.buttonSend.onClick.Invoke();
        Time.Step();
        Assert.True(c.room.buttonSend.interactable);
        Assert.Empty(Cards(c));
        // An empty body is the server's 204: member 6 has nothing waiting, so nothing was posted.
        Assert.Equal("", Call("PUT", "Messages?ChatId=1001&Receiver=6"));
    }

    [Fact]
    public void AMessageFromAnUnknownSenderIsDrawnOnceItsMemberIsFetched()
    {
        // Member 7 is Marta. The card must carry her name, so the room has to fetch her member
        // record first.
        Scenes.Chat c = Receive(Open(), 7, "soy Marta");
        Assert.Equal(new[] { "Marta: soy Marta" }, Cards(c));
        Assert.Contains("\"Text\":\"soy Marta\"", History);
    }

    [Fact]
    public void ASystemCommandWarnsOnlyTheMemberItNames()
    {
        // Both messages start with a member id and a comma. The one naming 6 must leave member 5
        // unwarned, while the one naming 5 shows its remaining text as the warning.
        Scenes.Chat c = Receive(Open(), 1, "6,para Luis");
        Assert.False(c.controller.warning.gameObject.activeSelf);
        Receive(c, 1004, "5,para Ana");
        Assert.Equal("para Ana", c.controller.warning.text);
    }

    [Fact]
    public void ClchClearsTheHistoryAndTheCards()
    {
        Scenes.Chat c = Receive(Open(), 6, "antes");
        // CLCH from member 1 must reset the history file to "{}" and remove the card drawn from
        // the earlier message.
        Receive(c, 1, "CLCH");
        Assert.Equal("{}", History);
        Assert.DoesNotContain("Luis: antes", Cards(c));
    }

    [Fact]
    public void RstInstructionsShowsTheInstructionsAgain()
    {
        Scenes.Chat c = Open();
        // Marking the instructions seen first makes the reset by RSTINSTRUCTIONS observable.
        c.room.ViewedInstructions();
        Receive(c, 1, "RSTINSTRUCTIONS");
        Assert.False(Singleton<DataApp>.main.AlreadyViewChatInstructions());
    }

    [Fact]
    public void LeavingAsksFirstAndOnlyOkLeaves()
    {
        Scenes.Chat c = Open();
        c.room.btnExit.onClick.Invoke();
        // Pressing exit only shows the confirm popup; cancel must close it and keep the room open.
        Assert.Equal("¿Desea salir del grupo <b>Amigos</b>?", c.controller.cp.question.text);
        c.controller.cp.cancelBtn.onClick.Invoke();
        Scenes.Run(0.1f);
        Assert.False(c.controller.cp.gameObject.activeSelf);
        Assert.True(c.room.gameObject.activeSelf);
        c.room.btnExit.onClick.Invoke();
        c.controller.cp.okBtn.onClick.Invoke();
        Scenes.Run(0.1f);
        Assert.Equal((int)VIEW_CHAT.LISTS, c.controller.actualIdView);
        Assert.False(c.room.gameObject.activeSelf);
        Assert.DoesNotContain("\"memberId\":5", Call("GET", "ChatsMembers?ChatId=1001"));
    }

    [Fact]
    public void LeavingRefusedByTheServerWarns()
    {
        Scenes.Chat c = Open();
        // Removing the membership beforehand makes the room's own DELETE get a 404, which must
        // show this warning and keep the room open.
        Call("DELETE", "ChatsMembers?ChatId=1001&MemberId=5");
        c.room.btnExit.onClick.Invoke();
        c.controller.cp.okBtn.onClick.Invoke();
        Scenes.Run(0.1f);
        Assert.Equal("No fue posible salir del grupo. (18)", c.controller.warning.text);
        Assert.True(c.room.gameObject.activeSelf);
    }

    [Fact]
    public void InvitesButtonShowsItsViewAndClosesTheSettings()
    {
        Scenes.Chat c = Open();
        // The settings toggle is switched on first so the test can see the invites button switch
        // it off.
        c.room.titleBtns.SettingsBtn.isOn = true;
        c.room.btnInvites.onClick.Invoke();
        Assert.Equal((int)VIEW_CHAT.INVITES, c.controller.actualIdView);
        Assert.True(c.controller.views[(int)VIEW_CHAT.INVITES].activeSelf);
        Assert.False(c.room.gameObject.activeSelf || c.room.titleBtns.SettingsBtn.isOn);
    }

    [Fact]
    public void EnablingAViewSelectsItsTab()
    {
        Scenes.Chat c = Open();
        c.room.btnBlocks.onClick.Invoke();
        // The blocks button must select the second of the five tabs and no other.
        Assert.Equal(new[] { false, true, false, false, false }, c.nav.tabs.Select(t => t.isOn));
    }

    [Fact]
    public void TestRankingLogsTheMembersOfChat1004()
    {
        Open();
        // The log is the console captured by EngineTest. Carriage returns are stripped so the
        // expected "\n"-joined lines match on any platform.
        Assert.Contains("Nombre = Ana MemberId = 5\nNombre = Luis MemberId = 6\nNombre = Marta MemberId = 7", log.ToString().Replace("\r", ""));
    }
}

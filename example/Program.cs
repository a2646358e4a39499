// The start: dotnet run --project example -- SCENE [key=value ...]
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        // Looks only after the scene name for arguments of the form key=value and returns the text
        // after the "="; a key given twice takes its last value, and a missing key takes the
        // default. For "menu share=2 share=3", Arg("share", "0") gives "3".
        string Arg(string _key, string _default) =>
            args.Skip(1).Where(a => a.StartsWith(_key + "=")).Select(a => a.Substring(_key.Length + 1)).DefaultIfEmpty(_default).Last();

        switch (args.FirstOrDefault())
        {
            case "menu":
                Scenes.Menu m = Scenes.BuildMenu(int.Parse(Arg("initAge", "1990")));
                // Set before any frame runs; PrintMenu prints it at the end, so the output shows
                // whether the menu's code changed it.
                TransactionalProcess.isActive = 1;
                Scenes.Run(float.Parse(Arg("seconds", "1")));
                // The clicks come after the frames have run, and one more frame is stepped after
                // them before printing.
                for (int i = 0; i < int.Parse(Arg("share", "0")); i++) m.shareButton.onClick.Invoke();
                if (Arg("clear", "no") == "yes") m.clearButton.onClick.Invoke();
                Time.Step();
                Scenes.PrintMenu(m);
                break;
            case "shoot":
                Scenes.Shoot s = Scenes.BuildShoot(Enum.Parse<DepthTextureMode>(Arg("camera", "None")), Arg("touch", "Ball"));
                Time.Step();
                for (int i = 0; i < int.Parse(Arg("contacts", "1")); i++) Scenes.Touch(s);
                Scenes.Run(float.Parse(Arg("seconds", "33")));
                Scenes.PrintShoot(s);
                break;
            case "ranking":
                Scenes.BuildRanking();
                Scenes.Run(0.1f);
                break;
            case "image":
                RawImage image = Scenes.BuildImage();
                Scenes.Run(0.1f);
                Console.WriteLine(image.texture == null ? "sin imagen" : "imagen: " + ((Texture2D)image.texture).GetRawTextureData().Length + " bytes");
                break;
            case "chat":
                // The member and chat ids are read by position, not as key=value, so both must be
                // given; "/api/" is appended to the base address because ApiChat puts table names
                // right after it.
                Talk(Scenes.BuildChat(int.Parse(args[1]), int.Parse(args[2]), (Environment.GetEnvironmentVariable("GAME_SERVER") ?? "http://127.0.0.1:5080") + "/api/"));
                break;
            default:
                Console.WriteLine("scenes: menu [initAge=1990] [seconds=1] [share=N] [clear=yes] | shoot [touch=Ball] [contacts=1] [camera=None] [seconds=33] | ranking | image | chat MEMBER_ID CHAT_ID");
                break;
        }
    }

    /// <summary>Runs the chat in real time: each stdin line is typed and sent, "/NAME" taps that button.
    /// It ends 3 s after the input does.</summary>
    static void Talk(Scenes.Chat _c)
    {
        // The reader thread blocks on stdin and only enqueues, while the main loop dequeues, so
        // frames keep running when no input arrives; end turns true once ReadLine gives null at
        // the end of input.
        ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
        bool end = false;
        new Thread(() =>
        {
            for (string l = Console.ReadLine(); l != null; l = Console.ReadLine()) lines.Enqueue(l);
            end = true;
        }) { IsBackground = true }.Start();
        // Holds the last text printed for each label, so a label prints only when its text
        // changes.
        Dictionary<string, string> shown = new Dictionary<string, string>();
        HashSet<CardChat> cards = new HashSet<CardChat>();
        void Show(string _label, string _now)
        {
            // A null value prints nothing but is still stored, so a warning that is hidden and
            // then shown again with the same text prints again.
            if (_now != null && shown.GetValueOrDefault(_label) != _now) Console.WriteLine("[" + _label + "] " + _now);
            shown[_label] = _now;
        }

        for (float next = 1, quit = float.MaxValue; Time.time < quit; Thread.Sleep(20))
        {
            Time.Step();
            if (Time.time >= next && lines.TryDequeue(out string line))
            {
                next = Time.time + 0.5f;
                // A line starting with "/" taps the Button on the object with that name; any other
                // line is typed into the input field and sent.
                Button button = line.StartsWith("/") ? GameObject.Find(line.Substring(1))?.GetComponent<Button>() : _c.room.buttonSend;
                if (!line.StartsWith("/")) _c.room.inputF.text = line;
                if (button == null) Console.WriteLine("(no hay botón " + line + ")");
                else button.onClick.Invoke();
            }
            else if (end && lines.IsEmpty && quit == float.MaxValue) quit = Time.time + 3;
            Show("vista", ((VIEW_CHAT)_c.controller.actualIdView).ToString());
            Show("título", _c.room.title.text);
            Show("instrucciones", _c.room.instructions.activeInHierarchy ? "visibles" : "ocultas");
            Show("aviso", _c.controller.warning.gameObject.activeSelf ? _c.controller.warning.text : null);
            Show("pregunta", _c.controller.cp.gameObject.activeSelf ? _c.controller.cp.question.text : null);
            // cards keeps every card already printed, so each message card prints a single time,
            // when it first appears.
            foreach (CardChat card in _c.room.GetComponentsInChildren<CardChat>())
                if (cards.Add(card)) Console.WriteLine(card.memberName.text + ": " + card.message.text);
        }
    }
}

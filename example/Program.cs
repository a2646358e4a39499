// The start: dotnet run --project example -- SCENE [key=value ...]
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        string Arg(string _key, string _default) =>
            args.Skip(1).Where(a => a.StartsWith(_key + "=")).Select(a => a.Substring(_key.Length + 1)).DefaultIfEmpty(_default).Last();

        switch (args.FirstOrDefault())
        {
            case "menu":
                Scenes.Menu m = Scenes.BuildMenu(int.Parse(Arg("initAge", "1990")));
                TransactionalProcess.isActive = 1;
                Scenes.Run(float.Parse(Arg("seconds", "1")));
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
            default:
                Console.WriteLine("scenes: menu [initAge=1990] [seconds=1] [share=N] [clear=yes] | shoot [touch=Ball] [contacts=1] [camera=None] [seconds=33] | ranking | image");
                break;
        }
    }
}

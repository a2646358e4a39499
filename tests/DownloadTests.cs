using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DownloadTests : EngineTest
{
    string[] LoadRanking()
    {
        scene = Scenes.BuildRanking();
        Scenes.Run(0.1f);
        return log.ToString().Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("El ") || l.StartsWith("Mensaje")).ToArray();
    }

    [Fact]
    public void RankingLogsEachRowsIdNameAndPointsInOrder()
    {
        Serve("{\"ranking\":[{\"userID\":7,\"nameText\":\"Ana\",\"points\":120},{\"userID\":3,\"nameText\":\"Luis\",\"points\":95}]}");
        Assert.Equal(new[]
        {
            "El Id del usuario es: 7", "El Nombre del usuario es: Ana", "El Puntaje del usuario es: 120",
            "El Id del usuario es: 3", "El Nombre del usuario es: Luis", "El Puntaje del usuario es: 95",
        }, LoadRanking());
    }

    [Fact]
    public void RankingWithNoRowsSaysNoDataCame()
    {
        Serve("{\"ranking\":[]}");
        Assert.Equal(new[] { "Mensaje: No se descargaron datos." }, LoadRanking());
    }

    [Fact]
    public void RankingWithNoServerSaysTheConnectionFailed()
    {
        // Nothing listens on port 1, so the request fails, and the scene must log the
        // connection-failure message. No server is started in this test.
        Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:1");
        Assert.Equal(new[] { "Mensaje: Fallo en la conexión. Intentelo de nuevo." }, LoadRanking());
    }

    [Fact]
    public void DownloadedImageReachesTheRawImage()
    {
        // No seed data is needed: every /arquivos/ path serves placeholder.jpg.
        Serve("{}");
        RawImage image = Scenes.BuildImage();
        scene = image.transform.parent.gameObject;
        Scenes.Run(0.1f);
        // The stub Texture2D keeps the downloaded bytes undecoded, so they must equal the file
        // byte for byte.
        Assert.Equal(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "placeholder.jpg")), ((Texture2D)image.texture).GetRawTextureData());
    }
}

/*
 * Checks the level menu's start against values saved in PlayerPrefs: which level and star sprites
 * show, which glow is lit, the year and day choices, and the clear and share buttons. Load stores
 * the given ints, builds the menu with 1990 as the first year and runs a single frame, which in
 * the stub runs every Start and then every Update.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : EngineTest
{
    Scenes.Menu Load(params (string key, int value)[] _saved)
    {
        foreach ((string key, int value) s in _saved) PlayerPrefs.SetInt(s.key, s.value);
        Scenes.Menu m = Scenes.BuildMenu(1990);
        scene = m.root;
        Time.Step();
        return m;
    }

    static string[] Show(Image _nivel)
    {
        // The stub lists the level's own Image first, so Skip(1) drops it. In these checks the
        // rest are a level sprite followed by three star sprites.
        return _nivel.GetComponentsInChildren<Image>().Skip(1).Select(i => i.sprite.name).ToArray();
    }

    [Fact]
    public void FirstLaunchUnlocksLevelOneAndLightsItsGlow()
    {
        Scenes.Menu m = Load();
        // With nothing saved, starting the menu must store tn1 as 1 and light only the first glow.
        Assert.Equal(1, PlayerPrefs.GetInt("tn1"));
        Assert.Equal(new[] { "nivel2Bloqueado", "estrellaGris", "estrellaGris", "estrellaGris" }, Show(m.levels.nivel2));
        Assert.Equal(new[] { true, false, false, false, false }, m.levels.resplandores.Select(r => r.enabled));
    }

    [Fact]
    public void EachLevelShowsItsStarsAndTheLastUnlockedGlowsAndAStoredLevelOneOfTwoStays()
    {
        // Trace: levels 1 to 3 are saved as 2. Level 1 must keep 2 and show no gold stars, level 2
        // one gold star, level 3 two, level 4 becomes active, and level 5 stays locked despite its
        // 3 stars. The glow at index 3 is the only one lit.
        Scenes.Menu m = Load(("tn1", 2), ("tn2", 2), ("tn3", 2), ("estrellasGanadasN1", 3), ("estrellasGanadasN2", 1), ("estrellasGanadasN3", 2), ("estrellasGanadasN5", 3));
        Assert.Equal(2, PlayerPrefs.GetInt("tn1"));
        Assert.Equal(new[] { "nivel1Estrellas", "estrellaGris", "estrellaGris", "estrellaGris" }, Show(m.levels.nivel1));
        Assert.Equal(new[] { "nivel2Activo", "estrellaDorada", "estrellaGris", "estrellaGris" }, Show(m.levels.nivel2));
        Assert.Equal(new[] { "nivel3Activo", "estrellaDorada", "estrellaDorada", "estrellaGris" }, Show(m.levels.nivel3));
        // Index 3 counts the level's own Image, so this is level 3's second star.
        Assert.Equal(Color.white, m.levels.nivel3.GetComponentsInChildren<Image>()[3].color);
        Assert.Equal("nivel4Activo", Show(m.levels.nivel4)[0]);
        Assert.Equal("nivel5Bloqueado", Show(m.levels.nivel5)[0]);
        Assert.True(m.levels.resplandores[3].enabled);
        Assert.Equal(1, m.levels.resplandores.Count(r => r.enabled));
    }

    [Fact]
    public void YearsRunFromThisYearDownToInitAgeAndDaysFromOneTo31()
    {
        Scenes.Menu m = Load();
        // Expects one entry per year from the current year down to 1990, newest first, and the
        // days 1 to 31 in order.
        Assert.Equal(Enumerable.Range(1990, DateTime.Now.Year - 1989).Reverse().Select(y => y.ToString()), m.dates.d_year.options.Select(o => o.text));
        Assert.Equal(Enumerable.Range(1, 31).Select(d => d.ToString()), m.dates.d_day.options.Select(o => o.text));
    }

    [Fact]
    public void InitAgeAfterThisYearGivesNoYears()
    {
        // A first year after the current one must leave the year list empty rather than fail.
        Scenes.Menu m = Scenes.BuildMenu(DateTime.Now.Year + 1);
        scene = m.root;
        Time.Step();
        Assert.Empty(m.dates.d_year.options);
    }

    [Fact]
    public void ClearAllRemovesEverySavedValueAndTheTransactionFlag()
    {
        Scenes.Menu m = Load(("tn1", 2), ("estrellasGanadasN1", 3));
        // The flag is set first so the test can see the clear button reset it to 0.
        TransactionalProcess.isActive = 1;
        m.clearButton.onClick.Invoke();
        Assert.Equal(0, PlayerPrefs.GetInt("tn1"));
        Assert.Equal(0, PlayerPrefs.GetInt("estrellasGanadasN1"));
        Assert.Equal(0, TransactionalProcess.isActive);
    }

    [Fact]
    public void ShareButtonTogglesThePanelAndPutsTheContentAtTheOrigin()
    {
        Scenes.Menu m = Load();
        m.shareButton.onClick.Invoke();
        Assert.True(m.share.panelBusttonShareRanking.activeSelf);
        // Opening the share panel must put the content at the origin; a second press must hide the
        // panel again.
        Assert.Equal((0f, 0f), (m.content.anchoredPosition.x, m.content.anchoredPosition.y));
        m.shareButton.onClick.Invoke();
        Assert.False(m.share.panelBusttonShareRanking.activeSelf);
    }

    [Fact]
    public void DataApp2IsSetWhenTheSceneWakesBeforeAnyStart()
    {
        // Only building the scene, with no Time.Step: in the stub, Awake runs as behaviours are
        // added to active objects, but Start waits for a frame. So DataApp2.main must already be
        // set while tn1 is still unset.
        DataApp2.main = null;
        Scenes.Menu m = Scenes.BuildMenu(1990);
        scene = m.root;
        Assert.Same(m.dataApp, DataApp2.main);
        Assert.Equal(0, PlayerPrefs.GetInt("tn1"));
    }
}

/*
 * Checks the title scene: the opening on first start, views chosen by number keys or controls,
 * walking the figure by clicking on the wall, doors that load levels or quit, and background music
 * that lasts across scene loads. View(n) waits, presses the number key, then waits 1.1 s for the
 * camera. Start.Click maps a world point through the current camera, so every click depends on the
 * view chosen before it.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleTests
{
    private static void View(int n)
    {
        Start.Do($"wait 0.1; press Alpha{n}; wait 1.1");
    }

    [Fact]
    public void FirstStartPlaysTheOpeningAndTheNextStartSkipsIt()
    {
        // Empty prefs leave OpeningShowed unset, so the opening plays and Light0 appears between
        // 7.9 and 8.1 s.
        Start.Begin("");
        Start.Do("wait 7.9");
        Assert.Null(Start.Find("Light0"));
        Start.Do("wait 0.2");
        Assert.NotNull(Start.Find("Light0"));
        Assert.True(Start.Find("LightsFX").GetComponent<AudioSource>().isPlaying);
        Assert.InRange(Start.Find("Clap").GetComponent<AudioSource>().volume, 0.3f, 0.5f);
        Start.Do("wait 4.6");
        Assert.Equal("点击选择", Start.Find("ChangeSceneText").GetComponent<Text>().text);
        Assert.NotNull(Start.Find("Title/Name"));
        Assert.Null(Start.Find("BottomWall"));
        Assert.False(Start.Find("BGM").GetComponent<AudioSource>().isPlaying);
        // BGM starts only 3.2 s after the menu text shows.
        Start.Do("wait 3.2");
        Assert.True(Start.Find("BGM").GetComponent<AudioSource>().isPlaying);
        Assert.Equal(5, Start.Position("Player").y, 2);
        Assert.Equal("Room/ShadowUI", Start.Find("ShadowUI").path);
        Assert.True(Start.Find("GameManager").GetComponent<MenuSceneSystem>().enabled);

        // The second run reuses the prefs file that the first run wrote. Begin replaces the output
        // writer, so "scene Menu" then "scene MenuSkip" are this run's lines alone.
        Start.Begin(File.ReadAllText(PlayerPrefs.path));
        Start.Do("wait 0.1");
        Assert.Equal("scene Menu\nscene MenuSkip\n", Start.Output.Replace("\r", ""));
    }

    [Fact]
    public void TheMusicOutlivesSceneLoadsAndStaysOne()
    {
        Start.Begin();
        Start.Do("wait 0.1");
        var bgm = Start.Find("BGM");
        View(1);
        Start.Click(new Vector3(-1, 5, -3));
        Start.Do("wait 4.5");
        Assert.Contains("scene Level1", Start.Output);
        // The same BGM object, and only one among all objects, shows the level load neither
        // destroyed nor duplicated it.
        Assert.Same(bgm, Start.Find("BGM"));
        Assert.Single(Engine.objects.Where(g => g.name == "BGM"));
    }

    [Fact]
    public void KeysAndControlsChooseAViewAndEscapeOrADoubleClickReturns()
    {
        Start.Begin();
        View(1);
        // View 1 puts the camera at (6, 5, -3), and Escape takes it back to (9, 6, -10).
        Assert.Equal(new Vector3(6, 5, -3), Start.Position("Main Camera"));
        Assert.Equal("单击控制影子。双击返回。", Start.Find("Info").GetComponent<Text>().text);
        Start.Do("press Escape; wait 1.1");
        Assert.Equal(new Vector3(9, 6, -10), Start.Position("Main Camera"));
        Assert.Equal("点击选择", Start.Find("Info").GetComponent<Text>().text);
        Start.Do("tap View2; wait 1.1");
        Assert.Equal(new Vector3(2.5f, 5, -6), Start.Position("Main Camera"));
        // Two clicks in a row act as a double click and bring the camera back, while the figure
        // stays at x 0.
        Start.Do("click 100 100; click 100 100; wait 1.1");
        Assert.Equal(new Vector3(9, 6, -10), Start.Position("Main Camera"));
        Assert.Equal(0, Start.Position("Player").x);
    }

    [Fact]
    public void AClickOnTheWallWalksTheFigureThereAtOneUnitASecond()
    {
        Start.Begin();
        View(1);
        // Aiming at z -1.5 on the wall, the figure is at z -0.5 facing 180 degrees after 0.7 s.
        // Two seconds later it rests near -1.5 facing 90 degrees.
        Start.Click(new Vector3(-1, 5, -1.5f));
        Start.Do("wait 0.7; show Shadow");
        Assert.Equal(-0.5f, Start.Position("Player").z, 1);
        Assert.Equal(180, Start.Find("Player").transform.localEulerAngles.y, 1);
        Start.Do("wait 2; show Shadow");
        Assert.InRange(Start.Position("Player").z, -1.6f, -1.4f);
        Assert.Equal(90, Start.Find("Player").transform.localEulerAngles.y, 1);
        // Splitting on "Shadow" takes the text after each show command, so the first dump must
        // hold ToWalk=True and the second ToWalk=False.
        Assert.Contains("ToWalk=True\n", Start.Output.Split("Shadow")[1]);
        Assert.Contains("ToWalk=False\n", Start.Output.Split("Shadow")[2]);

        Start.Do("press Alpha2; wait 1.1");
        // In view 2 a click at x -3 leaves the figure at x 0, while a click at x 2 walks it there
        // within 3 s, facing 0 degrees.
        Start.Click(new Vector3(-3, 5, 1));
        Start.Do("wait 2");
        Assert.Equal(0, Start.Position("Player").x, 1);
        Start.Click(new Vector3(2, 5, 1));
        Start.Do("wait 3");
        Assert.InRange(Start.Position("Player").x, 1.9f, 2.1f);
        Assert.Equal(0, Start.Find("Player").transform.localEulerAngles.y, 1);
    }

    [Fact]
    public void TheFigureStopsAtItsBounds()
    {
        Start.Begin();
        View(1);
        // A target at z 1.5 leaves the figure at z 0.
        Start.Click(new Vector3(-1, 5, 1.5f));
        Start.Do("wait 1");
        Assert.Equal(0, Start.Position("Player").z);
    }

    [Fact]
    public void AnOpenDoorLoadsItsLevelAfterTheFade()
    {
        Start.Begin();
        View(1);
        Start.Click(new Vector3(-1, 5, -3));
        // At 3.4 s the door is open and the fade is running, but no level has loaded yet; one more
        // second loads Level1.
        Start.Do("wait 3.4");
        Assert.Equal("DoorOpen", Start.Find("FrontDoor0").GetComponent<MeshRenderer>().material.name);
        Assert.True(Start.Find("BlackTop").GetComponent<FadeForBlackTopIn>().enabled);
        Assert.DoesNotContain("scene Level1", Start.Output);
        Start.Do("wait 1");
        Assert.Contains("scene Level1", Start.Output);
    }

    [Fact]
    public void ALockedDoorLoadsNothingAndAnUnlockedOneLoads()
    {
        Start.Begin();
        View(1);
        // With default prefs, FrontDoor1 stays locked and nothing loads, even after UpArrow. With
        // LevelProgress=1 the same click loads Level2.
        Start.Click(new Vector3(-1, 5, -5));
        Start.Do("wait 6");
        Assert.Equal("DoorLocked", Start.Find("FrontDoor1").GetComponent<MeshRenderer>().material.name);
        Start.Do("press UpArrow; wait 1.5");
        Assert.DoesNotContain("scene Level", Start.Output);

        Start.Begin("OpeningShowed=1\nLevelProgress=1");
        View(1);
        Start.Click(new Vector3(-1, 5, -5));
        Start.Do("wait 6.5");
        Assert.Contains("scene Level2", Start.Output);
    }

    [Fact]
    public void TheFirstSideDoorQuits()
    {
        Start.Begin();
        View(2);
        // In view 2 the click at (4, 5, 1) leads to the first side door, which prints "quit"
        // within 5 s.
        Start.Click(new Vector3(4, 5, 1));
        Start.Do("wait 5");
        Assert.EndsWith("quit\n", Start.Output.Replace("\r", ""));
    }
}

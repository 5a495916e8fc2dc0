/*
 * Checks the systems around play: the move between surfaces with its guide lines and camera turn,
 * the pause menu and counted pausing, the book's story player, and the PlaySound base class. Most
 * facts begin a fresh game through Start and drive it with command scripts. Line reads a
 * LineRenderer under Lines by path and gives its Describe text, or null once the object is gone.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SystemsTests
{
    private static Movement Front => Start.Ball("Front");

    private static Movement Side => Start.Ball("Side");

    private static string Line(string path) => Start.Find("Lines/" + path)?.GetComponent<LineRenderer>().Describe();

    [Fact]
    public void AMoveToAFreeSurfaceCarriesThePlayerAndTheCameraOverAndBack()
    {
        Start.Level(1);
        // Alpha2 asks for the Side surface. The Side ball appears at (0, 0.5), and both balls stay
        // paused while the lines are shown.
        Start.Do("wait 0.1; press Alpha2");
        Assert.Equal(new Vector3(0, 0.5f), Side.transform.localPosition);
        Assert.StartsWith("line (0.00, 0.50, -5.00) -> (-100.00, 0.50, -5.00)", Line("Front/Line"));
        Assert.StartsWith("line (0.00, 0.50, -5.00) -> (0.00, 0.50, 0.00)", Line("Side/Line"));
        Assert.True(Front.pause);
        Assert.True(Side.pause);
        Start.Do("wait 1.1");
        Assert.Null(Start.Find("Lines/Side/Line"));
        Assert.False(Side.pause);
        // After 1.1 s the line is gone, the Side ball is free, and the camera sits at x 120 turned
        // to 270 degrees.
        Assert.Equal(120, Camera.main.transform.position.x, 1);
        Assert.Equal(270, Camera.main.transform.eulerAngles.y, 1);
        // With Side at x 5, the return places Front at x -5 and pauses Side in turn.
        Side.transform.localPosition = new Vector3(5, 0.5f);
        Start.Do("press Alpha1; wait 1.1");
        Assert.False(Front.pause);
        Assert.True(Side.pause);
        Assert.Equal(new Vector3(-5, 0.5f), Front.transform.localPosition);
        Assert.Equal(0, Camera.main.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void AMoveToABlockedSpotIsRefusedWithARedLine()
    {
        Start.Level(1);
        // After a 0.7 s climb on the left wall the switch is refused. A RedLine replaces Side's
        // Line, the red false sign shows, Front stays free and Side stays paused.
        Start.Do("stick -1 0; wait 1.5; stick 0 1; hold Z 0.7; stick 0 0; press Alpha2");
        Assert.NotNull(Start.Find("Lines/Side/RedLine"));
        Assert.Null(Start.Find("Lines/Side/Line"));
        Assert.NotNull(Start.Find("Lines/Front/Line"));
        Assert.True(Side.sign.RFalse.enabled);
        Assert.False(Front.pause);
        Assert.True(Side.pause);
        // 1.1 s later the red line and sign are gone and the camera has not turned.
        Start.Do("wait 1.1");
        Assert.Null(Start.Find("Lines/Side/RedLine"));
        Assert.False(Side.sign.RFalse.enabled);
        Assert.Equal(0, Camera.main.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void ThePauseMenuDuringAMoveHoldsThePlayerUntilItCloses()
    {
        Start.Level(1);
        // The menu opened during the switch keeps the Side ball paused after the 1.1 s switch
        // ends, until Escape closes it, while Front stays paused as the surface left behind.
        Start.Do("wait 0.1; press Alpha2; press Escape; wait 1.1");
        Assert.True(Side.pause);
        Start.Do("press Escape; wait 0.1");
        Assert.False(Side.pause);
        Assert.True(Front.pause);
    }

    [Fact]
    public void EscapeOpensAndClosesThePauseMenuAndItsButtonsWork()
    {
        Start.Level(1);
        Start.Do("wait 0.1; press Escape");
        Assert.NotNull(Start.Find("PauseMenu/Root"));
        Assert.True(Front.pause);
        // The menu's Background is drawn at half alpha.
        Assert.Equal(0.5f, Start.Find("Background").GetComponent<Image>().color.a);
        Start.Do("wait 0.1; press Escape");
        Assert.Null(Start.Find("PauseMenu/Root"));
        Assert.False(Front.pause);
        Start.Do("wait 0.1; press Escape; tap Continue");
        Assert.False(Front.pause);
        // The first "scene Level1" line comes from Start.Level itself, the second from Restart.
        // Replace drops carriage returns so the comparison holds with either newline style.
        Start.Do("press Escape; tap Restart; wait 0.1; press Escape; tap BackToTitle");
        Assert.EndsWith("scene Level1\nscene Level1\nscene MenuSkip\n", Start.Output.Replace("\r", ""));

        Start.Level(2);
        // On level 2 with the ball placed at (10.5, 0.5), Escape opens no menu and tapping Exit
        // reports that there is no such control. A fresh level 2 lets Exit quit.
        Front.transform.localPosition = new Vector3(10.5f, 0.5f);
        Start.Do("wait 0.1; press Escape");
        Assert.Null(Start.Find("PauseMenu/Root"));
        Start.Do("tap Exit");
        Assert.Contains("no control Exit", Start.Output);
        Start.Level(2);
        Start.Do("wait 0.1; press Escape; tap Exit");
        Assert.EndsWith("quit\n", Start.Output.Replace("\r", ""));
    }

    [Fact]
    public void EAtTheBookPlaysItsStoryLineByLineAndIsIgnoredWhilePlaying()
    {
        Start.Level(1);
        var story = Start.Find("StoryPlayer").GetComponent<StoryPlayer>();
        var text = Start.Find("Story").GetComponent<Text>();
        // E at the starting spot starts nothing. After walking right for 0.3 s the ball is at the
        // book.
        Start.Do("press E; wait 0.1");
        Assert.False(story.isPlaying);
        Start.Do("stick 1 0; wait 0.3; stick 0 0; press E");
        Assert.True(story.isPlaying);
        Assert.Equal("这本书很旧了。", text.text);
        // The E pressed during play is ignored: the second line shows on the story's own timing,
        // and 4 s later the text is empty and play has ended.
        Start.Do("wait 1; press E; wait 1.1");
        Assert.Equal("影子记得光从哪里来。", text.text);
        Start.Do("wait 4");
        Assert.Equal("", text.text);
        Assert.False(story.isPlaying);
    }

    [Fact]
    public void PauseStaysPausedUntilEveryPauseIsContinued()
    {
        // Pauses are counted, so two PauseGame calls need two ContinueGame calls before IsPaused
        // turns false.
        var pause = new GameObject().AddComponent<Pause>();
        pause.PauseGame();
        pause.PauseGame();
        pause.ContinueGame();
        Assert.True(pause.IsPaused());
        pause.ContinueGame();
        Assert.False(pause.IsPaused());
    }

    private class Bell : PlaySound
    {
        public void Ring(params AudioClip[] clips) => PlayAudio(clips);

        public void Loop(params AudioClip[] clips) => PlayLoopStart(0.5f, clips);

        public void Halt() => PlayLoopStop();
    }

    [Fact]
    public void PlaySoundPlaysARandomClipOfItsListAndLoopsUntilStopped()
    {
        Start.Begin();
        Start.Do("wait 0.1");
        var bell = new GameObject("Bell").AddComponent<Bell>();
        Start.Do("wait 0.1");
        var source = bell.GetComponent<AudioSource>();
        // An empty clip list plays nothing. With two clips, one of them plays at a pitch between
        // 0.95 and 1.05.
        bell.Ring();
        Assert.False(source.isPlaying);
        AudioClip low = new AudioClip(), high = new AudioClip();
        bell.Ring(low, high);
        Assert.True(source.isPlaying);
        Assert.Contains(source.clip, new[] { low, high });
        Assert.InRange(source.pitch, 0.95f, 1.05f);
        bell.Loop(low);
        // Stopping the source by hand shows the loop starting it again within 0.5 s. After Halt it
        // stays stopped for 1 s.
        source.Stop();
        Start.Do("wait 0.5");
        Assert.True(source.isPlaying);
        bell.Halt();
        Start.Do("wait 1");
        Assert.False(source.isPlaying);
    }
}

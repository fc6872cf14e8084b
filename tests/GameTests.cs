/*
 * Drives the whole game through Program's text commands and checks the state after each step. The
 * engine, Motherbase and input all live in static fields, so the constructor clears them and
 * rebuilds the menu before every test, and parallel runs are disabled. Helpers turn world points
 * into click commands and read visibility, the hero's transform, the dialog line texts and the
 * dialog panel's offset.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    public GameTests()
    {
        // Value-type fields go back to their defaults, and every reference-type field gets a new
        // empty List<int>.
        foreach (FieldInfo f in typeof(Motherbase).GetFields(BindingFlags.Public | BindingFlags.Static))
        {
            f.SetValue(null, f.FieldType.IsValueType ? System.Activator.CreateInstance(f.FieldType) : new List<int>());
        }
        PlayerLoop.Reset();
        // Loads scene 0 through one frame, which leaves the frame count at 1.
        Program.Start();
    }

    /// <summary>
    /// Each command runs its frames before the next one starts; every command runs at least one
    /// frame unless it is wait 0.
    /// </summary>
    static void Run(params string[] commands) => commands.ToList().ForEach(c => Program.Command(c));

    // The screen point of a world point.
    static string Click(float x, float y) => $"click {960 + 100 * x} {540 + 100 * y}";
    static bool Shown(string name) => GameObject.Find(name) != null;
    static Transform Hero => Object.FindObjectOfType<Locomotion>().transform;
    static string Line(int i) => GameObject.Find("Line" + i).transform.GetChild(1).GetComponent<Text>().text;
    static float PanelY => GameObject.Find("Lines").GetComponent<RectTransform>().anchoredPosition.y;
    /// <summary>
    /// Clicks the guard's collider at x 3 and waits for the walk and the dialog to open.
    /// </summary>
    static void Talk() => Run("press NewGame", Click(3, -0.5f), "wait 60");

    [Fact]
    public void MainMenu()
    {
        Run("press Options");
        Assert.True(Shown("OptionsPanel") && !Shown("MainMenu"));
        Run("press Back", "press Credits");
        Assert.True(Shown("CreditsPanel") && !Shown("OptionsPanel"));
        Run("press Back", "press Exit");
        Assert.True(Shown("MainMenu") && !Shown("CreditsPanel") && Application.quit);
        // Quit stops Command's frame loop, so it is cleared before any more commands run.
        Application.quit = false;
        Run("press NewGame");
        Assert.True(Hero.position.x == 0 && Shown("Level0") && !Shown("Level1"));
    }

    [Fact]
    public void WalkByKeys()
    {
        Run("press NewGame", "hold 1", "wait 9");
        // Ten frames at input 1, the hold command's own frame plus nine waits, at 0.05 a frame
        // give 0.5.
        Assert.Equal(0.5f, Hero.position.x, 3);
        Assert.True(Hero.position.y == -0.9f && !Hero.GetComponent<SpriteRenderer>().flipX);
        Assert.Equal(1, Hero.GetComponent<Animator>().floats["MoveMagn"]);
        Run("hold -1", "wait 300");
        // 300 frames are more than enough to reach the room's left bound, where the hero stops.
        Assert.True(Hero.position.x == -6.3f && Hero.GetComponent<SpriteRenderer>().flipX);
    }

    [Fact]
    public void ClickToWalk()
    {
        Run("press NewGame", Click(-2, -1), "wait 60");
        // The hero stops within stop_radius 0.2 of the clicked x.
        Assert.InRange(Hero.position.x, -2.2f, -1.8f);
        Run(Click(2, -1), "wait 10", "hold 1", "hold 0", "wait 10");
        float x = Hero.position.x;
        // The key input ended the walk toward x 2 before the hero crossed 0.
        Assert.True(x < 0);
        // A click at y 1.5 hits no collider, and the hero is expected to stay put.
        Run(Click(-5, 1.5f), "wait 10");
        Assert.Equal(x, Hero.position.x);
    }

    [Fact]
    public void Pause()
    {
        Run("press NewGame", "key Escape", "hold 1", "wait 5");
        // While paused, the held input moves nothing.
        Assert.True(Motherbase.paused && Shown("Pause") && Hero.position.x == 0);
        Run("press Continue");
        Assert.True(Hero.position.x > 0 && !Motherbase.paused);
        Run("key Escape", "press MainMenu", "hold 0");
        Assert.True(Shown("Menu") && !Motherbase.paused);
        Run("press NewGame");
        Assert.Equal(0, Hero.position.x);
    }

    [Fact]
    public void WindowShines()
    {
        // 499 frames after New game, counting its own frame, bring no Shine. The next frame brings
        // one, and another comes 500 frames later.
        Run("press NewGame", "wait 498");
        Dictionary<string, int> triggers = GameObject.Find("Window").GetComponent<Animator>().triggers;
        Assert.Empty(triggers);
        Run("wait 1");
        Assert.Equal(1, triggers["Shine"]);
        Run("wait 500");
        Assert.Equal(2, triggers["Shine"]);
    }

    [Fact]
    public void Footsteps()
    {
        Run("press NewGame", "hold 1", "wait 49");
        // The 50 frames held span frame counts 2 to 51, which contain two multiples of 25, so Step
        // is sent twice.
        Assert.Equal(2, Hero.GetComponent<AudioSource>().plays);
    }

    [Fact]
    public void TalkToCharacter()
    {
        Talk();
        // The dialog panel sits at y 0 while speaking.
        Assert.True(Motherbase.speaking && PanelY == 0);
        Assert.Equal(new[] { "Hello.", "Any work for me?", "Bye." }, new[] { Line(0), Line(1), Line(2) });
        float x = Hero.position.x;
        // Held input doesn't move the hero during the dialog. After Bye., E beside the guard is
        // expected to open the dialog again.
        Run("hold -1", "wait 5", "hold 0", "press Line2", "key E");
        Assert.True(Motherbase.speaking && Hero.position.x == x);
    }

    [Fact]
    public void ChooseLines()
    {
        Talk();
        LineButton line1 = GameObject.Find("Line1").GetComponent<LineButton>();
        Run("point Line1");
        Assert.True(line1.hover_object.activeSelf);
        Run("point Line0");
        Assert.False(line1.hover_object.activeSelf);
        Run("press Line1");
        Assert.Equal(new List<int> { 0 }, Motherbase.current_quests);
        Motherbase.current_quests.Clear();
        // A pressed line keeps its hover and does nothing.
        Run("point Line1", "point Line0", "press Line1");
        Assert.True(line1.hover_object.activeSelf && Motherbase.current_quests.Count == 0);
        // An active line that isn't an exit never takes the third slot.
        Run("press Line0");
        Assert.Equal(new[] { "Nice weather.", "What is this place?", "Bye." }, new[] { Line(0), Line(1), Line(2) });
        Run("press Line2", "key Q", "key E", "press Line1");
        Assert.Equal(new List<int> { 0 }, Motherbase.current_quests);
        Run("press Line2");
        // Ending the dialog moves the panel down by its 200-unit height.
        Assert.True(!Motherbase.speaking && PanelY == -200);
        Object.FindObjectOfType<LinesBackground>().LoadLines(new[] { 2, 5 }, true);
        Assert.False(Shown("Line0"));
    }

    [Fact]
    public void DoorToOtherLocationAndBack()
    {
        Run("press NewGame", Click(-4, -0.5f), "wait 70");
        Transform hero = Hero;
        // Steps one frame at a time until the door sets location_id; at that moment the hero is
        // expected at scale 0.9 and y -0.25.
        for (int i = 0; i < 99 && Motherbase.location_id == 0; i++) Run("wait 1");
        Assert.Equal(0.9f, hero.localScale.x, 3);
        Assert.Equal(-0.25f, hero.position.y, 3);
        // The scene the door requested loads only when the next frame begins.
        Run("wait 1");
        Assert.True(Shown("Level1") && !Shown("Level0") && Hero.position.x == -6.3f);
        // E beside the Level1 door at x -6.3 leads back.
        Run("key E", "wait 60");
        Assert.True(Shown("Level0") && !Shown("Level1"));
    }

    [Fact]
    public void Journal()
    {
        Run("press NewGame", "key Q", "key Q", "press Journal", "hold 1", "wait 3");
        Assert.Equal("Lost key", GameObject.Find("Quest0").GetComponent<Text>().text);
        // Only one quest is listed, and the open book stops the held input from moving the hero.
        Assert.True(!Shown("Quest1") && Hero.position.x == 0);
        Run("press Quest0");
        Assert.Equal("Find the guard's key by the window.", GameObject.Find("Desc").GetComponent<Text>().text);
        Run("press Close");
        Assert.True(!Shown("Book") && Hero.position.x > 0);
    }

    [Fact]
    public void MapMarkersAndCompleteQuest()
    {
        Talk();
        Assert.False(Shown("Marker0"));
        Run("press Line1", "press Line2");
        // Marker0 appears only once quest 0 is taken.
        Assert.True(Shown("Marker0"));
        // Hits Marker0's 0.5 box at (-1, 3), which completes quest 0.
        Run(Click(-1, 3));
        Assert.False(Shown("Marker0"));
        Assert.Equal((10, 1, 2), (Motherbase.money, Motherbase.karma, Motherbase.time));
        // Event 1 moved the first location layer up to y 20, out of view.
        Assert.Equal(20, GameObject.Find("Location0").transform.position.y);
        QuestDB.Quest[] quests = Object.FindObjectOfType<QuestDB>().quests;
        Assert.True(quests[1].avialable && !quests[0].avialable);
        // Line 1 is now inactive and skipped.
        Run("key E");
        Assert.Equal("Shall we take a walk?", Line(1));
    }

    [Fact]
    public void SpecialEvents()
    {
        Run("press NewGame");
        foreach (int id in new[] { 1, 2, 3 })
        {
            // Events are launched directly, one frame apart.
            Object.FindObjectOfType<SpecialEvents>().LaunchEvent(id);
            Run("wait 1");
        }
        // After three events the layers have rotated: Location0 to 20, the dialog layer to 40 and
        // the evening layer to 0.
        Assert.Equal(new[] { 20f, 40f, 0f }, new[] { "Location0", "Location0_Dialog", "Location0_Evening" }.Select(n => GameObject.Find(n).transform.position.y));
        Assert.True(Shown("End") && Motherbase.paused);
    }
}

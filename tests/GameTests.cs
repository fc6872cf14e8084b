using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the example's game on the stand-in and drives it with typed commands.
public class GameTests
{
    public GameTests()
    {
        foreach (FieldInfo f in typeof(Motherbase).GetFields(BindingFlags.Public | BindingFlags.Static))
        {
            f.SetValue(null, f.FieldType.IsValueType ? System.Activator.CreateInstance(f.FieldType) : new List<int>());
        }
        PlayerLoop.Reset();
        Program.Start();
    }

    static void Run(params string[] commands)
    {
        foreach (string c in commands) Program.Command(c);
    }

    // Clicks the screen point of a world point.
    static string Click(float x, float y) => $"click {960 + 100 * x} {540 + 100 * y}";

    static GameObject Find(string name) => GameObject.Find(name);
    static Transform Hero => Object.FindObjectOfType<Locomotion>().transform;
    static string Line(int i) => Find("Line" + i).transform.GetChild(1).GetComponent<Text>().text;

    void Talk() => Run("press NewGame", Click(3, -0.5f), "wait 60");

    [Fact]
    public void MainMenuOpensPanelsStartsAndQuits()
    {
        Run("press Options");
        Assert.True(Find("OptionsPanel") != null && Find("MainMenu") == null);
        Run("press Back", "press Credits");
        Assert.True(Find("CreditsPanel") != null && Find("OptionsPanel") == null);
        Run("press Back", "press Exit");
        Assert.True(Find("MainMenu") != null && Find("CreditsPanel") == null && Application.quit);
        Application.quit = false;
        Run("press NewGame");
        Assert.Equal(0, Hero.position.x);
        Assert.True(Find("Level0") != null && Find("Level1") == null);
    }

    [Fact]
    public void KeysWalkClampedAndFacing()
    {
        Run("press NewGame", "hold 1", "wait 9");
        Assert.Equal(0.5f, Hero.position.x, 3);
        Assert.Equal(-0.9f, Hero.position.y);
        Assert.False(Hero.GetComponent<SpriteRenderer>().flipX);
        Assert.Equal(1, Hero.GetComponent<Animator>().floats["MoveMagn"]);
        Run("hold -1", "wait 300");
        Assert.Equal(-6.3f, Hero.position.x);
        Assert.True(Hero.GetComponent<SpriteRenderer>().flipX);
    }

    [Fact]
    public void ClickWalksKeyCancelsHighClickIgnored()
    {
        Run("press NewGame", Click(-2, -1), "wait 60");
        Assert.InRange(Hero.position.x, -2.2f, -1.8f);
        Run(Click(2, -1), "wait 10", "hold 1", "hold 0", "wait 10");
        float x = Hero.position.x;
        Assert.True(x < 0);
        Run(Click(-5, 1.5f), "wait 10");
        Assert.Equal(x, Hero.position.x);
    }

    [Fact]
    public void PauseContinueAndMainMenu()
    {
        Run("press NewGame", "key Escape", "hold 1", "wait 5");
        Assert.True(Motherbase.paused && Find("Pause") != null);
        Assert.Equal(0, Hero.position.x);
        Run("press Continue");
        Assert.True(Hero.position.x > 0 && !Motherbase.paused);
        Run("key Escape", "press MainMenu", "hold 0");
        Assert.True(Find("Menu") != null && !Motherbase.paused);
        Run("press NewGame");
        Assert.Equal(0, Hero.position.x);
    }

    [Fact]
    public void WindowShinesEveryTenSeconds()
    {
        Run("press NewGame", "wait 498");
        Dictionary<string, int> triggers = Find("Window").GetComponent<Animator>().triggers;
        Assert.Empty(triggers);
        Run("wait 1");
        Assert.Equal(1, triggers["Shine"]);
        Run("wait 500");
        Assert.Equal(2, triggers["Shine"]);
    }

    [Fact]
    public void StepPlaysFootstep()
    {
        Run("press NewGame");
        Object.FindObjectOfType<Locomotion>().Step();
        Assert.Equal(1, Hero.GetComponent<AudioSource>().plays);
    }

    [Fact]
    public void TalkByClickAndByKey()
    {
        Talk();
        Assert.True(Motherbase.speaking);
        Assert.Equal(0, Find("Lines").GetComponent<RectTransform>().anchoredPosition.y);
        Assert.Equal(new[] { "Hello.", "Any work for me?", "Bye." }, new[] { Line(0), Line(1), Line(2) });
        float x = Hero.position.x;
        Run("hold -1", "wait 5", "hold 0", "press Line2", "key E");
        Assert.Equal(x, Hero.position.x);
        Assert.True(Motherbase.speaking);
    }

    [Fact]
    public void ChooseLines()
    {
        Talk();
        Run("point Line1");
        Assert.True(Find("Line1").GetComponent<LineButton>().hover_object.activeSelf);
        Run("point Line0");
        Assert.False(Find("Line1").GetComponent<LineButton>().hover_object.activeSelf);
        Run("press Line1", "press Line1");
        Assert.Equal(new List<int> { 0 }, Motherbase.current_quests);
        // Following lines: an active non-exit line never takes the third slot.
        Run("press Line0");
        Assert.Equal(new[] { "Nice weather.", "What is this place?", "Bye." }, new[] { Line(0), Line(1), Line(2) });
        Run("press Line2", "key E", "press Line1");
        Assert.Equal(new List<int> { 0 }, Motherbase.current_quests);
        Run("press Line2");
        Assert.False(Motherbase.speaking);
        Assert.Equal(-200, Find("Lines").GetComponent<RectTransform>().anchoredPosition.y);
        Object.FindObjectOfType<LinesBackground>().LoadLines(new[] { 2, 5 }, true);
        Assert.Null(Find("Line0"));
    }

    [Fact]
    public void DoorLeadsToOtherLocationAndBack()
    {
        Run("press NewGame", Click(-4, -0.5f), "wait 70");
        Transform hero = Hero;
        while (Motherbase.location_id == 0) Run("wait 1");
        Assert.Equal(0.9f, hero.localScale.x, 3);
        Assert.Equal(-0.25f, hero.position.y, 3);
        Run("wait 1");
        Assert.True(Find("Level1") != null && Find("Level0") == null);
        Assert.Equal(-6.3f, Hero.position.x);
        Run("key E", "wait 60");
        Assert.True(Find("Level0") != null && Find("Level1") == null);
    }

    [Fact]
    public void JournalListsCurrentQuests()
    {
        Run("press NewGame", "key Q", "press Journal", "hold 1", "wait 3");
        Assert.Equal("Lost key", Find("Quest0").GetComponent<Text>().text);
        Assert.Null(Find("Quest1"));
        Assert.Equal(0, Hero.position.x);
        Run("press Quest0");
        Assert.Equal("Find the guard's key by the window.", Find("Desc").GetComponent<Text>().text);
        Run("press Close");
        Assert.True(Find("Book") == null && Hero.position.x > 0);
    }

    [Fact]
    public void MarkerFollowsCurrentQuests()
    {
        Talk();
        Assert.Null(Find("Marker0"));
        Run("press Line1");
        Assert.NotNull(Find("Marker0"));
        Run(Click(-1, 3));
        Assert.Null(Find("Marker0"));
    }

    [Fact]
    public void CompletingQuestPaysAndTriggersEvent()
    {
        Talk();
        Run("press Line1", "press Line2", Click(-1, 3));
        Assert.Equal((10, 1, 2), (Motherbase.money, Motherbase.karma, Motherbase.time));
        Assert.Equal(20, Find("Location0").transform.position.y);
        Assert.True(Object.FindObjectOfType<QuestDB>().quests[1].avialable);
        Assert.False(Object.FindObjectOfType<QuestDB>().quests[0].avialable);
        Run("key E");
        Assert.Equal("Shall we take a walk?", Line(1));
    }

    [Fact]
    public void SpecialEventsSwapLocationsAndEnd()
    {
        Run("press NewGame");
        SpecialEvents events = Object.FindObjectOfType<SpecialEvents>();
        events.LaunchEvent(1);
        Run("wait 1");
        events.LaunchEvent(2);
        Run("wait 1");
        Assert.Equal(new[] { 20f, 40f, 0f }, new[] { Find("Location0").transform.position.y, Find("Location0_Dialog").transform.position.y, Find("Location0_Evening").transform.position.y });
        events.LaunchEvent(3);
        Run("wait 1");
        Assert.True(Find("End") != null && Motherbase.paused);
    }
}

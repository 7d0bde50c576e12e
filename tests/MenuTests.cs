// Jobs 1-5 and 17: the menu, its buttons, the offer wall and money.
using System.Linq;
using com.tapjoy;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks the menu scene and what outlasts it: the theme and the hidden loading panel at start, one
/// location and one audio manager after a trip to the game and back, the rating stars and the links
/// they open, button positions scaled by the screen's aspect, offer wall balance turned into coins,
/// and money kept in PlayerPrefs across scenes and across fresh runs.
/// </summary>
public class MenuTests : GameTest
{
    [Fact]
    public void MenuStartHidesLoadingAndKeepsOneLocation()
    {
        Assert.Contains("[sound] menu_theme", started);
        Assert.False(Find("LoadingPanel").activeSelf);
        // Going to the game and back must not add a second location or a second audio manager.
        Do("call LoadingManager LoadSceneAsync Game", "call GM Menu", "wait 1");
        Assert.Single(EngineHost.SceneObjects, o => o.name == "Location(Clone)");
        Assert.Single(Object.FindObjectsOfType<AudioManager>());
    }

    [Fact]
    public void PlayLoadsGameWithMusicAndMoney()
    {
        // The play button's click, then the frame at whose end the scene loads.
        LoadingManager.Instance.LoadSceneAsync("Game");
        // The loading panel shows as soon as the load is asked for, before the scene changes.
        Assert.True(Find("LoadingPanel").activeSelf);
        string output = Do("wait 1");
        Assert.Contains("[sound] game_theme", output);
        Assert.NotNull(GM.Inst);
        Assert.Equal("0", TextOf("Money"));
    }

    [Fact]
    public void RatingLightsStarsAndOpensMailOrStore()
    {
        Do("call RatePanel SetActive true");
        string mail = Do("call RatePanel RateAsButton 3");
        Assert.Contains("[url] mailto:contact08@mail.example?subject=Cafe&body=I rate this game at 3", mail);
        // A rating of 3 lights the first three stars and hides their off images; closing the panel
        // puts every star out.
        Assert.Equal(new[] { true, true, true, false, false }, Enumerable.Range(0, 5).Select(i => Find("StarOn" + i).activeSelf));
        Assert.False(Find("StarOff0").activeSelf);
        Assert.Contains("[url] market://details?id=com.lanridor.cafe", Do("call RatePanel RateAsButton 5"));
        Do("call RatePanel SetActive false");
        Assert.All(Enumerable.Range(0, 5), i => Assert.False(Find("StarOn" + i).activeSelf));
    }

    [Fact]
    public void ButtonsSpreadByAspectAndCloseShowsWithPanel()
    {
        // 1280 x 720 against the design's 4:3 spreads x by 4/3.
        Assert.Equal(-4f, Find("PlayBtn").transform.position.x, 3);
        Screen.width = 960;
        Do("key U");
        // After the width change, key U lays the buttons out again; 960 by 720 is 4:3 itself, so x
        // is not spread and stays at -3.
        Assert.Equal(-3f, Find("PlayBtn").transform.position.x, 3);
        Screen.width = 1280;
        Assert.False(Find("CloseBtn").activeSelf);
        Do("call RatePanel SetActive true");
        Assert.True(Find("CloseBtn").activeSelf);
        Do("call RatePanel SetActive false");
        Assert.False(Find("CloseBtn").activeSelf);
    }

    [Fact]
    public void OfferWallRiseBecomesCoinsOnce()
    {
        Do("resume");
        // Only a balance above the highest one seen becomes coins: 30 adds 30, a drop to 20 or 25
        // adds nothing even across pause and resume, and 45 adds only the 15 over 30.
        Tapjoy.setCurrencyBalance(30);
        Do("wait 1.5");
        Assert.Equal(30, Money);
        Do("wait 2");
        Assert.Equal(30, Money);
        Tapjoy.setCurrencyBalance(20);
        Do("wait 2", "pause", "resume", "wait 2");
        Assert.Equal(30, Money);
        Tapjoy.setCurrencyBalance(25);
        Do("wait 1.5");
        Assert.Equal(30, Money);
        Tapjoy.setCurrencyBalance(45);
        Do("wait 1.5");
        Assert.Equal(45, Money);
    }

    [Fact]
    public void MoneyIsKeptAcrossScenesAndRuns()
    {
        Do("call MM FreeCoins 50", "call LoadingManager LoadSceneAsync Game", "wait 1");
        Assert.Equal("50", TextOf("Money"));
        Do("call GM FreeCoins 10");
        Assert.Equal("60", TextOf("Money"));
        // The new run reads the same prefs file, so the 60 coins are still there.
        Restart();
        Do("call LoadingManager LoadSceneAsync Game", "wait 1");
        Assert.Equal("60", TextOf("Money"));
    }
}

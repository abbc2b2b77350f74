// Job 3: the menu. The header opens and closes it; language and difficulty panels with back; the tutorial
// from the menu; share and the three links.
using UnityEngine;
using Xunit;

/// <summary>
/// One session walks through every panel in turn, so each step starts from the section the step
/// before left: Menu, MenuLanguage and back, MenuDifficult and back, Tutorial, the links, then
/// Home.
/// </summary>
public class MenuTests
{
    [Fact]
    public void MenuOpensSetsLanguageAndDifficultyShowsTutorialAndLinks()
    {
        Session s = Harness.LaunchHome();
        HUD hud = HUD.Instance;
        Home home = GameObject.Find("Home").GetComponent<Home>();
        // The profile button's height is read before the menu opens, so the check after opening
        // can show that it moved up from its Home position.
        float profileY = hud.profileButton.transform.position.y;

        // Open: profile button leaves, Home buttons stop answering.
        string o = s.Run("click menuButton", "wait 1.5", "show hudMenu");
        Assert.Equal(GameSection.Menu, hud.getSection());
        Assert.True(hud.hudMenu.gameObject.activeSelf);
        Assert.False(home.buttonPlay.GetComponent<tk2dButton>().enabled);
        Assert.False(home.buttonConciert.GetComponent<tk2dButton>().enabled);
        Assert.True(hud.profileButton.transform.position.y > profileY);
        Assert.Contains("main/languageButton/languageTitle: Language", o);
        Assert.Contains("main/contactButton/contactTitle: Contact us", o);
        // While the menu is open, the header icon is a different glyph from Home's; the check
        // after the close shows it switch back.
        Assert.Contains("menuButton/menuIcon: \uE88F", s.Run("show HUD"));

        // Language: Portuguese re-texts the menu and Home; back returns to the menu list.
        o = s.Run("click languageButton", "wait 0.5", "click portuguesButton", "show hudMenu", "show Home");
        Assert.Equal(GameSection.MenuLanguage, hud.getSection());
        // The language code is stored as soon as the button is tapped, before any back step.
        Assert.Equal("PR", PlayerPrefs.GetString("language"));
        Assert.Contains("main/languageButton/languageTitle: Idioma", o);
        Assert.Contains("languageSelectedTitle: Português", o);
        Assert.Contains("main/tutorialButton/tutorialTitle: Tutorial", o);
        Assert.Contains("buttonPlay/buttonTitlePlay0: Partida rápida", o);
        Assert.Contains("buttonConciert/buttonTitleConciert0: Shows", o);
        // In a sub-panel the header button works as back: the section returns to Menu, and the
        // menu does not close.
        s.Run("click menuButton", "wait 0.5");
        Assert.Equal(GameSection.Menu, hud.getSection());
        // English is set again so the later checks of English titles, such as Hard, hold.
        o = s.Run("click languageButton", "wait 0.5", "click englishButton", "click menuButton", "wait 0.5", "show hudMenu");
        Assert.Contains("main/languageButton/languageTitle: Language", o);

        // Difficulty: stored and shown; back.
        o = s.Run("click difficultyButton", "wait 0.5", "click hardButton", "show hudMenu");
        Assert.Equal(GameSection.MenuDifficult, hud.getSection());
        // The stored difficulty is an integer: hard stores 3 and easy stores 1.
        Assert.Equal(3, PlayerPrefs.GetInt("difficult"));
        Assert.Contains("difficultySelectedTitle: Hard", o);
        s.Run("click easyButton", "click menuButton", "wait 0.5");
        Assert.Equal(1, PlayerPrefs.GetInt("difficult"));
        Assert.Equal(GameSection.Menu, hud.getSection());

        // Tutorial from the menu; its close returns to the menu.
        o = s.Run("click tutorialButton", "wait 1", "show Tutorial");
        Assert.Equal(GameSection.Tutorial, hud.getSection());
        Assert.True(hud.isTutorial());
        Assert.Contains("tutorialTitle: Tutorial", o);
        // Two right arrows reach the third page, which holds the finish button; a tutorial opened
        // from the menu ends back on Menu, with the menu panel still active.
        s.Run("click arrowRight", "click arrowRight", "wait 0.5", "click tutorialFinishButton", "wait 1");
        Assert.False(hud.isTutorial());
        Assert.Equal(GameSection.Menu, hud.getSection());
        Assert.True(hud.hudMenu.gameObject.activeSelf);

        // Share and the links.
        o = s.Run("click shareButton", "click contactButton", "click policiesButton", "click conditionsButton");
        Assert.Contains("FB.ShareLink", o);
        Assert.Contains("OpenURL http://game.example/contactgame", o);
        Assert.Contains("OpenURL http://game.example/policiesgame", o);
        Assert.Contains("OpenURL http://game.example/conditionsgame", o);

        // Close: Home buttons answer again.
        s.Run("click menuButton", "wait 1.5");
        Assert.Equal(GameSection.Home, hud.getSection());
        Assert.False(hud.hudMenu.gameObject.activeSelf);
        Assert.True(home.buttonPlay.GetComponent<tk2dButton>().enabled);
        Assert.Contains("menuButton/menuIcon: \uEA0D", s.Run("show HUD"));
        s.AssertNoErrors();
    }
}

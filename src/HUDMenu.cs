/*
 * Builds and runs an in-game settings menu made of a main list and two slide-in panels, one for
 * language and one for difficulty. Start sizes the panels, buttons and fonts from the screen size
 * and reads the stored language and difficulty from PlayerPrefs. It then hides everything and
 * deactivates the object. showMenu reactivates it and grows the background with DOTween scale
 * tweens; once the first tween ends, Update raises the title alphas a little each frame. closeMenu
 * sets the alphas to 1 and lets Update lower them until the object deactivates itself. The flags
 * showMenuTitle and hideMenuTitle are the state shared between these calls and Update, and the
 * panel methods clear or set them to pause and resume the fade.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class HUDMenu : MonoBehaviour {

    public Camera HUDCamera;
    public GameObject menuOption;
    public GameObject[] menuOptions;

    public RectTransform main;
    public RectTransform languageButton;
    public Image languageSelectedButton;
    public Image languageSelectedShadowButton;
    public RectTransform difficultyButton;
    public Image difficultySelectedButton;
    public Image difficultySelectedShadowButton;
    public RectTransform tutorialButton;
    public RectTransform shareButton;
    public RectTransform contactButton;
    public RectTransform policiesButton;
    public RectTransform conditionsButton;
    public Text languageTitle;
    public Text languageSelectedTitle;
    public Text difficultyTitle;
    public Text difficultySelectedTitle;
    public Text tutorialTitle;
    public Text shareTitle;
    public Text contactTitle;
    public Text policiesTitle;
    public Text conditionsTitle;

    public RectTransform language;
    public tk2dTextMesh languageVTitle;
    public Image englishButton;
    public Image englishShadowButton;
    public Image spanishButton;
    public Image spanishShadowButton;
    public Image portuguesButton;
    public Image portuguesShadowButton;
    public Text englishTitle;
    public Text spanishTitle;
    public Text portuguesTitle;

    public RectTransform level;
    public tk2dTextMesh levelTitle;
    public Image easyButton;
    public Image easyShadowButton;
    public Image normalButton;
    public Image normalShadowButton;
    public Image hardButton;
    public Image hardShadowButton;
    public Text easyTitle;
    public Text normalTitle;
    public Text hardTitle;

    public Image backgroundMenu;

    /// <summary>
    /// World points computed once in Start through HUDCamera at depth 20, all on the top screen
    /// edge: centerScreen at screen x 0, leftScreen one full screen width to the left of it, and
    /// rightScreen at 1.5 screen widths. Sub-panels wait at rightScreen, and showing one slides it
    /// to centerScreen while main moves to leftScreen.
    /// </summary>
    private Vector3 centerScreen, leftScreen, rightScreen;
    /// <summary>
    /// Side length of the square background, set in Start to 1.3 times the screen height.
    /// </summary>
    private float backgroundSize;
    /// <summary>
    /// Read by Update each frame. While showMenuTitle is set, alphas rise; while hideMenuTitle is
    /// set, they fall.
    /// </summary>
    private bool showMenuTitle, hideMenuTitle;
    /// <summary>
    /// Plays a click on many actions, including the two selection helpers that Start itself calls.
    /// </summary>
    public AudioSource audioSource;

    /// <summary>
    /// The background's scale from the scene, captured in Start before it is shrunk to zero;
    /// showMenu tweens back up to it.
    /// </summary>
    private Vector3 defScale;

    // Use this for initialization
    void Start () {

        // Sizes the root to the screen's pixel dimensions. The insets and sizes below are all
        // derived from Screen.width and Screen.height.
        RectTransform myRectTransform = GetComponent<RectTransform>();
        
        //Set the width and height of the RectTransform to be the current screen size
        myRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Screen.width);
        myRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Screen.height);

        // posiciones de la pantalla
        centerScreen = HUDCamera.ScreenToWorldPoint(new Vector3(0f, Screen.height, 20));
        leftScreen = HUDCamera.ScreenToWorldPoint(new Vector3(-Screen.width, Screen.height, 20));
        rightScreen = HUDCamera.ScreenToWorldPoint(new Vector3(Screen.width * 1.5f, Screen.height, 20));


        // background menu
        backgroundSize = Screen.height * 1.3f;
        // The square is centred on a point near the top-left. For a 1080x1920 screen,
        // backgroundSize is 2496, the left inset is -1248 + 324 = -924 and the top inset is -1248
        // + 115.2 = -1132.8, so most of the square lies off screen.
        backgroundMenu.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, -backgroundSize / 2f + Screen.width * 0.3f, backgroundSize);
        backgroundMenu.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, -backgroundSize / 2f + Screen.height * 0.06f, backgroundSize);

        // Row size for the main list. For 1080x1920 this gives 432 by 130.56, with an offset of
        // 19.584 between rows.
        Vector2 size = new Vector2(Screen.width * 0.4f, Screen.height * 0.068f);
        float offset = size.y * 0.15f;

        // menu general
        main.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Screen.width);
        main.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Screen.height);

        languageButton.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, size.x / 5, size.x);
        // Row n sits at a top inset of size.y*n + offset*n. For 1080x1920, language is at 150.1
        // and difficulty at 300.3.
        languageButton.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, size.y + offset * 1f, size.y);

        // The selected-value badges are anchored from the right edge and sit slightly lower than
        // their rows, through the larger offset multipliers.
        languageSelectedButton.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, size.x / 6, size.x * 0.8f);
        languageSelectedButton.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, size.y + offset * 2.5f, size.y * 0.7f);

        difficultyButton.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, size.x / 5, size.x);
        difficultyButton.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, size.y * 2f + offset * 2f, size.y);

        difficultySelectedButton.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, size.x / 6, size.x * 0.8f);
        difficultySelectedButton.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, size.y * 2f + offset * 3.5f, size.y * 0.7f);

        tutorialButton.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, size.x / 5, size.x);
        tutorialButton.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, size.y * 3f + offset * 3f, size.y);

        shareButton.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, size.x / 5, size.x);
        shareButton.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, size.y * 4f + offset * 4f, size.y);

        contactButton.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, size.x / 5, size.x);
        contactButton.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, size.y * 5f + offset * 5f, size.y);

        policiesButton.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, size.x / 5, size.x);
        // Policies and conditions are 0.8 rows tall and pushed further down by their larger
        // multipliers, which leaves a gap after contact.
        policiesButton.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, size.y * 6.5f + offset * 7.4f, size.y * 0.8f);

        conditionsButton.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, size.x / 5, size.x);
        conditionsButton.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, size.y * 7.2f + offset * 8.2f, size.y * 0.8f);

        languageTitle.text = LocalizationText.GetText("language");
        difficultyTitle.text = LocalizationText.GetText("difficulty");
        
        tutorialTitle.text = LocalizationText.GetText("tutorial");
        shareTitle.text = LocalizationText.GetText("share");
        contactTitle.text = LocalizationText.GetText("contact");
        policiesTitle.text = LocalizationText.GetText("policies");
        conditionsTitle.text = LocalizationText.GetText("conditions");
        // Only EN, ES and PR are recognised. Any other stored value leaves the label as it is, and
        // setLanguageButton at the end of Start sets it again anyway.
        switch (PlayerPrefs.GetString("language"))
        {
            case "EN": languageSelectedTitle.text = LocalizationText.GetText("english"); break;
            case "ES": languageSelectedTitle.text = LocalizationText.GetText("spanish"); break;
            case "PR": languageSelectedTitle.text = LocalizationText.GetText("portuguese"); break;
        }
        // GetInt returns 0 for a missing key, so no case matches and the label is left untouched.
        switch (PlayerPrefs.GetInt("difficult"))
        {
            case 1: difficultySelectedTitle.text = LocalizationText.GetText("easy"); break;
            case 2: difficultySelectedTitle.text = LocalizationText.GetText("normal"); break;
            case 3: difficultySelectedTitle.text = LocalizationText.GetText("hard"); break;
        }

        // Sets a uniform tk2d scale. For a width of 1080 that is about 83.08.
        languageVTitle.scale = Vector3.one * Screen.width / 13;
        levelTitle.scale = Vector3.one * Screen.width / 13;

        // Integer division: for a width of 1080, /15 gives 72, /22 gives 49, /23 gives 46 and /19
        // gives 56.
        languageTitle.fontSize = Screen.width / 15;
        languageSelectedTitle.fontSize = Screen.width / 22;
        difficultyTitle.fontSize = Screen.width / 15;
        difficultySelectedTitle.fontSize = Screen.width / 22;
        tutorialTitle.fontSize = Screen.width / 15;
        shareTitle.fontSize = Screen.width / 15;
        contactTitle.fontSize = Screen.width / 15;
        policiesTitle.fontSize = Screen.width / 23;
        conditionsTitle.fontSize = Screen.width / 23;
        englishTitle.fontSize = Screen.width / 19;
        spanishTitle.fontSize = Screen.width / 19;
        portuguesTitle.fontSize = Screen.width / 19;
        easyTitle.fontSize = Screen.width / 19;
        normalTitle.fontSize = Screen.width / 19;
        hardTitle.fontSize = Screen.width / 19;

        // Laid out first and then hidden; showMenu re-centres and reactivates it.
        main.gameObject.SetActive(false);

        // menu lenguaje
        language.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Screen.width);
        language.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Screen.height);
        // The title is placed at 86% of the screen height, then its z is replaced with the
        // language panel's z so it sits at the panel's depth.
        languageVTitle.transform.position = HUDCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height * 0.86f, 0));
        languageVTitle.transform.position = new Vector3(languageVTitle.transform.position.x, languageVTitle.transform.position.y, language.transform.position.z);

        // A new row size for both sub-panels. For 1080x1920 this is 810 by 115.2 with an offset of
        // 38.4, which puts the first option at a top inset of 345.6 + 57.6 = 403.2.
        size = new Vector2(Screen.width * 0.75f, Screen.height * 0.06f);
        offset = size.y / 3;

        englishButton.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
        englishButton.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);
        englishButton.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, size.y * 3f + offset * 1.5f, size.y);

        spanishButton.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
        spanishButton.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);
        spanishButton.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, size.y * 4f + offset * 2.5f, size.y);

        portuguesButton.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
        portuguesButton.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);
        portuguesButton.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, size.y * 5f + offset * 3.5f, size.y);

        // All option highlights start fully transparent; setLanguageButton and setLevelButton
        // raise only the chosen pair to alpha 1.
        englishButton.color = new Color(englishButton.color.r, englishButton.color.g, englishButton.color.b, 0f);
        englishShadowButton.color = new Color(englishShadowButton.color.r, englishShadowButton.color.g, englishShadowButton.color.b, 0f);

        spanishButton.color = new Color(spanishButton.color.r, spanishButton.color.g, spanishButton.color.b, 0f);
        spanishShadowButton.color = new Color(spanishShadowButton.color.r, spanishShadowButton.color.g, spanishShadowButton.color.b, 0f);

        portuguesButton.color = new Color(portuguesButton.color.r, portuguesButton.color.g, portuguesButton.color.b, 0f);
        portuguesShadowButton.color = new Color(portuguesShadowButton.color.r, portuguesShadowButton.color.g, portuguesShadowButton.color.b, 0f);

        language.gameObject.SetActive(false);

        // level lenguaje
        level.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Screen.width);
        level.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Screen.height);
        levelTitle.transform.position = HUDCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height * 0.86f, 0));
        levelTitle.transform.position = new Vector3(languageVTitle.transform.position.x, languageVTitle.transform.position.y, language.transform.position.z);

        // Reuses the language panel's size and offset, so the difficulty rows line up with the
        // language rows.
        easyButton.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
        easyButton.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);
        easyButton.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, size.y * 3f + offset * 1.5f, size.y);

        normalButton.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
        normalButton.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);
        normalButton.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, size.y * 4f + offset * 2.5f, size.y);

        hardButton.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
        hardButton.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);
        hardButton.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, size.y * 5f + offset * 3.5f, size.y);

        easyButton.color = new Color(easyButton.color.r, easyButton.color.g, easyButton.color.b, 0f);
        easyShadowButton.color = new Color(easyShadowButton.color.r, easyShadowButton.color.g, easyShadowButton.color.b, 0f);

        normalButton.color = new Color(normalButton.color.r, normalButton.color.g, normalButton.color.b, 0f);
        normalShadowButton.color = new Color(normalShadowButton.color.r, normalShadowButton.color.g, normalShadowButton.color.b, 0f);

        hardButton.color = new Color(hardButton.color.r, hardButton.color.g, hardButton.color.b, 0f);
        hardShadowButton.color = new Color(hardShadowButton.color.r, hardShadowButton.color.g, hardShadowButton.color.b, 0f);

        level.gameObject.SetActive(false);

        // animacion background
        defScale = backgroundMenu.transform.localScale;
        backgroundMenu.transform.localScale = Vector3.zero;

        // The rest of Start still runs after the object is deactivated, so the texts and
        // selections below are applied to the hidden menu.
        gameObject.SetActive(false);

        languageVTitle.text = LocalizationText.GetText("language");
        englishTitle.text = LocalizationText.GetText("english");
        spanishTitle.text = LocalizationText.GetText("spanish");
        portuguesTitle.text = LocalizationText.GetText("portuguese");

        languageTitle.text = LocalizationText.GetText("language");
        difficultyTitle.text = LocalizationText.GetText("difficulty");
        tutorialTitle.text = LocalizationText.GetText("tutorial");
        shareTitle.text = LocalizationText.GetText("share");
        contactTitle.text = LocalizationText.GetText("contact");
        policiesTitle.text = LocalizationText.GetText("policies");
        conditionsTitle.text = LocalizationText.GetText("conditions");

        levelTitle.text = LocalizationText.GetText("difficulty");
        easyTitle.text = LocalizationText.GetText("easy");
        normalTitle.text = LocalizationText.GetText("normal");
        hardTitle.text = LocalizationText.GetText("hard");

        // muestro botones activos
        setLanguageButton(PlayerPrefs.GetString("language"));
        setLevelButton(PlayerPrefs.GetInt("difficult"));
    }
    public void showMenu()
    {
        gameObject.SetActive(true);

        // Clearing both flags stops any fade still running from an earlier open or close before
        // the alphas are reset.
        showMenuTitle = false;
        hideMenuTitle = false;
        setVisible(languageTitle, 0, true);
        setVisible(difficultyTitle, 0, true);
        setVisible(languageVTitle, 0, true);
        setVisible(levelTitle, 0, true);
        setVisible(tutorialTitle, 0, true);
        setVisible(easyTitle, 0, true);
        setVisible(englishTitle, 0, true);
        setVisible(shareTitle, 0, true);
        setVisible(normalTitle, 0, true);
        setVisible(spanishTitle, 0, true);
        setVisible(contactTitle, 0, true);
        setVisible(hardTitle, 0, true);
        setVisible(portuguesTitle, 0, true);
        setVisible(policiesTitle, 0, true);
        setVisible(conditionsTitle, 0, true);

        setVisible(languageSelectedButton, 0, true);
        setVisible(languageSelectedShadowButton, 0, true);
        // With hide false, an alpha of 0 is added to the current value, so the two selected-value
        // labels keep whatever alpha they already had.
        setVisible(languageSelectedTitle, 0, false);
        setVisible(difficultySelectedButton, 0, true);
        setVisible(difficultySelectedShadowButton, 0, true);
        setVisible(difficultySelectedTitle, 0, false);
        

        // main starts centred and both sub-panels start parked at the right, whatever state an
        // earlier session left them in.
        main.transform.position = new Vector3(centerScreen.x, centerScreen.y, main.transform.position.z);
        language.transform.position = new Vector3(rightScreen.x, rightScreen.y, main.transform.position.z);
        level.transform.position = new Vector3(rightScreen.x, rightScreen.y, main.transform.position.z);
        main.gameObject.SetActive(true);

        backgroundMenu.gameObject.SetActive(true);
        // Two tweens run on the same transform. The first reaches 0.04 of defScale in 0.2s and its
        // completion starts the title fade. The second waits 0.2s, then grows to the full defScale
        // over 0.4s with OutExpo.
        backgroundMenu.transform.DOScale(defScale * 0.2f * 0.2f, 0.2f).OnComplete(showMenuAnimation);
        backgroundMenu.transform.DOScale(defScale, 0.4f).SetEase(Ease.OutExpo).SetDelay(0.2f);

        HUD.Instance.hideProfileButton();

    }
    /// <summary>
    /// The DOTween completion callback for the first background tween. From here on, Update begins
    /// raising the alphas.
    /// </summary>
    private void showMenuAnimation()
    {
        showMenuTitle = true;
    }
    public void closeMenu()
    {
        // Every title and badge is set to alpha 1 so that the per-frame decrements in Update start
        // from a known value.
        setVisible(languageTitle, 1, true);
        setVisible(difficultyTitle, 1, true);
        setVisible(languageVTitle, 1, true);
        setVisible(levelTitle, 1, true);
        setVisible(tutorialTitle, 1, true);
        setVisible(easyTitle, 1, true);
        setVisible(englishTitle, 1, true);
        setVisible(shareTitle, 1, true);
        setVisible(normalTitle, 1, true);
        setVisible(spanishTitle, 1, true);
        setVisible(contactTitle, 1, true);
        setVisible(hardTitle, 1, true);
        setVisible(portuguesTitle, 1, true);
        setVisible(policiesTitle, 1, true);
        setVisible(conditionsTitle, 1, true);

        setVisible(languageSelectedButton, 1, true);
        setVisible(languageSelectedShadowButton, 1, true);
        setVisible(languageSelectedTitle, 1, false);
        setVisible(difficultySelectedButton, 1, true);
        setVisible(difficultySelectedShadowButton, 1, true);
        setVisible(difficultySelectedTitle, 1, false);
        // The background swells to 1.1 times its current scale over 0.2s, then after a 0.25s delay
        // shrinks to zero over 0.4s with InExpo.
        backgroundMenu.transform.DOScale(backgroundMenu.transform.localScale * 1.1f, 0.2f);
        backgroundMenu.transform.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InExpo).SetDelay(0.25f);
        showMenuTitle = false;
        hideMenuTitle = true;
    }
    void Update()
    {
        // showMenuAnimation sets this flag once the first background tween ends. It stays set
        // until closeMenu, showLanguages or showDifficults clears it (closing a submenu sets it
        // again), so alphas keep climbing past 1 while the menu is open.
        if (showMenuTitle)
        {
            // Each item has its own step size, so the items appear one after another. The steps
            // are applied per frame and are not scaled by time, so the fade takes longer at lower
            // frame rates.
            setVisible(languageTitle, 0.09f);
            setVisible(difficultyTitle, 0.08f);
            setVisible(languageVTitle, 0.08f);
            setVisible(levelTitle, 0.08f);
            setVisible(tutorialTitle, 0.07f);

            setVisible(languageSelectedButton, 0.08f);
            setVisible(languageSelectedShadowButton, 0.08f);
            setVisible(languageSelectedTitle, 0.08f);
            setVisible(difficultySelectedButton, 0.05f);
            setVisible(difficultySelectedShadowButton, 0.05f);
            setVisible(difficultySelectedTitle, 0.05f);

            setVisible(easyTitle, 0.07f);
            setVisible(englishTitle, 0.07f);
            setVisible(shareTitle, 0.06f);
            setVisible(normalTitle, 0.06f);
            setVisible(spanishTitle, 0.06f);
            setVisible(contactTitle, 0.055f);
            setVisible(hardTitle, 0.055f);
            setVisible(portuguesTitle, 0.055f);
            setVisible(policiesTitle, 0.05f);
            setVisible(conditionsTitle, 0.045f);

            // Starting from 0 at 0.08 per frame, difficultyTitle passes 0.8 after about 11 frames.
            // From then on, showMenuDelegate is called on every frame while the flag stays set.
            if (difficultyTitle.color.a > 0.8f)
            {
                showMenuDelegate();
            }
        }
        if (hideMenuTitle)
        {
            // The larger steps near the bottom of the list make those items vanish first.
            setVisible(languageTitle, -0.05f);
            setVisible(difficultyTitle, -0.06f);
            setVisible(languageVTitle, -0.065f);
            setVisible(levelTitle, -0.065f);
            setVisible(tutorialTitle, -0.065f);
            setVisible(easyButton, -0.065f);
            setVisible(easyShadowButton, -0.065f);
            setVisible(easyTitle, -0.065f);
            setVisible(englishTitle, -0.065f);
            setVisible(shareTitle, -0.07f);
            setVisible(normalButton, -0.07f);
            setVisible(normalShadowButton, -0.07f);
            setVisible(normalTitle, -0.07f);

            setVisible(languageSelectedButton, -0.06f);
            setVisible(languageSelectedShadowButton, -0.06f);
            setVisible(languageSelectedTitle, -0.06f);
            setVisible(difficultySelectedButton, -0.07f);
            setVisible(difficultySelectedShadowButton, -0.07f);
            setVisible(difficultySelectedTitle, -0.07f);

            setVisible(spanishTitle, -0.07f);
            setVisible(contactTitle, -0.075f);
            setVisible(hardButton, -0.075f);
            setVisible(hardShadowButton, -0.075f);
            setVisible(hardTitle, -0.075f);
            setVisible(portuguesTitle, -0.075f);
            setVisible(policiesTitle, -0.08f);
            setVisible(conditionsTitle, -0.09f);

            // languageTitle has the smallest step (0.05), so starting from 1 it reaches 0 after
            // about 20 frames, after the others. That triggers the final deactivation.
            if (languageTitle.color.a <= 0)
            {
                closeMenuDelegate();
            }
        }
    }
    void showMenuDelegate()
    {

    }
    /// <summary>
    /// Clears both flags and deactivates main and this object. Deactivation stops Update from being
    /// called, so the fade ends here.
    /// </summary>
    void closeMenuDelegate()
    {
        hideMenuTitle = false; 
        showMenuTitle = false;

        main.gameObject.SetActive(false);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Slides main off to the left and the language panel into view over 0.3s. Both fade flags are
    /// cleared, so titles keep their current alpha during the slide; closeLanguages resumes the
    /// fade-in.
    /// </summary>
    public void showLanguages()
    {
        // Shows the header for the language section; the two bool arguments are passed on
        // unchanged.
        HUD.Instance.showHeader(GameSection.MenuLanguage, false, true);
        hideMenuTitle = false; showMenuTitle = false;
        language.gameObject.SetActive(true);
        main.transform.DOMove(new Vector3(leftScreen.x, leftScreen.y, main.transform.position.z), 0.3f);
        language.transform.DOMove(new Vector3(centerScreen.x, centerScreen.y, main.transform.position.z), 0.3f);
        // Refreshes the highlight from the stored language, in case it changed while the panel was
        // hidden.
        setLanguageButton(PlayerPrefs.GetString("language"));
        audioSource.Play();
    }

    /// <summary>
    /// Reverses the slide in showLanguages. Setting showMenuTitle resumes the per-frame alpha
    /// increase on the main titles. The language panel stays active, parked at the right.
    /// </summary>
    public void closeLanguages()
    {
        main.transform.DOMove(new Vector3(centerScreen.x, centerScreen.y, main.transform.position.z), 0.3f);
        language.transform.DOMove(new Vector3(rightScreen.x, rightScreen.y, main.transform.position.z), 0.3f);
        showMenuTitle = true;
        audioSource.Play();
    }
    /// <summary>
    /// updateText runs first because it switches LocalizationText to the new language. That way the
    /// selected-language label written by setLanguageButton is already in the new language.
    /// </summary>
    public void setLanguageAll(string newLanguage)
    {
        updateText(newLanguage);
        setLanguageButton(newLanguage);
    }
    /// <summary>
    /// Resets all three options, then lights the one for newLanguage. For "ES", the Spanish button
    /// and its shadow go to alpha 1 and the Spanish title turns blue. An unrecognised code leaves
    /// every option reset and the selected label unchanged.
    /// </summary>
    void setLanguageButton(string newLanguage)
    {
        // oculto los inactivos
        hideLanguages();
        // muestro y enceindo los activos
        switch (newLanguage)
        {
            case "EN":
                setVisible(englishButton, 1, true);
                setVisible(englishShadowButton, 1, true);
                // The highlight colour is RGB 36/54/160 out of 255. hideLanguages turns unselected
                // titles back to white.
                englishTitle.color = new Color(36f/255f, 54f/255f, 160f/255f, 1);
                languageSelectedTitle.text = LocalizationText.GetText("english");
            break;
            case "ES":
                setVisible(spanishButton, 1, true);
                setVisible(spanishShadowButton, 1, true);
                spanishTitle.color = new Color(36f/255f, 54f/255f, 160f/255f, 1);
                languageSelectedTitle.text = LocalizationText.GetText("spanish");
            break;
            case "PR":
                setVisible(portuguesButton, 1, true);
                setVisible(portuguesShadowButton, 1, true);
                portuguesTitle.color = new Color(36f/255f, 54f/255f, 160f/255f, 1);
                languageSelectedTitle.text = LocalizationText.GetText("portuguese");
            break;
        }
        audioSource.Play();
    }
    /// <summary>
    /// Works the same way as setLanguageButton, but for difficulty levels 1 to 3. The missing-key
    /// value 0 or any other number leaves all three reset and the selected label unchanged.
    /// </summary>
    void setLevelButton(int newLevel)
    {
        // oculto los inactivos
        hideLevels();
        // muestro y enceindo los activos
        switch (newLevel)
        {
            case 1:
                setVisible(easyButton, 1, true);
                setVisible(easyShadowButton, 1, true);
                easyTitle.color = new Color(36f/255f, 54f/255f, 160f/255f, 1);
                difficultySelectedTitle.text = LocalizationText.GetText("easy");
            break;
            case 2:
                setVisible(normalButton, 1, true);
                setVisible(normalShadowButton, 1, true);
                normalTitle.color = new Color(36f/255f, 54f/255f, 160f/255f, 1);
                difficultySelectedTitle.text = LocalizationText.GetText("normal");
            break;
            case 3:
                setVisible(hardButton, 1, true);
                setVisible(hardShadowButton, 1, true);
                hardTitle.color = new Color(36f/255f, 54f/255f, 160f/255f, 1);
                difficultySelectedTitle.text = LocalizationText.GetText("hard");
            break;
        }
        audioSource.Play();
    }
    /// <summary>
    /// Sets every language button and shadow to alpha 0 and every title to white, so that only one
    /// option stays lit after setLanguageButton.
    /// </summary>
    void hideLanguages()
    {
        setVisible(englishButton, 0, true);setVisible(englishShadowButton, 0, true);
        englishTitle.color = Color.white;
        setVisible(spanishButton, 0, true);setVisible(spanishShadowButton, 0, true);
        spanishTitle.color = Color.white;
        setVisible(portuguesButton, 0, true);setVisible(portuguesShadowButton, 0, true);
        portuguesTitle.color = Color.white;
    }
    void hideLevels()
    {
        setVisible(easyButton, 0, true); setVisible(easyShadowButton, 0, true);
        easyTitle.color = Color.white;
        setVisible(normalButton, 0, true); setVisible(normalShadowButton, 0, true);
        normalTitle.color = Color.white;
        setVisible(hardButton, 0, true); setVisible(hardShadowButton, 0, true);
        hardTitle.color = Color.white;
    }
    /// <summary>
    /// With hide true, alpha is set outright; with hide false, it is added to the current alpha,
    /// and this code does not clamp the result. For example, 0.5 with a step of 0.09 becomes 0.59,
    /// and a step of -0.065 from 0.05 becomes -0.015. The Text and tk2dTextMesh overloads below
    /// follow the same rule.
    /// </summary>
    void setVisible(Image image, float alpha, bool hide = false)
    {
        if (hide)
        {
            image.color = new Color(image.color.r, image.color.g, image.color.b, alpha);
        }
        else
        {
            image.color = new Color(image.color.r, image.color.g, image.color.b, image.color.a + alpha);
        }
    }
    void setVisible(Text title, float alpha, bool hide = false)
    {
        if (hide)
        {
            title.color = new Color(title.color.r, title.color.g, title.color.b, alpha);
        }
        else
        {
            title.color = new Color(title.color.r, title.color.g, title.color.b, title.color.a + alpha);
        }
    }
    void setVisible(tk2dTextMesh title, float alpha, bool hide = false)
    {
        if (hide)
        {
            title.color = new Color(title.color.r, title.color.g, title.color.b, alpha);
        }
        else
        {
            title.color = new Color(title.color.r, title.color.g, title.color.b, title.color.a + alpha);
        }
    }

    /// <summary>
    /// Mirrors showLanguages for the difficulty panel: it pauses the fade, slides main left and the
    /// level panel to the centre, and re-highlights the stored level.
    /// </summary>
    public void showDifficults()
    {
        HUD.Instance.showHeader(GameSection.MenuDifficult, false, true);
        hideMenuTitle = false; showMenuTitle = false;
        level.gameObject.SetActive(true);
        main.transform.DOMove(new Vector3(leftScreen.x, leftScreen.y, main.transform.position.z), 0.3f);
        level.transform.DOMove(new Vector3(centerScreen.x, centerScreen.y, main.transform.position.z), 0.3f);
        setLevelButton(PlayerPrefs.GetInt("difficult"));
        audioSource.Play();
    }

    /// <summary>
    /// Slides the difficulty panel back to the right and resumes the main-title fade-in.
    /// </summary>
    public void closeDifficults()
    {
        main.transform.DOMove(new Vector3(centerScreen.x, centerScreen.y, main.transform.position.z), 0.3f);
        level.transform.DOMove(new Vector3(rightScreen.x, rightScreen.y, main.transform.position.z), 0.3f);
        showMenuTitle = true;
        audioSource.Play();
    }

    /// <summary>
    /// Highlights the level and stores it. setLevelButton does not read PlayerPrefs, so calling it
    /// before the value is saved still shows the new level.
    /// </summary>
    public void setLevel(int newLevel)
    {
        setLevelButton(newLevel);
        updateLevel(newLevel);
    }
    /// <summary>
    /// Starts the fade-out through closeMenu, which deactivates this object after the fade, and
    /// then hands over to HUD's tutorial with the argument 1.
    /// </summary>
    public void showTutorial()
    {
        closeMenu();
        HUD.Instance.showTutorial(1);
        audioSource.Play();
    }
    /// <summary>
    /// Reopens the menu through showMenu, which resets the alphas and positions and replays the
    /// opening tweens.
    /// </summary>
    public void closeTutorial()
    {
        showMenu();
        audioSource.Play();
    }
    /// <summary>
    /// Sharing is delegated entirely to DBFacade.Instance.shareFB.
    /// </summary>
    public void share()
    {
        DBFacade.Instance.shareFB();
        audioSource.Play();
    }
    /// <summary>
    /// This and the two handlers below open a fixed web page through Application.OpenURL, after
    /// playing the click.
    /// </summary>
    public void contact()
    {
        audioSource.Play();
        Application.OpenURL("http://game.example/contactgame");
    }
    public void policities()
    {
        audioSource.Play();
        Application.OpenURL("http://game.example/policiesgame");
    }
    public void conditions()
    {
        audioSource.Play();
        Application.OpenURL("http://game.example/conditionsgame");
    }
    /// <summary>
    /// Saves the language code, switches LocalizationText and lets GameManager refresh its own
    /// texts, then reloads every label in this menu. The selected-language label is left for
    /// setLanguageButton, which setLanguageAll calls next.
    /// </summary>
    void updateText(string newLanguage)
    {
        PlayerPrefs.SetString("language", newLanguage);
        LocalizationText.SetLanguage(newLanguage);

        GameManager.Instance.updateText();

        languageVTitle.text = LocalizationText.GetText("language");
        englishTitle.text = LocalizationText.GetText("english");
        spanishTitle.text = LocalizationText.GetText("spanish");
        portuguesTitle.text = LocalizationText.GetText("portuguese");

        languageTitle.text = LocalizationText.GetText("language");
        difficultyTitle.text = LocalizationText.GetText("difficulty");
        tutorialTitle.text = LocalizationText.GetText("tutorial");
        shareTitle.text = LocalizationText.GetText("share");
        contactTitle.text = LocalizationText.GetText("contact");
        policiesTitle.text = LocalizationText.GetText("policies");
        conditionsTitle.text = LocalizationText.GetText("conditions");

        easyTitle.text = LocalizationText.GetText("easy");
        normalTitle.text = LocalizationText.GetText("normal");
        hardTitle.text = LocalizationText.GetText("hard");
        levelTitle.text = LocalizationText.GetText("difficulty");


        // Re-localises the selected-difficulty label from the stored level, since the level itself
        // has not changed.
        switch (PlayerPrefs.GetInt("difficult"))
        {
            case 1: difficultySelectedTitle.text = LocalizationText.GetText("easy"); break;
            case 2: difficultySelectedTitle.text = LocalizationText.GetText("normal"); break;
            case 3: difficultySelectedTitle.text = LocalizationText.GetText("hard"); break;
        }
    }
    /// <summary>
    /// Only persists the level. The visible label is updated separately by setLevelButton.
    /// </summary>
    void updateLevel(int newLevel)
    {
        PlayerPrefs.SetInt("difficult", newLevel);
    }
    /// <summary>
    /// Public refresh of the selected-difficulty label from PlayerPrefs. A stored value outside 1
    /// to 3 leaves the label unchanged.
    /// </summary>
    public void updateDificulty()
    {

        switch (PlayerPrefs.GetInt("difficult"))
        {
            case 1: difficultySelectedTitle.text = LocalizationText.GetText("easy"); break;
            case 2: difficultySelectedTitle.text = LocalizationText.GetText("normal"); break;
            case 3: difficultySelectedTitle.text = LocalizationText.GetText("hard"); break;
        }
    }
}

/*
 * Runs the game's persistent top-level interface: the header's menu, profile and pause buttons,
 * the menu background, a loading screen, an ads banner and links to the sub-panels that hold each
 * screen's content. Awake keeps one instance across scene loads and lays out every element from
 * fractions of the screen size. Each header button has an on-screen and an off-screen position,
 * and DOTween slides it between them. The current GameSection decides both the header icon and
 * what the menu button does. The profile photo is downloaded, resized on the GPU and swapped into
 * the user image.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;


public class HUD : MonoBehaviour
{

    public Camera HUDCamera;

    public GameObject menuButton;
    public SpriteRenderer profileButton;
    public tk2dButton pauseButton;
    public SpriteRenderer userImage;

    /// <summary>
    /// Index 0 is the visible position and index 1 sits above the top edge, at 1.1 times the screen
    /// height. show(), hide() and showHeader tween between the two.
    /// </summary>
    private Vector3[] defPosMenuButton = new Vector3[2];
    private Vector3[] defPosProfileButton = new Vector3[2];

    /// <summary>
    /// Holds the icon chosen by showHeader so that showHeaderDelegate can apply it later, once the
    /// icon has shrunk to nothing.
    /// </summary>
    public string newIcon;

    public SpriteRenderer menuBackground;
    public tk2dTextMesh menuIcon;
    public tk2dTextMesh menuIconShadow;

    private Vector3 menuBackgroundTargetSize;

    /// <summary>
    /// Current screen section. menu(), showProfile and closeProfile branch on it, and showHeader is
    /// where it changes.
    /// </summary>
    public GameSection gameSection = GameSection.Home;

    public HUDProfile hudProfile;
    public HUDPlay hudPlay;
    public HUDPause hudPause;
    public HUDMenu hudMenu;
    public HUDWin hudWin;
    public HUDUpdate hudUpdate;
    public HUDGame hudGame;
    public Gallery gallery;
    public Home home;
    public HUDTutorial tutorial;

    /// <summary>
    /// Set by menu() and flipped by showMenu(); it tells showMenu whether to open or close the menu
    /// panel.
    /// </summary>
    private bool isMenuOpen = false;

    public AudioSource audioSource;
    public AdsBannerView buttonAds;
    /// <summary>
    /// The banner's visible position, taken in Awake before the banner is moved below the screen.
    /// </summary>
    private Vector3 adsDefPosition;

    public GameObject loadingScreen;
    public RectTransform loadingPanel;
    public Text loadingText;

    /// <summary>
    /// The first HUD that wakes becomes the instance. A later copy destroys its own game object.
    /// </summary>
    private static HUD _instance;

    public static HUD Instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            _instance = this;
        }

        // The HUD survives scene loads, so this one object serves every scene.
        DontDestroyOnLoad(transform.gameObject);

        prepare();

        // ScreenToWorldPoint takes screen fractions, so the layout follows any resolution, and z
        // is the distance from the camera. On a 1080 x 1920 screen the pause button lands at pixel
        // (955.8, 1814.4).
        pauseButton.transform.position = HUDCamera.ScreenToWorldPoint(new Vector3(Screen.width * 0.885f, Screen.height * 0.945f, 1));
        
        defPosMenuButton[0] = HUDCamera.ScreenToWorldPoint(new Vector3(Screen.width * 0.08f, Screen.height * 0.94f, 1));
        defPosMenuButton[1] = HUDCamera.ScreenToWorldPoint(new Vector3(Screen.width * 0.12f, Screen.height * 1.1f, 2));
        
        // The menu button starts off screen. showHeader with show set, or show(), slides it in.
        menuButton.transform.position = defPosMenuButton[1];
        menuBackground.gameObject.SetActive(false);

        defPosProfileButton[0] = HUDCamera.ScreenToWorldPoint(new Vector3(Screen.width * 0.89f, Screen.height * 0.95f, 1));
        defPosProfileButton[1] = HUDCamera.ScreenToWorldPoint(new Vector3(Screen.width * 0.89f, Screen.height * 1.1f, 1));
        
        profileButton.transform.position = defPosProfileButton[1];

        pauseButton.gameObject.SetActive(false);

        // Font size follows the width: 1080 / 22 = 49.09, which truncates to 49.
        loadingText.fontSize = (int)(Screen.width / 22f);

        // The panel is 60% of the screen width and centred, because its right inset is 0.5w − 0.3w
        // = 0.2w. A 1080-wide screen gives a 648-wide panel 216 from the right edge.
        loadingPanel.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, Screen.width * 0.5f - Screen.width * 0.6f / 2, Screen.width * 0.6f);
        loadingPanel.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, Screen.height * 0.45f, Screen.height * 0.1f);

        // This centres the text at 70% of the panel width. For a 648 panel that is 453.6 wide with
        // an inset of 97.2. It reads sizeDelta, which the calls above have just set to the panel's
        // size on that axis.
        loadingText.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, loadingPanel.sizeDelta.x * 0.5f - loadingPanel.sizeDelta.x * 0.7f / 2, loadingPanel.sizeDelta.x * 0.7f);

        loadingScreen.gameObject.SetActive(false);

        // orthographicSize is half the view height, so this is the full height in world units. The
        // banner is scaled to 1/5.9 of it: a 10-unit view and a 2-unit sprite give scale 0.85, so
        // the banner is drawn about 1.69 units tall.
        float viewHeight = HUDCamera.orthographicSize * 2;
        float spriteHeight = buttonAds.GetComponent<SpriteRenderer>().sprite.bounds.size.y;

        buttonAds.transform.localScale = new Vector3(viewHeight / spriteHeight / 5.9f, viewHeight / spriteHeight / 5.9f, 1);

        buttonAds.gameObject.transform.position = HUDCamera.ScreenToWorldPoint(new Vector3(Screen.width * 0.34f, Screen.height * 0.125f, 10));
        adsDefPosition = buttonAds.transform.position;

        // The banner is parked below the screen, at −0.2 of its height. The visible position
        // recorded above is handed to prepare.
        buttonAds.gameObject.transform.position = HUDCamera.ScreenToWorldPoint(new Vector3(Screen.width * 0.34f, -Screen.height * 0.2f, 10));
        buttonAds.prepare(adsDefPosition);

        buttonAds.gameObject.SetActive(false);

        // The photo loads only when a stored user exists. loadProfilePhoto reads the user again
        // itself.
        User user = DBFacade.Instance.getUser();

        if (user != null)
        {
            StartCoroutine(loadProfilePhoto());
        }
    }

    /// <summary>
    /// Sets the section and the header icon. With show set, both buttons slide in after 0.5 s. With
    /// animation set, the icon shrinks, its text is swapped and it grows back. Otherwise the text
    /// changes at once.
    /// </summary>
    public void showHeader(GameSection newSection, bool show = false, bool animation = false)
    {
        this.gameSection = newSection;

        string newHeaderIcon = "\uEA0D";
        float iconSize = 0.5f;

        if (show)
        {
            menuButton.transform.DOMove(defPosMenuButton[0], 1).SetEase(Ease.OutExpo).SetDelay(0.5f);
            profileButton.transform.DOMove(defPosProfileButton[0], 1).SetEase(Ease.OutExpo).SetDelay(0.5f);
        }

        // A section with no case here, such as GameConcert, keeps the defaults set above. Only
        // Home also asks the banner to show its ads.
        switch (newSection)
        {
            case GameSection.Home:
                newHeaderIcon = "\uEA0D";
                iconSize = 0.5f;

                buttonAds.showAds();

                break;

            case GameSection.ConcertCity:
            case GameSection.Concerts:
            case GameSection.ConcertDetail:
            case GameSection.ConcertPlay:

            case GameSection.QuickMatch:
            case GameSection.QuickMatchPlay:
            case GameSection.MenuLanguage:
            case GameSection.MenuDifficult:
            case GameSection.Tutorial:
            case GameSection.Leaderboard:

                newHeaderIcon = "\uEA2A";
                iconSize = 0.7f;
                break;

            case GameSection.Menu:
                newHeaderIcon = "\uE88F";
                iconSize = 0.5f;
                break;
        }

        this.newIcon = newHeaderIcon;

        // The size goes through the text mesh's own scale, while the tweens below act on the
        // transform scale, so the two don't overwrite each other.
        menuIcon.scale = Vector3.one * iconSize;
        menuIconShadow.scale = Vector3.one * iconSize;

        // Both shrinks take 0.2 s, and the text swap is hooked to the end of the shadow's shrink.
        // The grow tweens start at 0.4 s, so the icon stays invisible from 0.2 s to 0.4 s.
        if (animation)
        {
            menuIcon.transform.DOScale(Vector3.zero, 0.2f);
            menuIconShadow.transform.DOScale(Vector3.zero, 0.2f).OnStepComplete(showHeaderDelegate);

            menuIcon.transform.DOScale(Vector3.one, 0.2f).SetDelay(0.4f);
            menuIconShadow.transform.DOScale(Vector3.one, 0.2f).SetDelay(0.4f);
        }
        else
        {
            showHeaderDelegate();
        }
    }

    private void showHeaderDelegate()
    {
        menuIcon.text = newIcon;
        menuIconShadow.text = newIcon;
    }

    public void hide()
    {
        // DOKill cancels any slide still pending, such as showHeader's delayed slide-in, so it
        // can't move the buttons back after this slide-out.
        profileButton.transform.DOKill();
        menuButton.transform.DOKill();

        menuButton.transform.DOMove(defPosMenuButton[1], 1).SetEase(Ease.OutExpo);
        profileButton.transform.DOMove(defPosProfileButton[1], 1).SetEase(Ease.OutExpo);
    }

    public void hideProfileButton()
    {
        profileButton.transform.DOMove(defPosProfileButton[1], 1).SetEase(Ease.OutExpo);
    }

    public void show()
    {
        menuButton.transform.DOMove(defPosMenuButton[0], 1).SetEase(Ease.OutExpo);
        profileButton.transform.DOMove(defPosProfileButton[0], 1).SetEase(Ease.OutExpo);
    }

    public void showProfileButton(float delay)
    {
        profileButton.transform.DOMove(defPosProfileButton[0], 1).SetDelay(delay).SetEase(Ease.OutExpo);
    }

    /// <summary>
    /// The menu button acts as a back button, chosen by section. On Home it opens the menu. In menu
    /// subsections it returns to Menu. In concert sections Gallery handles going back. Quick match
    /// goes back to the Home scene or out of play. Sections without a case do nothing.
    /// </summary>
    public void menu()
    {
        switch (gameSection)
        {
            case GameSection.Home:

                hudMenu.gameObject.SetActive(true);

                showHeader(GameSection.Menu, false, true);
                isMenuOpen = true;

                getHome().hideButtons(false);

                hudMenu.showMenu();
                break;

            case GameSection.Concerts:
            case GameSection.ConcertDetail:
                getGallery().back(gameSection);
                break;

            case GameSection.ConcertPlay:
                getGallery().back(gameSection);
                hudPlay.hide();
                break;

            case GameSection.ConcertCity:
                getGallery().backHome();
                break;

            // Closing the menu re-activates the profile button and slides it back in after 0.3 s.
            case GameSection.Menu:

                profileButton.gameObject.SetActive(true);

                showHeader(GameSection.Home, false, true);
                isMenuOpen = false;

                getHome().hideButtons(true);

                hudMenu.closeMenu();

                showProfileButton(0.3f);
                break;

            case GameSection.MenuLanguage:
                hudMenu.closeLanguages();
                showHeader(GameSection.Menu, false, true);
                break;

            case GameSection.MenuDifficult:
                hudMenu.closeDifficults();
                showHeader(GameSection.Menu, false, true);
                break;

            // The tutorial is reached from the menu, so leaving it marks the menu open again and
            // puts the header back to Menu.
            case GameSection.Tutorial:
                isMenuOpen = true;

                hudMenu.closeTutorial();
                gettutorial().hideTutorial();

                showHeader(GameSection.Menu, false, true);
                break;

            case GameSection.QuickMatch:

                // The header is switched before the load; since the HUD survives the scene change,
                // it already shows the Home icon.
                showHeader(GameSection.Home, false, true);
                GameManager.Instance.loadLevel("Home", 0);

                break;

            case GameSection.QuickMatchPlay:
                
                hudPlay.hide();
                showHeader(GameSection.QuickMatch, false, true);

                break;
            
            case GameSection.Leaderboard:
                hudPlay.hideLederboard();

                break;
        }
    }

    public void closeMenu()
    {
    }

    /// <summary>
    /// Toggles the menu panel from isMenuOpen, then flips the flag. The home buttons are shown
    /// exactly when the menu ends up closed.
    /// </summary>
    private void showMenu()
    {
        if (isMenuOpen == false)
        {
            hudMenu.gameObject.SetActive(true);
            hudMenu.showMenu();
        }
        else
        {
            hudMenu.closeMenu();
        }
        isMenuOpen = !isMenuOpen;

        getHome().hideButtons(!isMenuOpen);
    }

    /// <summary>
    /// Both overloads activate the play panel before loadSong, one for each cell type.
    /// </summary>
    public void showPlay(SongCell cell, GameSection game)
    {
        hudPlay.gameObject.SetActive(true);
        hudPlay.loadSong(cell, game);
    }

    public void showPlay(SongCellQ cell, GameSection game)
    {
        hudPlay.gameObject.SetActive(true);
        hudPlay.loadSong(cell, game);
    }

    public void showPause()
    {
        pauseButton.enabled = true;
        pauseButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Swaps the pause button for the pause panel, then pauses the game. hidePause undoes each
    /// step.
    /// </summary>
    public void pause()
    {
        pauseButton.enabled = false;
        pauseButton.gameObject.SetActive(false);

        hudPause.gameObject.SetActive(true);
        hudPause.pause();

        GameManager.Instance.pause();
    }

    public void hidePause()
    {
        hudPause.gameObject.SetActive(false);

        pauseButton.enabled = true;
        pauseButton.gameObject.SetActive(true);

        GameManager.Instance.resume();
    }

    public void hidePauseButton()
    {
        pauseButton.gameObject.SetActive(false);
    }

    public void startGame()
    {
        hide();
        hudPause.startGame();
    }

    public void closeGame()
    {
       
    }

    public void resume()
    {
        pauseButton.enabled = true;
        pauseButton.gameObject.SetActive(true);
    }

    public void continueGame()
    {
        // Time.timeScale is global and survives scene loads, so it goes back to 1 before Concerts
        // loads.
        Time.timeScale = 1;
        
        GameManager.Instance.loadLevel("Concerts", 0);
    }

    private void prepare()
    {
        float spriteHeight = menuBackground.sprite.bounds.size.y;
        float spriteWidth = menuBackground.sprite.bounds.size.x;

        float viewHeight = HUDCamera.orthographicSize * 2;
        // World width follows from the screen aspect. A height of 10 on a 1080 x 1920 screen gives
        // 10 / 1920 × 1080 = 5.625.
        float viewWidth = (viewHeight / Screen.height) * Screen.width;

        // The view size is in world units. The larger of the two ratios scales both axes, so the
        // sprite covers the whole view and may overflow one side. For example, a 5.625 x 10 view
        // and a 4 x 8 sprite give ratios 1.41 and 1.25, so the scale is 1.41 and the drawn size
        // is 5.625 x 11.25.
        if ((viewWidth / spriteWidth) > (viewHeight / spriteHeight))
        {
            menuBackground.transform.localScale = new Vector3(viewWidth / spriteWidth, viewWidth / spriteWidth, 1);
        }
        else
        {
            menuBackground.transform.localScale = new Vector3(viewHeight / spriteHeight, viewHeight / spriteHeight, 1);
        }
    }
    
    
    /// <summary>
    /// Finds the Gallery by object name and caches it. A destroyed object compares equal to null in
    /// Unity, so the lookup repeats after a scene change. Find only sees active objects, and if
    /// none matches, GetComponent is called on null and throws.
    /// </summary>
    public Gallery getGallery()
    {
        if(gallery == null)
        {
            gallery = GameObject.Find("Gallery").GetComponent<Gallery>();
        }
        return gallery;
    }
    
    /// <summary>
    /// Looked up and cached the same way as getGallery, by the object name Home.
    /// </summary>
    public Home getHome()
    {
        if(home == null)
        {
            home = GameObject.Find("Home").GetComponent<Home>();
        }
        return home;
    }
    
    /// <summary>
    /// Looked up and cached the same way as getGallery, by the object name Tutorial.
    /// </summary>
    public HUDTutorial gettutorial()
    {
        if(tutorial == null)
        {
            tutorial = GameObject.Find("Tutorial").GetComponent<HUDTutorial>();
        }
        return tutorial;
    }

    public void playBackgroundMusic(bool state)
    {
        if(audioSource != null)
        {
            if (state)
            {
                // The isPlaying check stops a track that is already playing from being restarted
                // by Play.
                if (!audioSource.isPlaying)
                {
                    audioSource.Play();
                }
            }
            else
            {
                audioSource.Pause();
            }
        }
    }

    /// <summary>
    /// getHome() fills the home field, which the next line then uses directly. Afterwards the
    /// header slides away.
    /// </summary>
    public void showMainAds()
    {
        if(getHome() != null)
        {
            home.hideButtons(false);
        }

        if(gettutorial() != null)
        {

        }
        hide();
    }

    /// <summary>
    /// Brings the home buttons back, and showHeader slides the header in with the Home icon.
    /// </summary>
    public void closeMainAds()
    {
        if(getHome() != null)
        {
            home.hideButtons(true);
        }

        if(gettutorial() != null)
        {

        }

        showHeader(GameSection.Home, true, true);
    }


    public void showAds()
    {
        buttonAds.gameObject.SetActive(true);
        // The coroutine is started on the HUD, so release()'s StopAllCoroutines also stops it.
        StartCoroutine(buttonAds.load());
    }

    public void openAds(string url)
    {
        Application.OpenURL(url);
    }

    public void hideAds()
    {
        buttonAds.hideAds();
    }

    public void finishGame(Song current_song, Concert concert, Song unlockedSong, int total_notes, int score, int combo, int notes)
    {
        hudWin.gameObject.SetActive(true);

        // Stop followed by Play restarts the HUD's audio clip from its start.
        audioSource.Stop();
        audioSource.Play();

        pauseButton.gameObject.SetActive(false);

        hudWin.loadCell(current_song, concert, unlockedSong, total_notes, score, combo, notes);
    }

    public void showTutorial(int type)
    {
        showHeader(GameSection.Tutorial, false, true);

        hideAds();
        gettutorial().showTutorial(type);
    }

    public void closeTutorial()
    {
        showHeader(GameSection.Menu, false, true);

        hudMenu.closeTutorial();
    }

    public GameSection getSection()
    {
        return gameSection;
    }

    /// <summary>
    /// Only the GameConcert section counts as unlock mode.
    /// </summary>
    public bool getUnlockMode()
    {
        if (gameSection == GameSection.GameConcert)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Opens the profile and clears the header and ads. It then hides the current section's own
    /// content: the home buttons, or the gallery waves in concert sections. closeProfile mirrors
    /// this, and only on Home does it bring the ads back.
    /// </summary>
    public void showProfile()
    {
        hudProfile.gameObject.SetActive(true);
        hudProfile.showProfile();

        hide();
        hideAds();

        switch (gameSection)
        {
            case GameSection.Home:
                getHome().hideButtons(false);
                break;

            case GameSection.ConcertCity:
            case GameSection.Concerts:
            case GameSection.ConcertDetail:
            case GameSection.ConcertPlay:
                getGallery().showWaves(false);
                break;
        }
    }

    public void closeProfile()
    {
        hudProfile.gameObject.SetActive(false);

        show();

        switch (gameSection)
        {
            case GameSection.Home:
                getHome().hideButtons(true);
                showAds();
                break;

            case GameSection.ConcertCity:
            case GameSection.Concerts:
            case GameSection.ConcertDetail:
            case GameSection.ConcertPlay:
                getGallery().showWaves(true);
                break;
        }
    }

    public void loginComplete(bool state)
    {
        hudProfile.loginComplete(state);

        if (state)
        {
            StartCoroutine(loadProfilePhoto());
        }
    }

    /// <summary>
    /// A photo value that is null or does not start with "http" logs the user out instead.
    /// Otherwise the coroutine waits for the download, resizes the image and builds a new sprite
    /// with its pivot at the bottom-left corner.
    /// </summary>
    public IEnumerator loadProfilePhoto()
    {
        User user = DBFacade.Instance.getUser();

        if (user.photo == null || !user.photo.StartsWith("http"))
        {
            DBFacade.Instance.logout();
            yield break;
        }

        WWW localFile = new WWW(user.photo);

        yield return localFile;

        Texture2D downloaded = localFile.texture;
        localFile.Dispose();
        // The target size is the current sprite's pixel rect. A 128 x 128 placeholder yields a 128
        // x 128 photo whatever the downloaded size, and the downloaded texture is destroyed once
        // copied.
        Texture2D texture = Resize(downloaded, (int)userImage.sprite.rect.width, (int)userImage.sprite.rect.height);
        Destroy(downloaded);

        userImage.sprite = Sprite.Create(texture, new Rect(0, 0, userImage.sprite.rect.width, userImage.sprite.rect.height), new Vector2(0, 0));

        // The profile button stays in place but its art turns transparent, so the photo shows
        // where it was. logout reverses both alphas.
        profileButton.color = new Color(1, 1, 1, 0);
        userImage.color = new Color(1, 1, 1, 1);
    }

    public void logout()
    {
        profileButton.color = new Color(1, 1, 1, 1);
        userImage.color = new Color(1, 1, 1, 0);
        // The placeholder is restored by reusing the profile button's own sprite.
        userImage.sprite = profileButton.sprite;
    }

    public void showLoadingScreen(bool state, string message = "")
    {
        // The message is set only when showing. Hiding leaves the old text in place.
        if (state)
        {
            loadingScreen.gameObject.SetActive(true);
            loadingText.text = message;
        }
        else
        {
            loadingScreen.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Scales on the GPU. Blit draws the source into a pooled render texture, and ReadPixels copies
    /// from RenderTexture.active into a new texture. So the active target must be set before the
    /// read and cleared after it, and the temporary is then returned to the pool. Point filtering
    /// means nearest-pixel sampling, and the source's filter mode is changed as well.
    /// </summary>
    public Texture2D Resize(Texture2D source, int newWidth, int newHeight)
    {
        source.filterMode = FilterMode.Point;

        RenderTexture rt = RenderTexture.GetTemporary(newWidth, newHeight);
        rt.filterMode = FilterMode.Point;
        RenderTexture.active = rt;
        Graphics.Blit(source, rt);

        Texture2D nTex = new Texture2D(newWidth, newHeight);
        nTex.ReadPixels(new Rect(0, 0, newWidth, newHeight), 0, 0);
        nTex.Apply();
        RenderTexture.active = null;
        RenderTexture.ReleaseTemporary(rt);

        return nTex;
    }

    public void rewardVideoClose()
    {
        hudPlay.backPlay();
    }

    public void setDificulty()
    {
        hudMenu.updateDificulty();
    }

    public void hideWinView()
    {
        hudWin.hideView();
    }

    /// <summary>
    /// Closes the win and play panels, shows the pause button, slides the header away and starts
    /// the game in the pause panel.
    /// </summary>
    public void loadSongComplete()
    {
        hudWin.hideView();
        hudPlay.hidePlay();

        showPause();
        hide();
        hudPause.startGame();
    }

    public void loadedFriends(List<Friend> friends)
    {
        hudProfile.loadedFriends(friends);
    }

    public void updateGlobalPos(int rank)
    {
        hudProfile.updateGlobalPos(rank);
    }

    public void checkUpdate()
    {
        hudUpdate.startUpdate();
    }

    public void finishUpdate()
    {
        hudUpdate.finishUpdate();
    }

    public void restart()
    {
        pauseButton.gameObject.SetActive(false);
        hudPlay.restart();
    }

    public bool isTutorial()
    {
        return gettutorial().isEnable();
    }

    /// <summary>
    /// Stops this HUD's pending invokes and coroutines, such as the photo download or the ad load.
    /// Then each sub-panel that is present releases its own resources.
    /// </summary>
    public void release()
    {
        this.CancelInvoke();
        StopAllCoroutines();

        if (hudPlay != null)
        {
            hudPlay.release();
        }

        if (hudGame != null)
        {
            hudGame.release();
        }
        
        if (hudPause != null)
        {
            hudPause.release();
        }
    }
    
}

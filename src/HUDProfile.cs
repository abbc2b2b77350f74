/*
 * Lays out and drives a profile screen made of Unity UI elements plus tk2d text and sprite
 * animators, sizing its pieces as fractions of Screen.width and Screen.height once in Start and
 * then hiding itself. showProfile chooses between the login view and the profile view depending on
 * whether DBFacade returns a user. The login path runs loginFB, then loginComplete, which calls
 * showProfile again on success. Inside the profile, showView switches between the detail tab and
 * the friends tab. The friends list is built by showFriends or rebuilt by loadedFriends, and both
 * share rows and friendsRowHeight; isLogued ties loadUser, showProfile and logout together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HUDProfile : MonoBehaviour
{
    public Camera HUDCamera;
    public RectTransform screenRect;
    public RectTransform loginview;
    public Text mainTitle;
    public Image iconProfile;
    public Image iconProfile2;
    public Text messageLogin;
    public Text messageLogin2;
    public Text textButtonFacebook;
    public Image iconFacebook;
    public Text textButtoGoogle;
    public Image iconGoogle;
    public RectTransform fbButton;
    public RectTransform googleButton;
    public RectTransform closeButton;
    public Text closeTextButton;

    public RectTransform profileView;
    public tk2dTextMesh profileTitle;
    public RectTransform tabBar;
    public Image button1;
    public Image button2;
    public Image button3;
    public Text buttonText1;
    public Text buttonText2;
    public Text buttonText3;

    public RectTransform detailView;
    public RectTransform imageProfile;
    public Image userPhoto;
    public Text userName;
    public Text points;

    public RectTransform levelBar;
    /// <summary>
    /// The fill of levelBar; showProfile resizes its width to the level percentage.
    /// </summary>
    public RectTransform progressLevelBar;
    public Text levelText;

    public RectTransform line;
    public Text stadisticTitle;
    public Text rankTitle;
    public Text rank;
    /// <summary>
    /// Spins while the global rank is pending; showProfile starts it and updateGlobalPos hides it.
    /// </summary>
    public tk2dSpriteAnimator rankLoading;
    public Text unlockedSongsTitle;
    public Text totalUnlokedSongs;
    public Text songsPlayedTitle;
    public Text totalPlayedSongs;
    public Text friendsTitle;
    public Text totalFriends;

    public RectTransform logoutButton;
    public Text logoutText;

    public RectTransform scrollBarFriends;
    public ScrollRect scrollRectFriends;
    public RectTransform containerFriends;
    /// <summary>
    /// Template row that is cloned for each friend; it is switched on only while clones are made,
    /// so clones start active and the template stays hidden.
    /// </summary>
    public FriendCell friendCell;
    public tk2dSpriteAnimator friendsLoading;
    /// <summary>
    /// Height of one friend row, one fifth of the friends scroll area, set in Start and used by
    /// both list builders.
    /// </summary>
    private float friendsRowHeight;
    /// <summary>
    /// Instantiated friend rows currently in containerFriends; null until Start runs, so
    /// showFriends and loadedFriends need Start to have run first.
    /// </summary>
    private List<GameObject> rows;
    /// <summary>
    /// True once loadUser has set a photo sprite; it stops showProfile from reloading the user and
    /// tells logout there is a sprite to destroy.
    /// </summary>
    private bool isLogued;

    // Use this for initialization
    void Start()
    {
        //Fonts
        mainTitle.fontSize = Screen.width / 12;
        // Font sizes use integer division of the pixel width, so a 1080-wide screen gives 1080/12
        // = 90 for the title and 1080/24 = 45 here.
        messageLogin.fontSize = Screen.width / 24;
        messageLogin2.fontSize = Screen.width / 24;
        textButtonFacebook.fontSize = Screen.width / 25;
        textButtoGoogle.fontSize = Screen.width / 25;
        closeTextButton.fontSize = Screen.width / 12;
        // The int width is multiplied into a float vector before dividing, so the result is not
        // truncated: 1080/65 gives about 16.6 per axis.
        rankLoading.Sprite.scale = Vector3.one * Screen.width / 65;

        //Strings
        mainTitle.text = LocalizationText.GetText("myProfile");
        messageLogin.text = LocalizationText.GetText("profileDef1");
        messageLogin2.text = LocalizationText.GetText("profileDef2");
        textButtonFacebook.text = LocalizationText.GetText("loginFacebook");
        textButtoGoogle.text = LocalizationText.GetText("loginGoogle");
        buttonText1.text = LocalizationText.GetText("detail");
        buttonText2.text = LocalizationText.GetText("friends");
        buttonText3.text = LocalizationText.GetText("invite");
        //-----------------------------------
        // LOGIN VIEW RECTTOANGLES

        mainTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, Screen.width * 0.19f, Screen.width * 0.8f);
        mainTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, Screen.height * 0.635f, Screen.height * 0.13f);

        //Close button
        closeButton.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, Screen.width * 0.01f, Screen.height * 0.08f);
        closeButton.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, Screen.height * 0.01f, Screen.height * 0.08f);

        //Main icon
        iconProfile.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, Screen.width * 0.5f - (Screen.height * 0.13f) / 2, Screen.height * 0.13f);
        iconProfile.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, Screen.height * 0.09f, Screen.height * 0.13f);

        iconProfile2.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, Screen.width * 0.2f, Screen.height * 0.03f);
        iconProfile2.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, Screen.height * 0.30f, Screen.height * 0.03f);


        //Message text
        messageLogin.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, Screen.width * 0.5f - (Screen.width * 0.8f) / 2, Screen.width * 0.8f);
        messageLogin.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, Screen.height * 0.452f, Screen.height * 0.13f);

        //Login button
        fbButton.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, (Screen.width * 0.5f) - (Screen.width * 0.482f) / 2, (Screen.width * 0.482f));
        fbButton.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, Screen.height * 0.357f, Screen.height * 0.088f);

        googleButton.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, (Screen.width * 0.5f) - (Screen.width * 0.482f) / 2, (Screen.width * 0.482f));
        googleButton.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, Screen.height * 0.238f, Screen.height * 0.088f);
        // The second login button is laid out like the first but starts hidden.
        googleButton.gameObject.SetActive(false);


        //Message text 2
        messageLogin2.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, Screen.width * 0.5f - (Screen.width * 0.8f) / 2, Screen.width * 0.8f);
        messageLogin2.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, Screen.height * 0.068f, Screen.height * 0.13f);

        // These child sizes read fbButton.sizeDelta and googleButton.sizeDelta, so they must stay
        // after the button inset calls above; otherwise they would use the sizes the buttons had
        // before layout.
        textButtonFacebook.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, fbButton.sizeDelta.x * 0.35f, fbButton.sizeDelta.x * 0.7f);
        textButtoGoogle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, googleButton.sizeDelta.x * 0.35f, googleButton.sizeDelta.x * 0.7f);

        // The icon is a square 78% of the button height, with an 11% margin from the left and top,
        // so it sits vertically centered in the button.
        iconFacebook.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, fbButton.sizeDelta.y * 0.11f, fbButton.sizeDelta.y * 0.78f);
        iconFacebook.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, fbButton.sizeDelta.y * 0.11f, fbButton.sizeDelta.y * 0.78f);

        iconGoogle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, googleButton.sizeDelta.y * 0.11f, googleButton.sizeDelta.y * 0.78f);
        iconGoogle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, googleButton.sizeDelta.y * 0.11f, googleButton.sizeDelta.y * 0.78f);
        #region PROFILE VIEW

        // profileTitle is a tk2d text mesh placed in world space, so the screen point is converted
        // through HUDCamera. The next line then forces z to -1 whatever depth the conversion gave.
        profileTitle.transform.position = HUDCamera.ScreenToWorldPoint(new Vector3(Screen.width * 0.068f, Screen.height * 0.908f, 0f));
        profileTitle.transform.position = new Vector3(profileTitle.transform.position.x, profileTitle.transform.position.y, -1f);
        profileTitle.scale = Vector3.one * Screen.width / 12;
        profileTitle.text = LocalizationText.GetText("myProfile2");

        //Tabbar        
        tabBar.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, (Screen.width / 2) - (Screen.width * 0.911f) / 2, (Screen.width * 0.91f));
        tabBar.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, Screen.height * 0.157f, Screen.height * 0.061f);

        buttonText1.fontSize = Screen.width / 20;
        // The three tab buttons each take a third of tabBar's width. The first is pinned to the
        // left, the second starts one third in, and the third is pinned to the right edge.
        button1.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, tabBar.sizeDelta.x / 3);
        button1.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, tabBar.sizeDelta.y);

        buttonText2.fontSize = Screen.width / 20;
        button2.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, tabBar.sizeDelta.x / 3, tabBar.sizeDelta.x / 3);
        button2.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, tabBar.sizeDelta.y);

        buttonText3.fontSize = Screen.width / 20;
        button3.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, 0, tabBar.sizeDelta.x / 3);
        button3.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, tabBar.sizeDelta.y);

        //Detail Views
        detailView.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, Screen.width);
        detailView.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, 0, Screen.height * 0.75f);
        imageProfile.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, detailView.sizeDelta.x * 0.11f, detailView.sizeDelta.y * 0.168f);
        imageProfile.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, detailView.sizeDelta.x * 0.05f, detailView.sizeDelta.y * 0.168f);

        userName.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, detailView.sizeDelta.x * 0.351f, detailView.sizeDelta.x * 0.6f);
        userName.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, detailView.sizeDelta.y * 0.05f, detailView.sizeDelta.y * 0.05f);

        points.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, detailView.sizeDelta.x * 0.351f, detailView.sizeDelta.x * 0.6f);
        points.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, detailView.sizeDelta.y * 0.09f, detailView.sizeDelta.y * 0.05f);

        levelBar.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, detailView.sizeDelta.x * 0.351f, detailView.sizeDelta.x * 0.53f);
        levelBar.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, detailView.sizeDelta.y * 0.135f, detailView.sizeDelta.y * 0.02f);
        levelText.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, detailView.sizeDelta.x * 0.351f, detailView.sizeDelta.x * 0.6f);
        levelText.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, detailView.sizeDelta.y * 0.165f, detailView.sizeDelta.y * 0.05f);

        line.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, detailView.sizeDelta.x * 0.5f - (detailView.sizeDelta.x * 0.89f) / 2, (detailView.sizeDelta.x * 0.9f));
        line.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, detailView.sizeDelta.y * 0.265f, detailView.sizeDelta.y * 0.005f);

        // The statistics rows are placed from the bottom of detailView. Titles sit at 10.4% from
        // the left and their values sit 13% from the right, on the same bottom inset.
        stadisticTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, detailView.sizeDelta.x * 0.104f, detailView.sizeDelta.x * 0.6f);
        stadisticTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, detailView.sizeDelta.y * 0.635f, detailView.sizeDelta.y * 0.05f);

        rankTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, detailView.sizeDelta.x * 0.104f, detailView.sizeDelta.x * 0.30f);
        rankTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, detailView.sizeDelta.y * 0.53f, detailView.sizeDelta.y * 0.07f);

        rank.transform.position = rankTitle.transform.position;
        rank.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, detailView.sizeDelta.x * 0.13f, detailView.sizeDelta.x * 0.3f);
        rank.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, detailView.sizeDelta.y * 0.53f, detailView.sizeDelta.y * 0.07f);

        unlockedSongsTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, detailView.sizeDelta.x * 0.104f, detailView.sizeDelta.x * 0.30f);
        unlockedSongsTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, detailView.sizeDelta.y * 0.425f, detailView.sizeDelta.y * 0.07f);

        totalUnlokedSongs.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, detailView.sizeDelta.x * 0.13f, detailView.sizeDelta.x * 0.3f);
        totalUnlokedSongs.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, detailView.sizeDelta.y * 0.425f, detailView.sizeDelta.y * 0.07f);

        songsPlayedTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, detailView.sizeDelta.x * 0.104f, detailView.sizeDelta.x * 0.30f);
        songsPlayedTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, detailView.sizeDelta.y * 0.32f, detailView.sizeDelta.y * 0.07f);

        totalPlayedSongs.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, detailView.sizeDelta.x * 0.13f, detailView.sizeDelta.x * 0.3f);
        totalPlayedSongs.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, detailView.sizeDelta.y * 0.32f, detailView.sizeDelta.y * 0.07f);

        friendsTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, detailView.sizeDelta.x * 0.104f, detailView.sizeDelta.x * 0.30f);
        friendsTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, detailView.sizeDelta.y * 0.212f, detailView.sizeDelta.y * 0.07f);

        totalFriends.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, detailView.sizeDelta.x * 0.13f, detailView.sizeDelta.x * 0.3f);
        totalFriends.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, detailView.sizeDelta.y * 0.212f, detailView.sizeDelta.y * 0.07f);

        logoutButton.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, Screen.width * 0.5f - (Screen.width * 0.58f) / 2, Screen.width * 0.58f);
        logoutButton.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, Screen.height * 0.04f, Screen.height * 0.066f);

        //Fonts
        userName.fontSize = Screen.width / 20;
        points.fontSize = Screen.width / 24;
        levelText.fontSize = Screen.width / 24;

        stadisticTitle.fontSize = Screen.width / 18;
        rankTitle.fontSize = Screen.width / 23;
        unlockedSongsTitle.fontSize = Screen.width / 23;
        songsPlayedTitle.fontSize = Screen.width / 23;
        friendsTitle.fontSize = Screen.width / 23;

        logoutText.fontSize = Screen.width / 18;
        rank.fontSize = Screen.width / 15;
        totalUnlokedSongs.fontSize = Screen.width / 15;
        totalPlayedSongs.fontSize = Screen.width / 15;
        totalFriends.fontSize = Screen.width / 15;

        //Strings
        stadisticTitle.text = LocalizationText.GetText("stadistics");
        rankTitle.text = LocalizationText.GetText("rank");
        unlockedSongsTitle.text = LocalizationText.GetText("unlockedSongs");
        songsPlayedTitle.text = LocalizationText.GetText("playedSongs");
        friendsTitle.text = LocalizationText.GetText("totalFriends");
        logoutText.text = LocalizationText.GetText("logout");

        // The value fields start empty and are filled by showProfile and updateGlobalPos.
        rank.text = string.Empty;
        totalUnlokedSongs.text = string.Empty;
        totalPlayedSongs.text = string.Empty;
        totalFriends.text = string.Empty;

        #endregion

        // The friends scroll area spans the full width and the bottom 78% of the screen. The
        // content container takes its width, and its height is set later from the row count.
        scrollBarFriends.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, Screen.width);
        scrollBarFriends.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, 0, Screen.height * 0.78f);

        containerFriends.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, scrollBarFriends.sizeDelta.x);
        // For example, a screen height of 1920 gives an area of 1497.6 and rows of 299.52, so five
        // rows fill the visible area.
        friendsRowHeight = scrollBarFriends.sizeDelta.y / 5;

        // The screen ends inactive with the friends scroll enabled. SetActive(false) on its own
        // object does not stop the rest of this method, so rows is still created.
        loginview.gameObject.SetActive(false);
        scrollRectFriends.gameObject.SetActive(true);
        this.gameObject.SetActive(false);
        rows = new List<GameObject>();
    }

    /// <summary>
    /// Builds the friend rows only when none exist yet; a non-empty rows list is kept as it is, and
    /// only loadedFriends replaces it.
    /// </summary>
    public void showFriends()
    {
        if (rows.Count == 0)
        {
            // The int stored under the loadFriends preference is passed straight to getFriends.
            List<Friend> friends = DBFacade.Instance.getFriends(PlayerPrefs.GetInt("loadFriends"));
            int i = 0;
            friendCell.gameObject.SetActive(true);
            // With an empty list the loading animation plays; loadedFriends later hides it when it
            // rebuilds the rows.
            if (friends.Count > 0)
            {
                friendsLoading.gameObject.SetActive(false);
            }
            else
            {
                friendsLoading.gameObject.SetActive(true);
                friendsLoading.Play();
            }
            for (i = 0; i < friends.Count; ++i)
            {
                // Each clone is parented to containerFriends. Its loadCell coroutine runs on this
                // component, so StopAllCoroutines here stops it.
                FriendCell cell = GameObject.Instantiate(this.friendCell.gameObject, containerFriends).GetComponent<FriendCell>();
                StartCoroutine(cell.loadCell(friends[i], new Vector2(containerFriends.sizeDelta.x, friendsRowHeight)));
                RectTransform cellRecT = cell.GetComponent<RectTransform>();
                cellRecT.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, containerFriends.sizeDelta.x);
                // Rows stack downward from the top: row i is inset friendsRowHeight * i, so the
                // third row (i = 2) starts at 599.04 when rows are 299.52 high.
                cellRecT.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, friendsRowHeight * i, friendsRowHeight);
                cellRecT.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, containerFriends.sizeDelta.x);
                this.rows.Add(cell.gameObject);
            }
            // After the loop i equals friends.Count, so the container is exactly as tall as all
            // rows. Seven rows of 299.52 give 2096.64, and an empty list gives 0.
            containerFriends.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, friendsRowHeight * i);
            friendCell.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// With no user, only the login view is shown. Otherwise the detail tab is opened and filled
    /// from DBFacade and GameManager.
    /// </summary>
    public void showProfile()
    {
        User user = DBFacade.Instance.getUser();
        if (user != null)
        {
            loginview.gameObject.SetActive(false);
            showView(1);
            int totalPoints = DBFacade.Instance.getTotalPoints();
            int level = GameManager.Instance.getLevel(totalPoints);
            float percentage = GameManager.Instance.getLevelPercentage(totalPoints, level);
            // The percentage is treated as 0 to 100 of the bar width: 40 on a 300-wide bar gives a
            // fill 120 wide, keeping the fill's current height.
            float widthPBar = percentage * levelBar.rect.width / 100;
            this.progressLevelBar.sizeDelta = new Vector2(widthPBar, progressLevelBar.rect.size.y);
            totalFriends.text = DBFacade.Instance.getTotalFriends() + string.Empty;
            points.text = totalPoints + " " + LocalizationText.GetText("points");
            totalUnlokedSongs.text = string.Empty + DBFacade.Instance.getTotalUnlockedSongs();
            totalPlayedSongs.text = string.Empty + DBFacade.Instance.getTotalPlayedSongs();
            // Its return value is not used here. The rank text is filled by updateGlobalPos, which
            // also hides the rankLoading animation started below.
            DBFacade.Instance.getGlobalPosition();
            rankLoading.gameObject.SetActive(true);
            rankLoading.Play();

            levelText.text = LocalizationText.GetText("level") + " " + level;
            // The name and photo are loaded once per login; after a successful loadUser, later
            // calls skip this until logout clears isLogued.
            if (!isLogued)
			{
				StartCoroutine(loadUser(user));
			}
        }
        else
        {
            loginview.gameObject.SetActive(true);
            profileView.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Runs as a coroutine started by showProfile. The name is shown at once, before waiting for
    /// the photo.
    /// </summary>
    public IEnumerator loadUser(User user)
    {
        userName.text = user.name;
        // The photo path or URL is fetched with WWW, and the sprite is built from the texture that
        // comes back. The sprite covers the whole texture with its pivot at the lower left.
        WWW localFile = new WWW(user.photo);
        yield return localFile;
        // A failed load leaves isLogued false, so the next showProfile loads the user again.
        if (!string.IsNullOrEmpty(localFile.error))
        {
            localFile.Dispose();
            yield break;
        }
        Texture2D texture = localFile.texture;
        localFile.Dispose();
        userPhoto.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
        // Full alpha makes the photo visible again after logout set its alpha to zero.
        userPhoto.color = new Color(1f, 1f, 1f, 1f);
        isLogued = true;
    }

    /// <summary>
    /// View 1 is the detail tab, 2 the friends tab and 3 the invite action. For views 1 and 2 every
    /// tab is first made transparent with white text, then the chosen tab gets full alpha. View 3
    /// leaves the tabs and content as they were.
    /// </summary>
    public void showView(int view)
    {
        if (view != 3)
        {
            button1.color = new Color(1, 0.17254902f, 0.4745098f, 0);
            button2.color = button1.color;
            button3.color = button1.color;

            buttonText1.color = Color.white;
            buttonText2.color = Color.white;
            buttonText3.color = Color.white;
        }
        if (view == 1)
        {
            button1.color = new Color(button1.color.r, button1.color.g, button1.color.b, 1);
            this.detailView.gameObject.SetActive(true);
            this.scrollRectFriends.gameObject.SetActive(false);
        }
        if (view == 2)
        {
            // The RGB is taken from button1, which the reset above gave the same color as button2.
            button2.color = new Color(button1.color.r, button1.color.g, button1.color.b, 1);
            this.detailView.gameObject.SetActive(false);
            this.scrollRectFriends.gameObject.SetActive(true);
            showFriends();
        }
        if (view == 3)
        {
            // Invite only calls DBFacade and does not change which content is shown.
            DBFacade.Instance.FacebookGameRequest();
        }
    }

    /// <summary>
    /// Shows the loading screen and disables both login buttons so the login cannot be started
    /// twice. loginComplete undoes both.
    /// </summary>
    public void loginFB()
    {
        HUD.Instance.showLoadingScreen(true, LocalizationText.GetText("loadingLogin"));
        fbButton.GetComponent<Button>().enabled = false;
        googleButton.GetComponent<Button>().enabled = false;
        Debug.Log("Login FB");
        DBFacade.Instance.LoginFB();
    }

    public void loginGoogle()
    {
        Debug.Log("Login Google");
        DBFacade.Instance.loginGoogle();
    }

    /// <summary>
    /// On success it shows the profile and fills it through showProfile; on failure it only
    /// re-enables the login buttons. The loading screen is hidden in both cases.
    /// </summary>
    public void loginComplete(bool state)
    {
        if (state)
        {
            loginview.gameObject.SetActive(false);
            this.profileView.gameObject.SetActive(true);
            showProfile();
        }
        else
        {
            fbButton.GetComponent<Button>().enabled = true;
            googleButton.GetComponent<Button>().enabled = true;
        }
        HUD.Instance.showLoadingScreen(false, string.Empty);
    }

    public void logout()
    {
        // The data layer is logged out first, then the views are swapped back to login, and HUD is
        // told last.
        DBFacade.Instance.logout();
        profileView.gameObject.SetActive(false);
        loginview.gameObject.SetActive(true);
        // The photo loadUser made is released; the view's own sprite is kept.
        if (isLogued)
        {
            Destroy(userPhoto.sprite.texture);
            Destroy(userPhoto.sprite);
        }
		// Reset after the sprite is freed, so the next showProfile runs loadUser again.
		isLogued = false;
        userName.text = string.Empty;
        // Hides the photo. loadUser sets a new one on the next login.
        userPhoto.color = new Color(1f, 1f, 1f, 0f);
        // Re-enabled because loginFB disabled them at the start of a login.
        fbButton.GetComponent<Button>().enabled = true;
        googleButton.GetComponent<Button>().enabled = true;
        HUD.Instance.logout();
    }

    public void closeProfile()
    {
        HUD.Instance.closeProfile();
    }

    /// <summary>
    /// Replaces the whole friend list with the given one. It returns without changing anything when
    /// this component is disabled.
    /// </summary>
    public void loadedFriends(List<Friend> friends)
    {
        if (!this.enabled) return;
        // Old rows are destroyed and the list is cleared before rebuilding, so rows never holds
        // stale entries.
        foreach (GameObject go in this.rows)
        {
            GameObject.DestroyObject(go);
        }
        this.rows.Clear();
        int i = 0;
        this.friendCell.gameObject.SetActive(true);
        // This stops every coroutine this component started, including loadCell runs for earlier
        // rows and a loadUser still waiting for its photo. An interrupted loadUser leaves isLogued
        // false, so showProfile loads the user again later.
        StopAllCoroutines();
        for (i = 0; i < friends.Count; ++i)
        {
            FriendCell cell = GameObject.Instantiate(this.friendCell.gameObject, containerFriends).GetComponent<FriendCell>();
            StartCoroutine(cell.loadCell(friends[i], new Vector2(containerFriends.sizeDelta.x, friendsRowHeight)));
            RectTransform cellRecT = cell.GetComponent<RectTransform>();
            cellRecT.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, containerFriends.sizeDelta.x);
            cellRecT.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, friendsRowHeight * i, friendsRowHeight);
            cellRecT.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, containerFriends.sizeDelta.x);
            this.rows.Add(cell.gameObject);
        }
        // Same sizing as showFriends: count times row height, and zero height for an empty list.
        containerFriends.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, friendsRowHeight * i);
        this.friendsLoading.gameObject.SetActive(false);
        this.friendCell.gameObject.SetActive(false);
    }

    /// <summary>
    /// A reported rank of 0 is shown as 1. Any other value is shown as is, and the rank loading
    /// animation is hidden.
    /// </summary>
    public void updateGlobalPos(int globalRank)
    {
        if (globalRank == 0) globalRank = 1;
        this.rank.text = globalRank + string.Empty;
        this.rankLoading.gameObject.SetActive(false);
    }
}

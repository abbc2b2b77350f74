/*
 * Drives a song-detail panel that slides over the screen: Awake sizes every widget from the screen
 * size, records the on-screen and off-screen positions, and leaves the object inactive until
 * restart turns it on. A loadSong overload (or showPlay) fills the card from a song and slides the
 * panel in through load; play tweens the widgets off-screen and either shows a rewarded video or,
 * after a delay, calls loadGame. showLeaderboard and hideLederboard swap the card between two
 * recorded layouts while Update fades widgets in steps. All tweens use DOTween, and Awake's
 * recorded positions are what load restores, so Awake must run first.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

using DG.Tweening;

/// <summary>
/// Position fields recorded in Awake are world positions unless read from localPosition; load and
/// the leaderboard methods move widgets back to them.
/// </summary>
public class HUDPlay : MonoBehaviour {

	public Camera HUDCamera;

	public RectTransform screenRect;

	public RectTransform tabBar;

	public Image button1, button2, button3; 

	public Text buttonText1, buttonText2, buttonText3;

	public Text title, subTitle, loadingTitle;

	public tk2dSpriteAnimator loadingAnimation;

	public Image loadingImage;

	public Image spotify, youtube;

	public Image buttonPlay, buttonShadowPlay;

	public Text buttonPlayText;

	private Song currentSong;

	/// <summary>
	/// Song Card Info
	/// </summary>
	private GameSection gameSection;
	public RectTransform songCell;
	public Image artistImage;
	public Image maskImageUI;
	public Text songTitle, artistName, duration, points, stars, like;
	private bool isFavorite;
	public Texture2D maskImage;
	public RectTransform buttonLike;

	/// <summary>
	/// sempty and sfull are concatenated five times in load, with the count of sfull chosen from
	/// the score percentage.
	/// </summary>
	private string sempty = "\uF006";
	private string sfull = "\uF005";

	Vector3 defPosTabBar;
	Vector3 defPosTitle;
	Vector3 defPosSongCell;
	Vector3 defScaleButtonPlay;
	Vector3 defPosSubtitle;
	Vector3 defPosYoutube;
	Vector3 defPosSpotify;
	Vector3 defPosLeaderboard;
	Vector3 defPosRankingTitle;

	/// <summary>
	/// Index 0 is the panel's off-screen position one screen height below, index 1 its on-screen
	/// position; both are filled in Awake.
	/// </summary>
	Vector3[] defPos = new []{
		Vector3.zero, Vector3.zero
	};
	/// <summary>
	/// These three arrays hold local positions, with index 0 for the default card layout and index
	/// 1 for the layout used while the leaderboard is shown.
	/// </summary>
	Vector3[] defPosArtistImage;
	Vector3[] defPosArtistName;
	Vector3[] defPosSongName;
	/// <summary>
	/// True when load should fetch the artist photo from disk; set by the loadSong overload that
	/// was called.
	/// </summary>
	bool loadImage;
	/// <summary>
	/// Sprite built by loadArtistImage, kept so the next load can destroy it and its texture.
	/// </summary>
	Sprite loadedSprite;

	AudioSource audioSource;

	public HUDVideo hudVideo;

	/// <summary>
	/// Counts calls to play; every third one shows a video ad instead of loading the game directly.
	/// </summary>
	private int songCounter;

	public Image leaderboardButton;
	public Text leaderboardTitle;
	public Text rankingTitle;
	public Text rankingTitle2;
	public HUDLeaderboard hudLeaderboard;

	Vector3 defPosRankingTitle2;

	void Awake () {
		// Sizing the rect to the full screen with inset 0 gives the on-screen position; moving the
		// bottom inset to minus one screen height then gives the hidden one, and the panel stays
		// hidden.
		screenRect.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, 0, Screen.width);
		screenRect.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Bottom, 0, Screen.height);
		defPos [1] = screenRect.transform.position;
		screenRect.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Bottom, -Screen.height, Screen.height);
		defPos [0] = screenRect.transform.position;

		// The tab bar is 88% of the screen width and centred: at 1080 pixels wide it is 950.4 wide
		// with a left inset of 540 - 475.2 = 64.8.
		tabBar.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, Screen.width / 2 - (Screen.width * 0.88f) / 2, Screen.width * 0.88f);
		tabBar.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Top, Screen.height * 0.38f, Screen.height * 0.061f);

		buttonText1.fontSize = (int)(Screen.width / 20f);
		// SetInsetAndSizeFromParentEdge anchors the rect to one edge, so the tab bar's sizeDelta
		// now holds the size just set, and each button takes one third of its width; button3 is
		// placed from the right edge.
		button1.rectTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, 0, tabBar.sizeDelta.x / 3);
		button1.rectTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Top, 0, tabBar.sizeDelta.y);

		buttonText2.fontSize = (int)(Screen.width / 20f);
		button2.rectTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, tabBar.sizeDelta.x / 3, tabBar.sizeDelta.x / 3);
		button2.rectTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Top, 0, tabBar.sizeDelta.y);

		buttonText3.fontSize = (int)(Screen.width / 20f);
		button3.rectTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Right, 0, tabBar.sizeDelta.x / 3);
		button3.rectTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Top, 0, tabBar.sizeDelta.y);

		title.fontSize = (int)(Screen.width / 14f);
		title.rectTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, Screen.width / 2 - (tabBar.sizeDelta.x * 0.6f) / 2, tabBar.sizeDelta.x * 0.6f);
		title.rectTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Top, Screen.height * 0.31f, tabBar.sizeDelta.y);

		subTitle.fontSize = (int)(Screen.width / 23f);
		subTitle.rectTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, Screen.width / 2 - (Screen.width * 0.8f) / 2, Screen.width * 0.8f);
		subTitle.rectTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Bottom, Screen.height * 0.105f, tabBar.sizeDelta.y);

		loadingTitle.fontSize = (int)(Screen.width / 26f);
		loadingTitle.rectTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, Screen.width / 2 - (tabBar.sizeDelta.x * 0.6f) / 2, tabBar.sizeDelta.x * 0.6f);
		loadingTitle.rectTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Bottom, Screen.height * 0.25f, tabBar.sizeDelta.y);

		// The tk2d sprite scale follows screen width so the loading animation keeps the same
		// relative size on any resolution.
		loadingAnimation.Sprite.scale = Vector3.one * ((float)Screen.width / 55);
		loadingAnimation.GetComponent<RectTransform> ().SetInsetAndSizeFromParentEdge (RectTransform.Edge.Bottom, Screen.height * 0.335f, tabBar.sizeDelta.y);
		loadingAnimation.GetComponent<RectTransform> ().SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, Screen.width * 0.5f - tabBar.sizeDelta.y, tabBar.sizeDelta.y);

		loadingImage.rectTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, Screen.width / 2 - (Screen.width * 0.34f) / 2, Screen.width * 0.34f);
		loadingImage.rectTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Top, Screen.height * 0.4f - (Screen.width * 0.21f) / 2, Screen.width * 0.34f);


		spotify.rectTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, Screen.width / 3.2f - (Screen.width * 0.3f) / 2, Screen.width * 0.28f);
		// The height is the sprite's height-to-width ratio times the chosen width, so the image
		// keeps its aspect ratio.
		spotify.rectTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Bottom, Screen.height * 0.062f, (spotify.sprite.bounds.size.y / spotify.sprite.bounds.size.x) * (Screen.width * 0.28f));

		youtube.rectTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Right, Screen.width / 3.2f - (Screen.width * 0.3f) / 2, Screen.width * 0.31f);
		youtube.rectTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Bottom, Screen.height * 0.063f, (youtube.sprite.bounds.size.y / youtube.sprite.bounds.size.x) * (Screen.width * 0.31f));

		leaderboardButton.rectTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Right, Screen.width * 0.125f, Screen.height * 0.09f);
		leaderboardButton.rectTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Top, Screen.height * 0.183f, Screen.height * 0.09f);

		rankingTitle.fontSize = (int)(Screen.width / 27f);
		rankingTitle.rectTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Right, Screen.width * 0.135f, Screen.width * 0.15f);
		rankingTitle.rectTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Top, Screen.height * 0.275f, Screen.height * 0.03f);

		// rankingTitle2 starts transparent and inactive; showLeaderboard activates it and Update
		// fades it in.
		rankingTitle2.fontSize = (int)(Screen.width / 11.5f);
		rankingTitle2.rectTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, Screen.width * 0.185f, Screen.width * 0.15f);
		rankingTitle2.rectTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Top, Screen.height * 0.047f, Screen.height * 0.03f);
		defPosRankingTitle2 = rankingTitle2.transform.localPosition;
		rankingTitle2.color = new Color (1, 1, 1, 0);
		rankingTitle2.gameObject.SetActive (false);

		buttonPlay.rectTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Bottom, Screen.height * 0.23f, Screen.height * 0.26f);
		buttonPlay.rectTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, Screen.width * 0.5f - (Screen.height * 0.26f) / 2, Screen.height * 0.26f);
		buttonShadowPlay.rectTransform.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, Screen.height * 0.26f);
		buttonShadowPlay.rectTransform.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, Screen.height * 0.26f);
		buttonPlayText.fontSize = (int)(Screen.width / 11.5f);

		buttonText1.text = LocalizationText.GetText ("difficulty1");
		buttonText2.text = LocalizationText.GetText ("difficulty2");
		buttonText3.text = LocalizationText.GetText ("difficulty3");
		title.text = LocalizationText.GetText ("difficulty");
		subTitle.text = LocalizationText.GetText ("difficulty1SubTitle");
		buttonPlayText.text = LocalizationText.GetText ("play");

		//Card
		Vector2 cardSize = new Vector2 (Screen.width, Screen.height/10f);

		songCell.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, cardSize.x);
		songCell.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, cardSize.y, cardSize.y);

		defPosArtistImage = new Vector3[2];
		defPosArtistName = new Vector3[2];
		defPosSongName = new Vector3[2];

		// The leaderboard layout (index 1) is applied and recorded first, then the default layout
		// (index 0) overwrites it, so the card ends in its default place; swapping the two blocks
		// would leave the leaderboard layout showing.
		songTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, cardSize.x * 0.37f, cardSize.x * 0.25f);
		songTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, cardSize.y * 0.58f, cardSize.y * 0.3f);
		defPosSongName[1] = songTitle.transform.localPosition;
		artistName.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, cardSize.x * 0.37f, cardSize.x * 0.3f);
		artistName.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, cardSize.y * 0.85f, cardSize.y * 0.3f);
		defPosArtistName[1] = artistName.transform.localPosition;
		maskImageUI.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, cardSize.x * 0.188f, cardSize.y * 0.65f);
		maskImageUI.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, cardSize.y * 0.55f, cardSize.y * 0.65f);
		defPosArtistImage[1] = maskImageUI.transform.localPosition;

		songTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, cardSize.x * 0.185f, cardSize.x * 0.25f);
		songTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, cardSize.y * 0.16f, cardSize.y * 0.3f);
		defPosSongName[0] = songTitle.transform.localPosition;
		songTitle.text = string.Empty;
		artistName.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, cardSize.x * 0.185f, cardSize.x * 0.3f);
		artistName.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, cardSize.y * 0.45f, cardSize.y * 0.3f);
		defPosArtistName[0] = artistName.transform.localPosition;
		artistName.text = string.Empty;
		maskImageUI.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, cardSize.x * 0.05f, cardSize.y * 0.65f);
		maskImageUI.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, cardSize.y * 0.12f, cardSize.y * 0.65f);
		// The artist image is sized to the mask rect so the image fills the masked area.
		artistImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, maskImageUI.rectTransform.sizeDelta.x);
		artistImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, maskImageUI.rectTransform.sizeDelta.y); 
		defPosArtistImage[0] = maskImageUI.transform.localPosition;
		
		songTitle.fontSize = (int)cardSize.x / 20;
		artistName.fontSize = (int)cardSize.x / 22;
		duration.fontSize = (int)cardSize.x / 24;
		stars.fontSize = (int)cardSize.x / 28;
		like.fontSize = (int)cardSize.x / 20;
		points.fontSize = (int)cardSize.x / 21;

		leaderboardTitle.fontSize = (int)cardSize.x / 15;

		duration.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, cardSize.x * 0.25f + songTitle.rectTransform.sizeDelta.x, cardSize.x * 0.3f);
		duration.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, cardSize.y * 0.16f, cardSize.y * 0.3f);

		stars.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, cardSize.x * 0.13f, cardSize.x * 0.18f);
		stars.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, cardSize.y * 0.2f, cardSize.y * 0.24f);
		stars.text = "\uEB15\uEB15\uEB15\uEB15\uEB15";

		points.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, cardSize.x * 0.135f, cardSize.x * 0.18f);
		points.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, cardSize.y * 0.438f, cardSize.y * 0.27f);
		points.text = "0,0";

		buttonLike.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, cardSize.x * 0.059f, cardSize.x * 0.2f);
		buttonLike.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, cardSize.y * 0.1f, cardSize.y * 0.8f);

		// PlayerPrefs.GetInt returns 0 for a missing key, and with 0 setDificulty highlights no
		// button.
		setDificulty (PlayerPrefs.GetInt ("difficult"));

		// These are read only after every layout step above, so load can put widgets back exactly
		// where Awake left them after play has moved them off-screen.
		defPosTabBar = tabBar.transform.position;
		defPosTitle = title.transform.position;
		defPosSongCell = songCell.transform.position;
		defScaleButtonPlay = buttonPlay.transform.localScale;
		defPosSubtitle = subTitle.transform.position;
		defPosYoutube = youtube.transform.position;
		defPosSpotify = spotify.transform.position;
		defPosLeaderboard = leaderboardButton.transform.position;
		defPosRankingTitle = rankingTitle.transform.position;

		audioSource = GetComponent<AudioSource> ();

		loadingTitle.gameObject.SetActive (false);
		loadingImage.gameObject.SetActive (false);
		loadingAnimation.gameObject.SetActive (false);

		// The panel starts inactive; restart activates it.
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Rebuilds the card for currentSong and slides the panel in after delay seconds. currentSong
	/// must already be set, as both loadSong overloads do before calling it. Widgets moved by play
	/// or the leaderboard are first reset to the recorded defaults.
	/// </summary>
	void load(float delay)
	{
		Vector2 cardSize = new Vector2 (Screen.width, Screen.height/10f);

		buttonText1.text = LocalizationText.GetText ("difficulty1");
		buttonText2.text = LocalizationText.GetText ("difficulty2");
		buttonText3.text = LocalizationText.GetText ("difficulty3");
		title.text =  LocalizationText.GetText ("difficulty");
		subTitle.text = LocalizationText.GetText ("difficulty1SubTitle");
		buttonPlayText.text = 	LocalizationText.GetText ("play");

		setDificulty (PlayerPrefs.GetInt ("difficult"));



		maskImageUI.transform.localPosition = defPosArtistImage[0];
		artistName.transform.localPosition = defPosArtistName[0];
		songTitle.transform.localPosition = defPosSongName[0];

		// The panel is snapped to its hidden position first so the DOMove below always slides it
		// up from off-screen.
		screenRect.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Bottom, -Screen.height, Screen.height);
		tabBar.transform.position = defPosTabBar;
		title.transform.position = defPosTitle;
		songCell.transform.position = defPosSongCell;
		buttonPlay.transform.localScale = defScaleButtonPlay;
		subTitle.transform.position = defPosSubtitle;
		youtube.transform.position = defPosYoutube;
		spotify.transform.position = defPosSpotify;
		leaderboardButton.transform.position = defPosLeaderboard;
		rankingTitle.transform.position = defPosRankingTitle;

		//load data
		Artist artist = DBFacade.Instance.getArtist(currentSong.artist_id);
		Match matchScore = DBFacade.Instance.getMaxScoreSong(currentSong.id);
		artistName.text = artist.name;

		float maxWidth = cardSize.x * 0.34f;
		// The title's preferred width is measured for the full name before it is shown, to decide
		// whether it must be shortened.
		float Swidth = songTitle.cachedTextGenerator.GetPreferredWidth (currentSong.name, songTitle.GetGenerationSettings (Vector2.zero));
		songTitle.text = currentSong.name;
		// A name wider than 34% of the card keeps all but the last four visible characters and
		// gets "..." appended; a shorter one gets a rect exactly as wide as the text, so duration
		// sits right after it.
		if (Swidth > maxWidth) {
			songTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, cardSize.x * 0.185f, maxWidth);
			songTitle.text = songTitle.text.Substring (0, songTitle.cachedTextGenerator.characterCountVisible - 4) + "...";
		} else {
			songTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, cardSize.x * 0.185f, Swidth);
		}
		duration.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, cardSize.x * 0.2f + songTitle.rectTransform.sizeDelta.x, cardSize.x * 0.1f);
		points.text = matchScore.score+string.Empty;
		// The first four characters of the time string are shown with dots turned into colons,
		// e.g. "3.452" becomes "(3:45)"; the string needs at least four characters.
		duration.text = "("+currentSong.time.Substring(0,4).Replace(".",":")+")";

		// SHOW -START-
		screenRect.transform.DOMove (defPos [1], 0.8f).SetDelay (delay).SetEase (Ease.OutExpo);
		// Stars are recomputed only for songs whose unlock is not 0; otherwise stars keeps the
		// text copied from the cell in loadSong.
		if(currentSong.unlock != 0)
		{
			points.text = matchScore.score + string.Empty;
			
			stars.text = sempty + sempty + sempty + sempty + sempty;
			
			if (matchScore.notes > 0) {
				// Hits as a percentage of the song's note count for the played difficulty; e.g. 45
				// of 60 gives 75, which falls in the 60 to 90 band and shows four sfull.
				float porcentaje = ((matchScore.notes * 100)/currentSong.getTotalNotes(matchScore.difficulty));
				// The bands are (0,20], (20,40], (40,60], (60,90] and above 90, giving one to five
				// sfull; a percentage of 0 or less leaves all five sempty.
				if(porcentaje > 0 && porcentaje <= 20)
				{
					stars.text = sfull + sempty + sempty + sempty + sempty;
				}
				if(porcentaje > 20 && porcentaje <= 40)
				{
					stars.text = sfull + sfull + sempty + sempty + sempty; 
				}
				if(porcentaje > 40 && porcentaje <= 60)
				{
					stars.text = sfull + sfull + sfull + sempty + sempty;
				}
				if(porcentaje > 60 && porcentaje <= 90)
				{
					stars.text = sfull + sfull + sfull + sfull + sempty;
				}
				if(porcentaje > 90)
				{
					stars.text = sfull + sfull + sfull + sfull + sfull;
				}
			}
		}
		if (DBFacade.Instance.checkLike (currentSong.id)) {
			isFavorite = true;
			like.text = "\uF004";
		} else {
			isFavorite = false;
			like.text = "\uF08A";
		}
		
		// Cells of type SongCell supply a ready sprite, so only the SongCellQ path reads the photo
		// from disk.
		if (loadImage) {
			StartCoroutine(loadArtistImage(artist.photo));
		}
		// The loading widgets shown by loadGame are hidden again whenever a song is loaded.
		loadingAnimation.Stop ();
		loadingTitle.gameObject.SetActive (false);
		loadingImage.gameObject.SetActive (false);
		loadingAnimation.gameObject.SetActive (false);
	}

	/// <summary>
	/// Reuses the cell's sprite and stars text, and opens after a half-second delay.
	/// </summary>
	public void loadSong(SongCell cell, GameSection newSection)
	{
		currentSong = cell.currentSong;
		gameSection = newSection;
		stars.text = cell.stars.text;
		artistImage.sprite = cell.artistImage.sprite;
		loadImage = false;
		load (0.5f);
	}

	/// <summary>
	/// Copies the stars text, then loads the artist photo from disk and opens with no delay.
	/// </summary>
	public void loadSong(SongCellQ cell, GameSection newSection)
	{
		currentSong = cell.currentSong;
		gameSection = newSection;
		stars.text = cell.stars.text;
		loadImage = true;
		load (0f);
	}

	/// <summary>
	/// Reads the image file through WWW, scales it to the mask texture's size with Resize and wraps
	/// it in a sprite whose pivot is its bottom-left corner. The unscaled texture is destroyed once
	/// the resized copy exists.
	/// </summary>
	public IEnumerator loadArtistImage(string imagePath) {
		WWW localFile = new WWW ("file://" + imagePath);
		yield return localFile;
		Texture2D downloaded = localFile.texture;
		localFile.Dispose ();
		Texture2D texture = Resize (downloaded, maskImage.width, maskImage.height);
		Destroy (downloaded);
		artistImage.sprite = Sprite.Create (texture, new Rect (0.0f, 0.0f, maskImage.width, maskImage.height), Vector2.zero);
		// The sprite loaded before is no longer shown; a SongCell's own sprite is never destroyed here.
		if (loadedSprite != null) {
			Destroy (loadedSprite.texture);
			Destroy (loadedSprite);
		}
		loadedSprite = artistImage.sprite;
	}

	public void hide()
	{
		// Slides the panel back to the hidden position from Awake; the object stays active.
		screenRect.transform.DOMove (defPos [0], 0.4f).SetEase (Ease.OutExpo);

	}

	public void play()
	{
		HUD.Instance.showHeader (gameSection);

		// Screen y of 1.3 times the height is above the top edge and -0.3 times the height is
		// below the bottom, converted to world space through HUDCamera, so the top widgets leave
		// upwards and the link widgets downwards.
		Vector3 songCellPos = new Vector3(tabBar.transform.position.x, HUDCamera.ScreenToWorldPoint(new Vector3(Screen.width/2,( Screen.height * 1.3f), 0)).y, tabBar.transform.position.z);
		Vector3 buttonLinksPos = new Vector3(tabBar.transform.position.x, HUDCamera.ScreenToWorldPoint(new Vector3(Screen.width/2, -Screen.height * 0.3f, 0)).y, tabBar.transform.position.z);

		tabBar.transform.DOMove (new Vector3(tabBar.transform.position.x, songCellPos.y, tabBar.transform.position.z), 0.4f);
		title.transform.DOMove (new Vector3(title.transform.position.x, songCellPos.y, title.transform.position.z), 0.3f);
		songCell.transform.DOMove (new Vector3(songCell.transform.position.x, songCellPos.y, songCell.transform.position.z), 0.2f);
		leaderboardButton.transform.DOMove (new Vector3(leaderboardButton.transform.position.x, songCellPos.y, leaderboardButton.transform.position.z), 0.2f);
		rankingTitle.transform.DOMove (new Vector3(rankingTitle.transform.position.x, songCellPos.y, rankingTitle.transform.position.z), 0.2f);
		buttonPlay.transform.DOScale (Vector3.zero, 0.3f).SetEase (Ease.InExpo);
		subTitle.transform.DOMove (new Vector3(subTitle.transform.position.x, buttonLinksPos.y, songCell.transform.position.z), 0.2f);
		youtube.transform.DOMove (new Vector3(youtube.transform.position.x, buttonLinksPos.y, songCell.transform.position.z), 0.2f);
		spotify.transform.DOMove (new Vector3(spotify.transform.position.x, buttonLinksPos.y, songCell.transform.position.z), 0.2f);

		HUD.Instance.hide ();

		audioSource.Play ();

		songCounter ++;

		// With the counter at 3, 6, 9 and so on, music stops and the ad is shown after 0.3
		// seconds; on other calls a rewarded video is requested and the game loads after 0.5
		// seconds.
		if (songCounter % 3 == 0) {
			HUD.Instance.playBackgroundMusic(false);
			// Invoke finds methods by name, so renaming showVideoAds or loadGame breaks these
			// delayed calls silently.
			Invoke ("showVideoAds", 0.3f);
		} else {
			ADMobFacade.Instance.RequestRewardBasedVideo();
			Invoke ("loadGame", 0.5f);
		}
	}

	private void showVideoAds()
	{
		ADMobFacade.Instance.ShowRewardBasedVideo();

	}

	/// <summary>
	/// Loads the game after the same half-second delay play uses when it shows no ad.
	/// </summary>
	public void backPlay()
	{
		Invoke ("loadGame", 0.5f);
	}

	/// <summary>
	/// The loading widgets stay visible until the next load hides them.
	/// </summary>
	public void loadGame()
	{
		HUD.Instance.playBackgroundMusic(false);
		GameManager.Instance.loadLevel ("Game", currentSong.id);
		loadingTitle.text = LocalizationText.GetText ("loadingsong");
		loadingTitle.gameObject.SetActive (true);
		loadingImage.gameObject.SetActive (true);
		loadingAnimation.gameObject.SetActive (true);
		loadingAnimation.Play ();
	}

	public void hidePlay()
	{
		gameObject.SetActive (false);
	}

	/// <summary>
	/// All three buttons are first made transparent with white text, then only the one matching
	/// newDificulty is filled; values other than 1, 2 or 3 leave none highlighted. The value is
	/// written to PlayerPrefs only when it changed, and HUD is told on every call.
	/// </summary>
	public void setDificulty (int newDificulty)
	{
		button1.color = new Color(9f/255f, 250f/255f, 208f/255f, 0);
		button2.color = new Color(9f/255f, 250f/255f, 208f/255f, 0);
		button3.color = new Color(9f/255f, 250f/255f, 208f/255f, 0);
		buttonText1.color = Color.white;
		buttonText2.color = Color.white;
		buttonText3.color = Color.white;
		if (newDificulty == 1) {
			button1.color = new Color(9f/255f, 250f/255f, 208f/255f, 1);
			buttonText1.color = new Color(49f/255f, 74f/255f, 227f/255f, 1);
		}
		if (newDificulty == 2) {
			button2.color = new Color(9f/255f, 250f/255f, 208f/255f, 1);
			buttonText2.color = new Color(49f/255f, 74f/255f, 227f/255f, 1);
		}
		if (newDificulty == 3) {
			button3.color = new Color(9f/255f, 250f/255f, 208f/255f, 1);
			buttonText3.color = new Color(49f/255f, 74f/255f, 227f/255f, 1);
		}
		if (PlayerPrefs.GetInt ("difficult") != newDificulty ) {
			PlayerPrefs.SetInt ("difficult", newDificulty);
		}
		HUD.Instance.setDificulty ();
	}


	/// <summary>
	/// These two flags drive the per-frame fades in Update; show and hide each set one and clear
	/// the other, so at most one fade runs.
	/// </summary>
	bool showingLeaderboard = false;
	bool hidingLeaderboard = false;
	public void showLeaderboard()
	{
		showingLeaderboard = true;
		hidingLeaderboard = false;
		if (hudLeaderboard != null) {
			hudLeaderboard.show (currentSong.id);
		}
		// Buttons under the leaderboard are disabled so taps do not reach them while it is open.
		youtube.GetComponent<Button>().enabled = false;
		spotify.GetComponent<Button>().enabled = false;
		buttonPlay.GetComponent<Button>().enabled = false;
		button1.GetComponent<Button>().enabled = false;
		button2.GetComponent<Button>().enabled = false;
		button3.GetComponent<Button>().enabled = false;
		rankingTitle2.color = new Color (1, 1, 1, 0);
		rankingTitle2.gameObject.SetActive (true);
		// rankingTitle2 is moved 100 units up and then eased down to its recorded local y over one
		// second, while Update fades it in.
		rankingTitle2.transform.localPosition = new Vector3 (rankingTitle2.transform.localPosition.x, rankingTitle2.transform.localPosition.y + 100, rankingTitle2.transform.localPosition.z);
		rankingTitle2.transform.DOLocalMoveY (defPosRankingTitle2.y, 1).SetEase (Ease.OutExpo);

		
		maskImageUI.transform.DOLocalMove (defPosArtistImage[1], 0.8f).SetEase (Ease.OutExpo);
		artistName.transform.DOLocalMove (defPosArtistName[1], 0.8f).SetEase (Ease.OutExpo);
		songTitle.transform.DOLocalMove (defPosSongName[1], 0.8f).SetEase (Ease.OutExpo);
		// duration is placed 1.1 title widths to the right of the song title's leaderboard
		// position.
		duration.transform.DOLocalMove (new Vector3 (defPosSongName [1].x + songTitle.rectTransform.sizeDelta.x * 1.1f, defPosSongName [1].y, defPosSongName [1].z), 0.8f).SetEase (Ease.OutExpo);
		HUD.Instance.showHeader (GameSection.Leaderboard);
	}

	/// <summary>
	/// Reverses showLeaderboard: re-enables the buttons, slides rankingTitle2 up 100 units, returns
	/// the card to the default layout and picks the header from the section passed to loadSong.
	/// </summary>
	public void hideLederboard()
	{
		hidingLeaderboard = true;
		showingLeaderboard = false;
		hudLeaderboard.hide ();
		youtube.GetComponent<Button>().enabled = true;
		spotify.GetComponent<Button>().enabled = true;
		buttonPlay.GetComponent<Button>().enabled = true;
		button1.GetComponent<Button>().enabled = true;
		button2.GetComponent<Button>().enabled = true;		
		button3.GetComponent<Button>().enabled = true;
		rankingTitle2.transform.DOLocalMoveY (defPosRankingTitle2.y + 100, 1).SetEase (Ease.OutExpo);

		maskImageUI.transform.DOLocalMove (defPosArtistImage[0], 0.8f).SetEase (Ease.OutExpo);
		artistName.transform.DOLocalMove (defPosArtistName[0], 0.8f).SetEase (Ease.OutExpo);
		songTitle.transform.DOLocalMove (defPosSongName[0], 0.8f).SetEase (Ease.OutExpo);
		duration.transform.DOLocalMove (new Vector3 (defPosSongName [0].x + songTitle.rectTransform.sizeDelta.x * 1.1f, defPosSongName [0].y, defPosSongName [1].z), 0.8f).SetEase (Ease.OutExpo);
		if(gameSection == GameSection.GameQuickMatch)
			HUD.Instance.showHeader (GameSection.QuickMatchPlay);
		else
			HUD.Instance.showHeader (GameSection.ConcertPlay);
	}

	/// <summary>
	/// Each frame moves alpha by 0.1, so a fade from 1 to 0 takes about ten frames. Each fade ends
	/// only on rankingTitle's alpha, as every widget steps together.
	/// </summary>
	void Update()
	{
		if (showingLeaderboard) {
			setOpacity (buttonPlay, -0.1f);
			setOpacity (stars, -0.1f);
			setOpacity (points, -0.1f);
			setOpacity (leaderboardTitle, -0.1f);
			setOpacity (leaderboardButton, -0.1f);
			setOpacity (like, -0.1f);
			setOpacity (rankingTitle, -0.1f);
			setOpacity (rankingTitle2, 0.1f);
			if (rankingTitle.color.a <= 0 ) {
				showingLeaderboard = false;
			}
		}

		if (hidingLeaderboard) {
			setOpacity (buttonPlay, 0.1f);
			setOpacity (stars, 0.1f);
			setOpacity (points, 0.1f);
			setOpacity (leaderboardTitle, 0.1f);
			setOpacity (leaderboardButton, 0.1f);
			setOpacity (like, 0.1f);
			setOpacity (rankingTitle, 0.1f);
			setOpacity (rankingTitle2, -0.1f);
			if(rankingTitle.color.a >=1)
			{
				hidingLeaderboard = false;
			}
		}
	}

	public void showSpotify()
	{
		Application.OpenURL (currentSong.spotify_url);
	}
	
	public void showYoutube()
	{
		Application.OpenURL (currentSong.youtube_url);
	}

	/// <summary>
	/// Sets the song by id and slides the panel in without rebuilding the card, unlike load.
	/// </summary>
	public void showPlay(int song_id)
	{
		currentSong = DBFacade.Instance.getSong (song_id);
		screenRect.transform.DOMove (defPos [1], 0.8f).SetDelay (0.5f).SetEase (Ease.OutExpo);
	}
	/// <summary>
	/// isFavorite flips only when setLike returns true, but the glyph is redrawn on every call to
	/// match it.
	/// </summary>
	public void addLike()
	{
		if (DBFacade.Instance.setLike (currentSong.id)) {
			isFavorite = !isFavorite;
		}
		if (isFavorite) {
			like.text = "\uF004";
		} else {
			like.text = "\uF08A";
		}
	}

	/// <summary>
	/// Scales source to the given size by blitting into a temporary RenderTexture with point
	/// filtering and reading the pixels back into a new texture. The source's filter mode is
	/// changed as a side effect. The active RenderTexture is cleared and the temporary one released
	/// before returning, and the caller owns the new texture.
	/// </summary>
	public Texture2D Resize(Texture2D source, int newWidth, int newHeight) {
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

	/// <summary>
	/// With all set, n becomes the alpha; otherwise n is added to the current alpha, which is how
	/// Update fades.
	/// </summary>
	private void setOpacity(Text text, float n, bool all = false)
	{
		if (all) {
			text.color = new Color (text.color.r, text.color.g, text.color.b, n);
		} else {
			text.color = new Color (text.color.r, text.color.g, text.color.b, text.color.a + n);
		}
	}
	private void setOpacity(Image image, float n, bool all = false)
	{
		if (all) {
			image.color = new Color (image.color.r, image.color.g, image.color.b, n);
		} else {
			image.color = new Color (image.color.r, image.color.g, image.color.b, image.color.a + n);
		}
	}

	public void restart()
	{
		gameObject.SetActive (true);
	}

	/// <summary>
	/// Cancels pending Invoke calls such as loadGame or showVideoAds and any image load still
	/// running in loadArtistImage.
	/// </summary>
	public void release()
	{
		CancelInvoke ();
		StopAllCoroutines ();
	}
}

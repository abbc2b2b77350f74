/*
 * Runs a home screen. On start it sizes and places the background, logos, intro texts and two
 * buttons from the screen and camera size, and sets the background drifting and pulsing in endless
 * DOTween loops. PlayerPrefs flags choose between a timed launch sequence (logo, then info, then
 * an update check, with a tutorial branch) and calling startHome at once. startHome fades the
 * background in and flips the buttons into view on timers, while Update carries out those fades
 * frame by frame through shared flags. Choosing play or concert reverses the animation and loads a
 * level one second later.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Home : MonoBehaviour {

	public Camera homeCamera;

	public SpriteRenderer backgroundSprite;
	public SpriteRenderer lineBackground;

	public GameObject loadingCanvas;
	public GameObject loadingInfo;
	public GameObject loadingLogo;

	public Image logoPulso;
	public Image logoPeltano;
	public Image logoInfo;
	public Image logoHeadphones;

	public Text textIntro1;
	public Text textIntro2;
	public Text textIntro3;

	public SpriteRenderer buttonConciert;
	public SpriteRenderer buttonShadowConciert;
	public tk2dTextMesh[] buttonTitleConciert;
	/// <summary>
	/// While true, Update raises the alpha of this button, its shadow and its titles every frame;
	/// animationDelay1 sets it and Update clears it.
	/// </summary>
	bool showButtonConciert = false;

	public SpriteRenderer buttonPlay;
	public SpriteRenderer buttonShadowPlay;
	public tk2dTextMesh[] buttonTitlePlay;
	bool showButtonPlay = false;

	public SpriteRenderer effect1;
	public SpriteRenderer effect2;

	/// <summary>
	/// Fade flags polled each frame by Update: hideAnimation sets hideBackground and startHome sets
	/// showBackground.
	/// </summary>
	bool hideBackground;
	bool showBackground;

	void Start () {

		// Sprite height and the orthographic view height are both in world units, so their ratio
		// is the scale that makes the sprite exactly fill the screen vertically.
		float height = backgroundSprite.sprite.bounds.size.y;
		float worldScreenHeight = homeCamera.orthographicSize * 2f;

		// Example: orthographicSize 5 gives worldScreenHeight 10, and a sprite 4 units tall gets
		// scale 10/4*1.1 = 2.75, leaving a margin so the drift below never shows an edge.
		backgroundSprite.transform.localScale = new Vector3 ((worldScreenHeight/height)*1.1f, (worldScreenHeight/height)*1.1f, 1);

		// Waypoints stay within 0.2 world units of the origin at z 10, so the background only
		// wanders slightly behind the buttons.
		Vector3[] path = new Vector3[]{new Vector3(0,0,10),new Vector3(-0.2f,0.2f,10),new Vector3(0.2f,0.2f,10),new Vector3(0.2f,-0.2f,10),new Vector3(-0.2f,-0.2f,10)};
		backgroundSprite.transform.DOPath(path, 50, PathType.CatmullRom, PathMode.TopDown2D, 10, Color.white).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
		// The target comes from the scale just set, so the background pulses between 1.1 and 1.21
		// times the screen height.
		backgroundSprite.transform.DOScale(backgroundSprite.transform.localScale*1.1f, 8.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);

		// The left inset is the centre fraction minus half the width, which centres the logo at
		// 51% of the screen. Example: width 1000 gives size 450 and inset 510 - 225 = 285.
		logoPulso.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, (Screen.width*0.51f)-((Screen.width*0.45f)/2), Screen.width*0.45f);
		// Height is taken from Screen.width too, so the logo keeps a square box whatever the
		// aspect ratio.
		logoPulso.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, Screen.height*0.29f, Screen.width*0.45f);

		logoPeltano.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, (Screen.width*0.5f)-((Screen.width*0.26f)/2), Screen.width*0.26f);
		logoPeltano.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, Screen.height*0.185f, Screen.width*0.13f);

		// Font size follows screen width, so a 1080-pixel-wide screen gets size 40.
		textIntro1.fontSize = (int)(Screen.width / 27f);
		textIntro1.text = LocalizationText.GetText("logintext1");
		textIntro1.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, (Screen.width*0.5f)-((Screen.width*0.7f)/2), Screen.width*0.7f);
		textIntro1.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, Screen.height*0.28f, Screen.width*0.15f);
	
		logoInfo.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, (Screen.width*0.502f)-((Screen.width*0.14f)/2), Screen.width*0.14f);
		logoInfo.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, Screen.height*0.435f, Screen.width*0.14f);

		textIntro2.fontSize = (int)(Screen.width / 27f);
		textIntro2.text = LocalizationText.GetText("logintext2");
		textIntro2.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, (Screen.width*0.5f)-((Screen.width*0.7f)/2), Screen.width*0.7f);
		textIntro2.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, Screen.height*0.5f, Screen.width*0.15f);

		logoHeadphones.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, (Screen.width*0.53f)-((Screen.width*0.26f)/2), Screen.width*0.26f);
		logoHeadphones.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, Screen.height*0.69f, Screen.width*0.26f);

		textIntro3.fontSize = (int)(Screen.width / 25f);
		textIntro3.text = LocalizationText.GetText("logintext3");
		textIntro3.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, (Screen.width*0.5f)-((Screen.width*0.7f)/2), Screen.width*0.7f);
		textIntro3.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, Screen.height*0.825f, Screen.width*0.15f);
	
		height = lineBackground.sprite.bounds.size.y;
		// Unlike the main background, this one has no 1.1 margin and matches the screen height
		// exactly.
		lineBackground.transform.localScale = new Vector3 (worldScreenHeight/height, worldScreenHeight/height, 9.5f);
		// Placed at 57% of screen width and half its height, 9.5 units in front of the camera.
		lineBackground.transform.position = homeCamera.ScreenToWorldPoint (new Vector3 (Screen.width * 0.57f, Screen.height / 2, 9.5f));

		loadingInfo.SetActive (false);

		height = buttonConciert.sprite.bounds.size.y;
		// Dividing by 3.05 makes each button a little under a third of the screen height.
		buttonConciert.transform.localScale = new Vector3 ((worldScreenHeight/height)/3.05f, (worldScreenHeight/height)/3.05f, 1);

		buttonPlay.transform.localScale = buttonConciert.transform.localScale;

		// Screen y grows upward, so the concert button sits at 74% height, above the play button
		// at 39.5%.
		buttonConciert.transform.position = homeCamera.ScreenToWorldPoint (new Vector3 (Screen.width*0.52f, Screen.height*0.74f, 9));
		buttonPlay.transform.position = homeCamera.ScreenToWorldPoint (new Vector3 (Screen.width*0.52f, Screen.height*0.395f, 9));

		// Turned 90 degrees on X so it is edge-on and unseen until animationDelay1 rotates it back
		// to zero.
		buttonConciert.transform.eulerAngles = new Vector3(90,0,0);

		updateTexts ();

		// GetInt returns 0 for a missing key, so this branch runs while "start" is unset or 0, and
		// it stores 1 so later starts go straight to startHome.
		if (PlayerPrefs.GetInt ("start") == 0) {
			HUD.Instance.hide ();
			hideButtons (true);
			PlayerPrefs.SetInt ("start", 1);
			if (PlayerPrefs.GetInt ("tutorial") == 0) {
				PlayerPrefs.SetInt ("tutorial", 1);
				HUD.Instance.showTutorial (0);
				// Logo shows for 4 seconds, then the info panel for 4 more, before the update
				// check.
				Invoke ("showLaunchScreenTutorial", 4);
			} else {
				Invoke ("showLaunchScreen", 4);
			}
		} else {
			startHome ();
		}

	}

	void showLaunchScreenTutorial(){
		loadingLogo.SetActive (false);
		loadingInfo.SetActive (true);
		Invoke ("checkUpdatesTutorial", 4);
	}

	void showLaunchScreen(){
		loadingLogo.SetActive (false);
		loadingInfo.SetActive (true);
		Invoke ("checkUpdates", 4);
	}

	/// <summary>
	/// Hides only the info panel; the loading canvas stays active here.
	/// </summary>
	void checkUpdates(){
		HUD.Instance.checkUpdate ();
		loadingInfo.SetActive (false);
	}

	/// <summary>
	/// Hides the whole loading canvas through showTutorial before asking for the update check.
	/// </summary>
	void checkUpdatesTutorial(){
		showTutorial ();
		HUD.Instance.checkUpdate ();
	}

	void showTutorial(){
		loadingCanvas.SetActive (false);
	}

	public void startHome(){

		// Returns while the HUD reports a tutorial, leaving the loading canvas as it is.
		if (HUD.Instance.isTutorial ()) {
			return;
		}

		loadingCanvas.SetActive (false);

		HUD.Instance.hidePauseButton ();
		HUD.Instance.playBackgroundMusic(true);
		HUD.Instance.showAds ();
		// A true argument enables the button components.
		hideButtons (true);

		HUD.Instance.showHeader (GameSection.Home, true, false);

		// Alpha starts at 0 so the showBackground fade in Update rises from transparent; at 0.05
		// per frame it takes 20 frames.
		backgroundSprite.color = new Color (1, 1, 1, 0);
		showBackground = true;
		// The concert button flips in after 1 second and the play button half a second later.
		Invoke ("animationDelay1", 1f);
		Invoke ("animationDelay2", 1.5f);
	}

	public void backHome(){
		HUD.Instance.showHeader (GameSection.Home, false, false);
	}

	void animationDelay1(){
		buttonConciert.transform.DORotate (Vector3.zero,0.5f,RotateMode.FastBeyond360).SetEase (Ease.OutExpo);
		showButtonConciert = true;
	}

	void animationDelay2(){
		buttonPlay.transform.DORotate (Vector3.zero,0.5f,RotateMode.FastBeyond360).SetEase (Ease.OutExpo);
		showButtonPlay = true;
	}

	/// <summary>
	/// Fades step by a fixed amount per frame, so their speed depends on frame rate.
	/// </summary>
	void Update(){
		if (showButtonConciert) {
			buttonConciert.color = new Color (buttonConciert.color.r, buttonConciert.color.g, buttonConciert.color.b, buttonConciert.color.a + 0.2f);
			buttonShadowConciert.color = new Color (buttonShadowConciert.color.r, buttonShadowConciert.color.g, buttonShadowConciert.color.b, buttonShadowConciert.color.a + 0.2f);
			foreach (tk2dTextMesh title in buttonTitleConciert) {
				title.color = new Color (title.color.r, title.color.g, title.color.b, title.color.a + 0.05f);
				// The stop test sits inside the title loop, so the flag clears only when a title's
				// alpha reaches 1.1; from 0 that takes 22 steps of 0.05, while the button alpha
				// keeps rising by 0.2 each of those frames.
				if (title.color.a >= 1.1f) {
					showButtonConciert = false;
				}
			}
		}
		if (showButtonPlay) {
			buttonPlay.color = new Color (buttonPlay.color.r, buttonPlay.color.g, buttonPlay.color.b, buttonPlay.color.a + 0.2f);
			buttonShadowPlay.color = new Color (buttonShadowPlay.color.r, buttonShadowPlay.color.g, buttonShadowPlay.color.b, buttonShadowPlay.color.a + 0.2f);
			foreach (tk2dTextMesh title in buttonTitlePlay) {
				title.color = new Color (title.color.r, title.color.g, title.color.b, title.color.a + 0.05f);
				if (title.color.a >= 1.1f) {
					showButtonPlay = false;
				}
			}
		}
		if (hideBackground) {
			backgroundSprite.color = new Color (backgroundSprite.color.r, backgroundSprite.color.g, backgroundSprite.color.b, backgroundSprite.color.a - 0.05f);
			// The effects follow the background alpha minus 0.1, so they fade out a step ahead of
			// it.
			effect1.color = new Color (1, 1, 1, backgroundSprite.color.a - 0.1f);
			effect2.color = new Color (1, 1, 1, backgroundSprite.color.a - 0.1f);
			if (backgroundSprite.color.a <= 0) {
				hideBackground = false;
			}
		}
		if (showBackground) {
			backgroundSprite.color = new Color (backgroundSprite.color.r, backgroundSprite.color.g, backgroundSprite.color.b, backgroundSprite.color.a + 0.05f);
			// While fading in, the effects stay 0.1 above the background alpha.
			effect1.color = new Color (1, 1, 1, backgroundSprite.color.a + 0.1f);
			effect2.color = new Color (1, 1, 1, backgroundSprite.color.a + 0.1f);
			if (backgroundSprite.color.a >= 1) {
				showBackground = false;
			}
		}
	}

	void play(){
		HUD.Instance.hideAds ();
		// The scene loads after one second so the button flip and the background fade in Update
		// can play first; the buttons stop answering so that no second load is queued.
		hideButtons (false);
		Invoke ("loadQuickMatch", 1);
		hideAnimation ();
	}

	void concert(){
		HUD.Instance.hideAds ();
		hideButtons (false);
		Invoke ("loadConcert", 1);
		hideAnimation ();
	}

	void loadQuickMatch(){
		GameManager.Instance.loadLevel("QuickMatch",-1);
	}

	void loadConcert(){
		GameManager.Instance.loadLevel("Concerts",-1);
	}

	void hideAnimation(){
		// Stops the endless path and pulse tweens where they are, so the doubling below starts
		// from the current scale.
		backgroundSprite.transform.DOKill (false);
		backgroundSprite.transform.DOScale(backgroundSprite.transform.localScale*2, 1);
		// Both buttons turn back to 90 degrees on X, going edge-on as they did before
		// animationDelay1.
		buttonConciert.transform.DORotate (new Vector3(90,0,0),0.5f,RotateMode.FastBeyond360).SetEase (Ease.OutExpo);
		buttonPlay.transform.DORotate (new Vector3(90,0,0),0.5f,RotateMode.FastBeyond360).SetEase (Ease.OutExpo);
		hideBackground = true;
	}

	/// <summary>
	/// The argument is written straight to the enabled flag: true lets the buttons respond and
	/// false stops them.
	/// </summary>
	public void hideButtons(bool newState){
		buttonPlay.GetComponent<tk2dButton>().enabled = newState;
		buttonConciert.GetComponent<tk2dButton>().enabled = newState;
	}

	public void updateTexts(){
		// Each title array needs at least three entries: the first two get the same button text
		// and the third the subtitle.
		buttonTitleConciert[0].text = LocalizationText.GetText("conciertButton");
		buttonTitleConciert[1].text = LocalizationText.GetText("conciertButton");
		buttonTitleConciert[2].text = LocalizationText.GetText("conciertSubtitleButton");

		buttonTitlePlay[0].text = LocalizationText.GetText("normalPlayButton");
		buttonTitlePlay[1].text = LocalizationText.GetText("normalPlayButton");
		buttonTitlePlay[2].text = LocalizationText.GetText("normalPlaySbtitleButton");

		// Commit rebuilds each text mesh so the new strings appear.
		buttonTitleConciert [0].Commit ();
		buttonTitleConciert [1].Commit ();
		buttonTitleConciert [2].Commit ();

		buttonTitlePlay [0].Commit ();
		buttonTitlePlay [1].Commit ();
		buttonTitlePlay [2].Commit ();

	}

}

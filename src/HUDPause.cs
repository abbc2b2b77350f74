/*
 * Builds and drives a pause overlay made of five full-screen panels: the main menu, a difficulty
 * picker, and three confirmation panels used by the exit, difficulty-change and restart actions.
 * Awake sizes every panel, button and label from the current screen resolution, fills the texts
 * through LocalizationText, works out off-screen points from the HUD camera, then hides
 * everything, itself included. pause() slides the main panel down from above, and each menu action
 * slides main away and another panel in. Confirm callbacks run only when their slide-out tween
 * completes. Resuming plays a countdown over the counter objects before GameManager resumes and
 * the overlay turns itself off.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine.UI;

public class HUDPause : MonoBehaviour {

	public Camera HUDCamera;

	//main pause
	public RectTransform main;
	public tk2dTextMesh mainTitle;

	public RectTransform continueButton;
	public RectTransform restartButton;
	public RectTransform difficultButton;
	public RectTransform exitButton;

	public Text continueTitle;
	public Text restartTitle;
	public Text difficultTitle;
	public Text exitTitle;

	//set diff
	public RectTransform difficulty;
	public tk2dTextMesh difficultyTitle;

	public RectTransform easyButton;
	public RectTransform normalButton;
	public RectTransform hardButton;

	public Text easyTitle;
	public Text normalTitle;
	public Text hardTitle;

	//exit view
	public RectTransform exitv;
	public tk2dTextMesh exitvTitle;
	public Text exitvDesc;

	public RectTransform okExitButton;
	public RectTransform cancelExitButton;

	public Text okExitTitle;
	public Text cancelExitTitle;

	//difficult change
	public RectTransform difficultyc;
	public Text difficultycTitle;
	public Text difficultycDesc;

	public RectTransform okDifficultyCButton;
	public RectTransform cancelDifficultyCButton;

	public Text okDifficultyCTitle;
	public Text cancelDifficultyCTitle;

	//exit game view
	public RectTransform exitc;
	public Text exitcTitle;
	public Text exitcDesc;

	public RectTransform okExitCButton;
	public RectTransform cancelExitCButton;

	public Text okExitCTitle;
	public Text cancelExitCTitle;

	/// <summary>
	/// Countdown objects: Awake shrinks them to zero scale, and hideHUDPause pops them up and down
	/// one after another, in array order.
	/// </summary>
	public GameObject[] counter;

	/// <summary>
	/// World-space points computed once in Awake from the HUD camera. topScreen is half a screen
	/// above the top edge, leftScreen and rightScreen half a screen beyond each side, and
	/// centerScreen is the middle. Panels slide between these points, and each tween keeps the
	/// panel's z.
	/// </summary>
	Vector3 topScreen;
	Vector3 leftScreen;
	Vector3 rightScreen;
	Vector3 centerScreen;

	/// <summary>
	/// Level chosen in setDifficulty(int), held until difficultOK writes it to PlayerPrefs.
	/// </summary>
	int newDiffcult;

	/// <summary>
	/// Layout depends on Screen.width and Screen.height at the moment Awake runs, so a later
	/// resolution change is not picked up.
	/// </summary>
	void Awake(){
		RectTransform HUDRect = this.GetComponent<RectTransform> ();
		HUDRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Screen.width);
		HUDRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Screen.height);

		// Every button is 75% of the screen wide and 6% tall, and the gap between buttons is a
		// third of a button's height. For example, on a 1080x1920 screen size is (810, 115.2),
		// space is 38.4, and button fonts come out at 810/16 = 50.
		Vector2 size = new Vector2 (Screen.width * 0.75f, Screen.height * 0.06f);
		float space = size.y / 3;

		main.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Screen.width);
		main.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Screen.height);

		// The title is first placed at three quarters of the screen height at camera depth 1, then
		// given the continue button's z so it lies on the same plane as the buttons.
		mainTitle.transform.position = HUDCamera.ScreenToWorldPoint(new Vector3(Screen.width/2, Screen.height * 0.75f, 1));
		mainTitle.transform.position = new Vector3 (mainTitle.transform.position.x, mainTitle.transform.position.y, continueButton.transform.position.z);

		continueButton.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
		continueButton.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);
		// Top insets step by one button height plus one gap. With the 1920-high example they are
		// 729.6, 883.2, 1036.8 and 1190.4, which leaves 38.4 between buttons.
		continueButton.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, Screen.height/2 - size.y * 1.5f - space*1.5f, size.y);

		restartButton.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
		restartButton.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);
		restartButton.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, Screen.height/2 - size.y * 0.5f - space*0.5f, size.y);


		difficultButton.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
		difficultButton.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);
		difficultButton.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, Screen.height/2 + size.y * 0.5f + space*0.5f, size.y);

		exitButton.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
		exitButton.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);
		exitButton.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, Screen.height/2 + size.y * 1.5f + space*1.5f, size.y);

		// The cast applies to size.x before the division, so this is integer division and any
		// remainder is dropped.
		continueTitle.fontSize = (int)size.x / 16;
		restartTitle.fontSize = (int)size.x / 16;
		difficultTitle.fontSize = (int)size.x / 16;
		exitTitle.fontSize = (int)size.x / 16;

		// The tk2d title scale grows with screen width, for example 1080/13 ≈ 83.1.
		mainTitle.scale = Vector3.one * ((float)Screen.width / 13);

		mainTitle.text = LocalizationText.GetText("pause");
		continueTitle.text = LocalizationText.GetText("continue");
		restartTitle.text = LocalizationText.GetText("restart");
		difficultTitle.text = LocalizationText.GetText("difficulty");
		exitTitle.text = LocalizationText.GetText("exit");

		difficulty.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Screen.width);
		difficulty.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Screen.height);

		difficultyTitle.transform.position = HUDCamera.ScreenToWorldPoint(new Vector3(Screen.width/2, Screen.height * 0.75f, 0));
		difficultyTitle.transform.position = new Vector3 (mainTitle.transform.position.x, mainTitle.transform.position.y, continueButton.transform.position.z);

		easyButton.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
		easyButton.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);
		// The three difficulty buttons use whole steps around the middle: easy one step above
		// Screen.height/2, normal at it and hard one step below.
		easyButton.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, Screen.height/2 - size.y * 1f - space*1f, size.y);

		normalButton.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
		normalButton.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);
		normalButton.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, Screen.height/2, size.y);


		hardButton.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
		hardButton.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);
		hardButton.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, Screen.height/2 + size.y * 1f + space*1f, size.y);

		easyTitle.fontSize = (int)size.x / 16;
		normalTitle.fontSize = (int)size.x / 16;
		hardTitle.fontSize = (int)size.x / 16;

		difficultyTitle.scale = Vector3.one * ((float)Screen.width / 13);

		difficultyTitle.text = LocalizationText.GetText("difficulty");
		easyTitle.text = LocalizationText.GetText("easy");
		normalTitle.text = LocalizationText.GetText("normal");
		hardTitle.text = LocalizationText.GetText("hard");

		exitv.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Screen.width);
		exitv.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Screen.height);

		exitvTitle.transform.position = HUDCamera.ScreenToWorldPoint(new Vector3(Screen.width/2, Screen.height * 0.75f, 0));
		exitvTitle.transform.position = new Vector3 (mainTitle.transform.position.x, mainTitle.transform.position.y, continueButton.transform.position.z);

		// Bottom insets as fractions of screen height place the texts of the confirmation panels
		// in the upper part of the screen: titles at 69% and descriptions at 61%.
		exitvDesc.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, Screen.height * 0.61f, size.y);

		okExitButton.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
		okExitButton.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);
		okExitButton.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, Screen.height/2 - size.y * 0.5f - space*0.5f, size.y);

		cancelExitButton.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
		cancelExitButton.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);
		cancelExitButton.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, Screen.height/2 + size.y * 0.5f + space*0.5f, size.y);

		exitvDesc.fontSize = (int)size.x / 20;

		okExitTitle.fontSize = (int)size.x / 16;
		cancelExitTitle.fontSize = (int)size.x / 16;

		exitvTitle.scale = Vector3.one * ((float)Screen.width / 13);

		exitvTitle.text = LocalizationText.GetText("exit");
		exitvDesc.text = LocalizationText.GetText("exitDesc");

		okExitTitle.text = LocalizationText.GetText("ok");
		cancelExitTitle.text = LocalizationText.GetText("cancel");

		difficultyc.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Screen.width);
		difficultyc.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Screen.height);

		difficultycTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, Screen.height * 0.69f, size.y);

		difficultycDesc.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, Screen.height * 0.61f, size.y);

		okDifficultyCButton.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
		okDifficultyCButton.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);
		okDifficultyCButton.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, Screen.height/2 - size.y * 0.5f - space*0.5f, size.y);

		cancelDifficultyCButton.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
		cancelDifficultyCButton.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);
		cancelDifficultyCButton.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, Screen.height/2 + size.y * 0.5f + space*0.5f, size.y);

		difficultycTitle.fontSize = (int)size.x / 20;
		difficultycDesc.fontSize = (int)size.x / 20;

		okDifficultyCTitle.fontSize = (int)size.x / 16;
		cancelDifficultyCTitle.fontSize = (int)size.x / 16;

		difficultycTitle.text = LocalizationText.GetText("sure");
		difficultycDesc.text = LocalizationText.GetText("difficultyC");

		okDifficultyCTitle.text = LocalizationText.GetText("ok");
		cancelDifficultyCTitle.text = LocalizationText.GetText("cancel");

		exitc.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Screen.width);
		exitc.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Screen.height);

		exitcTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, Screen.height * 0.69f, size.y);

		exitcDesc.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, Screen.height * 0.61f, size.y);

		okExitCButton.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
		okExitCButton.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);
		okExitCButton.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, Screen.height/2 - size.y * 0.5f - space*0.5f, size.y);

		cancelExitCButton.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
		cancelExitCButton.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);
		cancelExitCButton.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, Screen.height/2 + size.y * 0.5f + space*0.5f, size.y);

		exitcTitle.fontSize = (int)size.x / 20;
		exitcDesc.fontSize = (int)size.x / 20;

		okExitCTitle.fontSize = (int)size.x / 16;
		cancelExitCTitle.fontSize = (int)size.x / 16;

		exitcTitle.text = LocalizationText.GetText("sure");
		exitcDesc.text = LocalizationText.GetText("exitC");

		okExitCTitle.text = LocalizationText.GetText("ok");
		cancelExitCTitle.text = LocalizationText.GetText("cancel");

		// Screen points outside 0..width or 0..height project to off-screen world positions. The z
		// of 0 here does not matter, because every tween copies only x and y from these points.
		topScreen = HUDCamera.ScreenToWorldPoint (new Vector3 (Screen.width / 2, Screen.height * 1.5f, 0));
		leftScreen = HUDCamera.ScreenToWorldPoint (new Vector3 (- Screen.width / 2, Screen.height / 2, 0));
		rightScreen = HUDCamera.ScreenToWorldPoint (new Vector3 (Screen.width * 1.5f, Screen.height / 2, 0));
		centerScreen = HUDCamera.ScreenToWorldPoint (new Vector3 (Screen.width / 2, Screen.height / 2, 0));

		// All panels start hidden, and the whole overlay is deactivated at the end of Awake, so it
		// stays invisible until pause is called on it.
		main.gameObject.SetActive (false);
		difficulty.gameObject.SetActive (false);
		difficultyc.gameObject.SetActive (false);
		exitv.gameObject.SetActive (false);
		exitc.gameObject.SetActive (false);

		// Zero scale hides each countdown object until hideHUDPause tweens it up.
		foreach(GameObject go in counter){
			go.transform.localScale = Vector3.zero;
		}

		showPauseButton ();

		gameObject.SetActive (false);
	}

	public void showPauseButton(){

	}

	/// <summary>
	/// Hides any sub-panel that might still be active, puts main at topScreen and slides it to the
	/// centre over 0.5 s. SetUpdate(true) makes the tween run on unscaled time, so it still plays
	/// when Time.timeScale is zero.
	/// </summary>
	public void pause(){
		difficulty.gameObject.SetActive (false);
		difficultyc.gameObject.SetActive (false);
		exitv.gameObject.SetActive (false);
		exitc.gameObject.SetActive (false);

		main.gameObject.SetActive (true);
		main.transform.position = new Vector3 (topScreen.x, topScreen.y, main.transform.position.z);
		main.DOMove (new Vector3 (centerScreen.x, centerScreen.y, main.transform.position.z), 0.5f).SetUpdate (true);
	}

	public void startGame(){

	}

	/// <summary>
	/// Slides main back up, then hideHUDPause resets the panels and starts the countdown that
	/// resumes the game.
	/// </summary>
	public void back(){
		main.DOMove (new Vector3 (topScreen.x, topScreen.y, main.transform.position.z), 0.3f).SetUpdate (true).OnStepComplete(hideHUDPause);
	}

	/// <summary>
	/// Opens the exitc panel. Main leaves upward in 0.3 s while exitc arrives in 0.5 s, so the two
	/// motions overlap.
	/// </summary>
	public void restart(){
		exitc.gameObject.SetActive (true);
		main.DOMove (new Vector3 (topScreen.x, topScreen.y, main.transform.position.z), 0.3f).SetUpdate (true);
		exitc.DOMove (new Vector3 (centerScreen.x, centerScreen.y, main.transform.position.z), 0.5f).SetUpdate (true);
	}

	/// <summary>
	/// restartGame runs only after exitc has finished sliding out to the right.
	/// </summary>
	public void restartOK(){
		exitc.DOMove (new Vector3 (rightScreen.x, rightScreen.y, main.transform.position.z), 0.3f).SetUpdate (true).OnComplete(restartGame);
	}

	/// <summary>
	/// Main's return is delayed 0.1 s so that it begins after exitc has started leaving.
	/// </summary>
	public void restartCancel(){
		exitc.DOMove (new Vector3 (rightScreen.x, rightScreen.y, main.transform.position.z), 0.3f).SetUpdate (true);
		main.DOMove (new Vector3 (centerScreen.x, centerScreen.y, main.transform.position.z), 0.3f).SetDelay(0.1f).SetUpdate (true);
	}

	public void setDifficulty(){
		difficulty.gameObject.SetActive (true);
		main.DOMove (new Vector3 (topScreen.x, topScreen.y, main.transform.position.z), 0.3f).SetUpdate (true);
		difficulty.DOMove (new Vector3 (centerScreen.x, centerScreen.y, main.transform.position.z), 0.5f).SetUpdate (true);
	}

	/// <summary>
	/// Called with the chosen level. The picker slides out to the right while the confirmation
	/// panel slides in. The level is only stored here, and nothing is saved until difficultOK.
	/// </summary>
	public void setDifficulty(int newLevel){
		difficultyc.gameObject.SetActive (true);
        difficulty.DOMove (new Vector3 (rightScreen.x, rightScreen.y, main.transform.position.z), 0.5f).SetUpdate (true);
		difficultyc.DOMove (new Vector3 (centerScreen.x, centerScreen.y, main.transform.position.z), 0.5f).SetUpdate (true);
		newDiffcult = newLevel;
	}

	/// <summary>
	/// The level is written to PlayerPrefs right away, before the tween ends. The restart then
	/// follows through restartNewDifficulty once difficultyc reaches topScreen.
	/// </summary>
	public void difficultOK(){
		difficultyc.DOMove (new Vector3 (topScreen.x, topScreen.y, main.transform.position.z), 0.3f).SetUpdate (true).OnComplete(restartNewDifficulty);
		PlayerPrefs.SetInt ("difficult", newDiffcult);
	}

	/// <summary>
	/// The picker is snapped to leftScreen and stays active there, while the confirmation panel
	/// slides left and main comes back after a 0.1 s delay.
	/// </summary>
	public void difficultCancel(){
		difficulty.transform.position = new Vector3 (leftScreen.x, leftScreen.y, 0);
		difficultyc.DOMove (new Vector3 (leftScreen.x, leftScreen.y, main.transform.position.z), 0.3f).SetUpdate (true);
		main.DOMove (new Vector3 (centerScreen.x, centerScreen.y, main.transform.position.z), 0.3f).SetDelay(0.1f).SetUpdate (true);
	}

	public void exit(){
		exitv.gameObject.SetActive (true);
		main.DOMove (new Vector3 (topScreen.x, topScreen.y, main.transform.position.z), 0.3f).SetUpdate (true);
		exitv.DOMove (new Vector3 (centerScreen.x, centerScreen.y, main.transform.position.z), 0.5f).SetUpdate (true);
	}

	/// <summary>
	/// closeGame runs only after exitv has finished sliding up out of view.
	/// </summary>
	public void exitOK(){
		exitv.DOMove (new Vector3 (topScreen.x, topScreen.y, main.transform.position.z), 0.3f).SetUpdate (true).OnComplete(closeGame);
	}

	public void exitCancel(){
		exitv.DOMove (new Vector3 (rightScreen.x, rightScreen.y, main.transform.position.z), 0.3f).SetUpdate (true);
		main.DOMove (new Vector3 (centerScreen.x, centerScreen.y, main.transform.position.z), 0.3f).SetDelay(0.1f).SetUpdate (true);
	}

	/// <summary>
	/// Puts every panel back at its off-screen start point and deactivates it, so the next pause
	/// begins from a known layout. The positions are set before SetActive(false) while the panels
	/// are still active.
	/// </summary>
	void hideHUDPause(){
		main.transform.position = new Vector3 (topScreen.x, topScreen.y, main.transform.position.z);
		difficulty.transform.position = new Vector3 (leftScreen.x, leftScreen.y, main.transform.position.z);
		difficultyc.transform.position = new Vector3 (leftScreen.x, leftScreen.y, main.transform.position.z);
		exitv.transform.position = new Vector3 (rightScreen.x, rightScreen.y, main.transform.position.z);
		exitc.transform.position = new Vector3 (rightScreen.x, rightScreen.y, main.transform.position.z);

		difficulty.gameObject.SetActive (false);
		difficultyc.gameObject.SetActive (false);
		exitv.gameObject.SetActive (false);
		exitc.gameObject.SetActive (false);
		main.gameObject.SetActive (false);

		// Each counter i grows to 1.4 from 0.8·i seconds for 0.8 s, then shrinks to zero over 0.2
		// s from 0.8·(i+1). With three counters this gives grow/shrink at 0–0.8/0.8–1.0,
		// 0.8–1.6/1.6–1.8 and 1.6–2.4/2.4–2.6 seconds. Only the last counter's shrink calls
		// hideHUDDelegate. If counter is empty, no tween is created and hideHUDDelegate is not
		// called from here.
		for (int i = 0; i < counter.Length; i++) {
			counter[i].transform.DOScale (Vector3.one * 1.4f, 0.8f).SetDelay (0.8f * i).SetEase (Ease.OutExpo).SetUpdate(true);
			if(i == counter.Length-1){
				counter[i].transform.DOScale (Vector3.zero, 0.2f).SetDelay (0.8f * (i+1)).SetUpdate(true).OnStepComplete(hideHUDDelegate);
			}
			else{
				counter[i].transform.DOScale (Vector3.zero, 0.2f).SetDelay (0.8f * (i+1)).SetUpdate(true);
			}
		}
	}

	void restartNewDifficulty(){
		restartGame ();
	}

	/// <summary>
	/// End of the countdown: gameplay resumes through GameManager and the overlay disables itself.
	/// </summary>
	void hideHUDDelegate(){
		GameManager.Instance.resume ();
		this.gameObject.SetActive (false);
	}

	/// <summary>
	/// Returns to the level chosen by HUD's current section. For any section other than the two
	/// handled, no level is loaded, but the overlay is still disabled.
	/// </summary>
	void closeGame(){
		switch(HUD.Instance.getSection()){
		case GameSection.GameConcert:
			GameManager.Instance.loadLevel ("Concerts", 0);
			break;

		case GameSection.GameQuickMatch:
			GameManager.Instance.loadLevel ("QuickMatch", 0);
			break;
		}

		this.gameObject.SetActive (false);
	}

	void restartGame(){
		GameManager.Instance.restart ();
		this.gameObject.SetActive (false);
	}

	/// <summary>
	/// Cancels pending Invoke calls and stops coroutines started by this component.
	/// </summary>
	public void release(){
		CancelInvoke ();
		StopAllCoroutines ();
	}
}

/*
 * Drives a sliding leaderboard screen with three tabs for one song: global ranks, friends' ranks
 * and the top ten. Awake sizes every panel from the screen size, records the shown and hidden
 * heights, and parks the screen below view. show slides it up and fetches the global list. Each
 * tab change goes through release, which recolours the tabs, clears the rows, bumps fetchCount and
 * starts the loading animation; a GET or POST coroutine then fetches JSON, and a reply that still
 * matches fetchCount is parsed and built into rows by showRanks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using DG.Tweening;

public class HUDLeaderboard : MonoBehaviour {

	public RectTransform menuPanel;
	public RectTransform titlePanel;

	public Image button1;
	public Image button2;
	public Image button3;

	public Text buttonText1;
	public Text buttonText2;
	public Text buttonText3;

	/// <summary>
	/// Shared RGB for all three tab backgrounds; release varies only the alpha, so the selected tab
	/// is opaque and the others are fully transparent.
	/// </summary>
	Color backgroundButton = new Color (9.0f / 255.0f, 250.0f / 255.0f, 208.0f / 255.0f);
	/// <summary>
	/// Label colour of the selected tab; the other labels turn white.
	/// </summary>
	Color buttonText = new Color (49.0f / 255.0f, 74.0f / 255.0f, 227.0f / 255.0f);

	public Text rankTitle;
	public Text playerTitle;
	public Text scoreTitle;

	public RectTransform screenRect;

	public RectTransform scrollBarRanks;
	public ScrollRect scrollRectRanks;
	public RectTransform containerRanks;
	public RankCell rankCell;

	/// <summary>
	/// Live row objects cloned from rankCell; emptied before each new list.
	/// </summary>
	List<RankCell> cells;

	/// <summary>
	/// Selected tab: 1 Global, 2 Friends, 3 Top 10, 0 none. Each tab handler returns early when its
	/// own number is already set, so Global does nothing until show resets this to 0.
	/// </summary>
	int currentOp = 1;
	/// <summary>
	/// Full scroll width by a 6.7th of its height; e.g. a 654 px scroll area gives 97.6 px rows.
	/// </summary>
	private Vector2 cellSize;
	private bool requestFinished;
	private bool requestErrorOccurred;
	// Counts the list's fetches (each starts with release); a response to an earlier one is dropped.
	private int fetchCount;
	public bool useNewUnityPlayer;
	public tk2dSpriteAnimator rankLoading;

	/// <summary>
	/// Screen y values: [0] where the layout placed it (shown), [1] after Awake pushes it one
	/// screen height below (hidden).
	/// </summary>
	private float[] position;

	public int song_id;
	public User current_user;

	void Awake () {
		position = new float[2];
		menuPanel.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, Screen.width);
		menuPanel.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Bottom, Screen.height * 0.698f, Screen.height * 0.05f);

		titlePanel.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, Screen.width);
		titlePanel.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Bottom, Screen.height * 0.653f, Screen.height * 0.045f);

		// Integer division: a 1080 px wide screen gives 51-point tab labels and 46-point column
		// titles.
		buttonText1.fontSize = Screen.width / 21;
		buttonText2.fontSize = Screen.width / 21;
		buttonText3.fontSize = Screen.width / 21;
		rankTitle.fontSize = Screen.width / 23;
		playerTitle.fontSize = Screen.width / 23;
		scoreTitle.fontSize = Screen.width / 23;

		buttonText1.text = "Global";
		buttonText2.text = LocalizationText.GetText ("friends");
		buttonText3.text = "Top 10";

		rankTitle.text = LocalizationText.GetText ("rank2");
		playerTitle.text = LocalizationText.GetText ("player");
		scoreTitle.text = LocalizationText.GetText ("points");

		// Tabs split the width into thirds with integer maths, so at 1080 px their left edges are
		// 0, 360 and 720. Heights read menuPanel after it was sized above, so that order matters.
		button1.rectTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, 0 * 1, Screen.width / 3);
		button1.rectTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Top, 0, menuPanel.sizeDelta.y * 1.1f);

		button2.rectTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, Screen.width / 3 * 1, Screen.width / 3);
		button2.rectTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Top, 0, menuPanel.sizeDelta.y * 1.1f);

		button3.rectTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, Screen.width / 3 * 2, Screen.width / 3);
		button3.rectTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Top, 0, menuPanel.sizeDelta.y * 1.1f);

		rankTitle.rectTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, titlePanel.sizeDelta.x * 0.043f, titlePanel.sizeDelta.x * 0.2f);
		rankTitle.rectTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Top, titlePanel.sizeDelta.y * 0.23f, titlePanel.sizeDelta.y * 0.7f);

		playerTitle.rectTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, titlePanel.sizeDelta.x * 0.25f, titlePanel.sizeDelta.x * 0.2f);
		playerTitle.rectTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Top, titlePanel.sizeDelta.y * 0.23f, titlePanel.sizeDelta.y * 0.7f);

		scoreTitle.rectTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, titlePanel.sizeDelta.x * 0.83f, titlePanel.sizeDelta.x * 0.2f);
		scoreTitle.rectTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Top, titlePanel.sizeDelta.y * 0.23f, titlePanel.sizeDelta.y * 0.7f);

		scrollBarRanks.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, Screen.width);
		scrollBarRanks.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, Screen.height * 0.654f);
		scrollBarRanks.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Bottom, 0, scrollBarRanks.sizeDelta.y);

		cellSize = new Vector2(scrollBarRanks.sizeDelta.x, scrollBarRanks.sizeDelta.y / 6.7f);
		containerRanks.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, 0, cellSize.x);
		containerRanks.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Top, 0, cellSize.y * 1.01f);

		// Read the shown y before moving the screen and the hidden y after.
		position[0] = screenRect.position.y;
		screenRect.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Bottom, -Screen.height, Screen.height);
		position[1] = screenRect.position.y;

		cells = new List<RankCell>();
	}

	/// <summary>
	/// Rebuilds the list from a parsed reply. The template is activated first so its clones start
	/// active, and each clone fills itself through loadCell in a coroutine owned by this component.
	/// Row i sits cellSize.y * i from the top, and the container becomes count * cellSize.y tall: 3
	/// rows of 97.6 px sit at 0, 97.6 and 195.2 in a 292.8 px container. An empty array gives a
	/// zero-height container.
	/// </summary>
	public void showRanks (JRank[] ranks) {
		if (cells != null) {
			foreach (RankCell cell in cells) {
				GameObject.DestroyObject (cell.gameObject);
			}
			cells.Clear();
		}

		int i = 0;

		rankCell.gameObject.SetActive (true);

		cells = new List<RankCell>();
		for (i = 0; i < ranks.Length; i++) {
			RankCell rankCellObj = GameObject.Instantiate (rankCell.gameObject, containerRanks.transform).GetComponent<RankCell>();
			StartCoroutine(rankCellObj.loadCell (ranks[i], cellSize));
			RectTransform rankCellRect = rankCellObj.GetComponent<RectTransform> ();
			rankCellRect.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, containerRanks.sizeDelta.x);
			rankCellRect.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Top, cellSize.y * i, cellSize.y);
			rankCellRect.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, 0, containerRanks.sizeDelta.x);
			cells.Add (rankCellObj);
		}
		containerRanks.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, cellSize.y * i);

		// Only this hides the loading animation, so it ends the loading state.
		rankLoading.gameObject.SetActive (false);
	}

	/// <summary>
	/// Tweens the screen to its shown y over half a second, reloads the user and fetches the global
	/// list. currentOp becomes 0, not 1, so a later press of any tab, Global included, fetches
	/// again. Without a user, 1 stands in the URL where the user id goes.
	/// </summary>
	public void show (int song) {
		buttonText1.text = "Global";
		buttonText2.text = LocalizationText.GetText ("friends");
		buttonText3.text = "Top 10";

		screenRect.transform.DOMoveY (position[0], .5f).SetEase (Ease.OutExpo);
		currentOp = 0;
		
		song_id = song;
		current_user = DBFacade.Instance.getUser();
		release(new Vector3(1, 0, 0), buttonText, Color.white, Color.white);
		if (current_user == null) {
			StartCoroutine(GetRequest(DBFacade.Instance.serverURL + "rglobal/" + song_id + "/" + 1, Leaderboard.Global));
		} else {
			StartCoroutine(GetRequest(DBFacade.Instance.serverURL + "rglobal/" + song_id + "/" + current_user.id, Leaderboard.Global));
		}
	}

	public void hide () {
		// Targets 1.3 times the hidden y recorded in Awake.
		screenRect.transform.DOMoveY (position[1] * 1.3f, .5f).SetEase (Ease.OutExpo);
	}

	public void showGlobal() {
		if (currentOp == 1)
			return;
		currentOp = 1;

		release(new Vector3(1, 0, 0), buttonText, Color.white, Color.white);
		if (current_user == null) {
			StartCoroutine(GetRequest(DBFacade.Instance.serverURL + "rglobal/" + song_id + "/" + 1, Leaderboard.Global));
		} else {
			StartCoroutine(GetRequest(DBFacade.Instance.serverURL + "rglobal/" + song_id + "/" + current_user.id, Leaderboard.Global));
		}
	}

	public void showFriends () {
		if (currentOp == 2)
			return;
		currentOp = 2;

		release(new Vector3(0, 1, 0), Color.white, buttonText, Color.white);
		// Each friend becomes a JFriend carrying only facebook_id; the array is sent as one JSON
		// array in the POST body.
		List<Friend> friends = DBFacade.Instance.getFriends (1);
		JFriend[] jfriends = new JFriend[friends.Count];

		int i = 0;
		foreach (Friend friend in friends) {
			JFriend jfriend = new JFriend ();
			jfriend.facebook_id = friend.id;
			jfriends [i] = jfriend;
			i++;
		}

		Debug.Log (JsonHelper.arrayToJson (jfriends));

		// With no user nothing is sent, so the list stays empty and the loading animation keeps
		// playing.
		if (current_user != null)
			StartCoroutine (
				PostRequest (DBFacade.Instance.serverURL + "fglobal/" + song_id + "/" + current_user.id,
				JsonHelper.arrayToJson (jfriends),
				Leaderboard.Friends)
			);
	}

	public void showTop () {
		if (currentOp == 3)
			return;
		currentOp = 3;

		release(new Vector3(0, 0, 1), Color.white, Color.white, buttonText);
		// Tagged Global, so GetRequest shows the reply the same way as the global list.
		StartCoroutine(GetRequest(DBFacade.Instance.serverURL + "topglobal/" + song_id, Leaderboard.Global));
	}

	void loadData () {
		foreach (RankCell cell in cells) {
			GameObject.DestroyObject(cell.gameObject);
		}
		rankLoading.gameObject.SetActive (true);
	}

	/// <summary>
	/// Runs at the start of every fetch. x, y and z of newColor are the alphas of tabs 1–3, and the
	/// three colours are their labels. Incrementing fetchCount here makes any reply still in flight
	/// stale.
	/// </summary>
	void release (Vector3 newColor, Color buttonColor1, Color buttonColor2, Color buttonColor3) {
		buttonText1.color = buttonColor1;
		buttonText2.color = buttonColor2;
		buttonText3.color = buttonColor3;

		button1.color = new Color (backgroundButton.r, backgroundButton.g, backgroundButton.b, newColor.x);
		button2.color = new Color (backgroundButton.r, backgroundButton.g, backgroundButton.b, newColor.y);
		button3.color = new Color (backgroundButton.r, backgroundButton.g, backgroundButton.b, newColor.z);

		if (cells != null) {
			foreach(RankCell rankCell in cells)
			{
				GameObject.DestroyObject(rankCell.gameObject);
			}
		}
		cells.Clear ();
		fetchCount++;
		rankLoading.gameObject.SetActive (true);
		rankLoading.Play ();
	}

	IEnumerator GetRequest(string uri, Leaderboard leaderboard)
	{
		requestFinished = false;
		requestErrorOccurred = false;
		// Taken before the first yield, so a later release marks this reply stale.
		int fetch = fetchCount;

		UnityWebRequest request = UnityWebRequest.Get(uri);
		yield return request.Send();

		// Another tab or song has been chosen since: its own fetch fills the list.
		if (fetch != fetchCount) { request.Dispose(); yield break; }

		// Stops the other coroutines on this component, such as loadCell for the old rows and any
		// other pending request. The new rows start theirs afterwards in showRanks.
		StopAllCoroutines();
		requestFinished = true;

		// On any result other than a 200, the rows stay empty and loading keeps running.
		if (request.isHttpError)
		{
			Debug.Log("Something went wrong, and returned error: " + request.error);
			requestErrorOccurred = true;
			request.Dispose();
		}
		else
		{
			Debug.Log (request.downloadHandler.text);

			if (request.responseCode == 200)
			{
				Debug.Log("Request finished successfully!");
				if (leaderboard == Leaderboard.Global)
				{
					JRank[] ranks = JsonHelper.getJsonArray<JRank>(request.downloadHandler.text);
					showRanks(ranks);
				}
			}
			else if (request.responseCode == 401)
			{
				Debug.Log("Error 401: Unauthorized. Resubmitted request!");
				requestErrorOccurred = true;
			}
			else
			{
				Debug.Log("Request failed (status:" + request.responseCode + ")");
				requestErrorOccurred = true;
			}
			request.Dispose();

			if (!requestErrorOccurred)
			{
				yield return null;
			}
		}
	}

	/// <summary>
	/// POST counterpart of GetRequest used by the Friends tab. It sends a UTF-8 JSON body and shows
	/// the reply only when tagged Friends.
	/// </summary>
	IEnumerator PostRequest(string url, string bodyJsonString, Leaderboard leaderboard)
	{
		requestFinished = false;
		requestErrorOccurred = false;
		int fetch = fetchCount;

		var request = new UnityWebRequest(url, "POST");
		byte[] bodyRaw = new UTF8Encoding().GetBytes(bodyJsonString);
		request.uploadHandler = new UploadHandlerRaw(bodyRaw);
		request.downloadHandler = new DownloadHandlerBuffer();
		request.SetRequestHeader("Content-Type", "application/json");
		yield return request.Send();

		// A tab switch after sending drops this response.
		if (fetch != fetchCount) { request.Dispose(); yield break; }
		requestFinished = true;

		if (request.isHttpError)
		{
			Debug.Log("Something went wrong, and returned error: " + request.error);
			requestErrorOccurred = true;
			request.Dispose();
		}
		else
		{
			Debug.Log("Response: " + request.downloadHandler.text);

			if (request.responseCode == 200)
			{
				Debug.Log("Request finished successfully! New User created successfully.");
				if (leaderboard == Leaderboard.Friends)
				{
					JRank[] ranks = JsonHelper.getJsonArray<JRank>(request.downloadHandler.text);
					showRanks (ranks);
				}
			}
			else if (request.responseCode == 401)
			{
				Debug.Log("Error 401: Unauthorized. Resubmitted request!");
				requestErrorOccurred = true;
			}
			else
			{
				Debug.Log("Request failed (status:" + request.responseCode + ").");
				requestErrorOccurred = true;
			}
			request.Dispose();

			if (!requestErrorOccurred)
			{
				yield return null;
			}
		}
	}
}

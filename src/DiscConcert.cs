/*
 * Drives one disc tile in a concert gallery. prepare sizes the tile and records the disc's resting
 * height and scale, and loadConcert fills in the title, artists, photo and lock state. Given null,
 * loadConcert shows a "soon" placeholder instead. Each frame, Update fades the shadow and title
 * and lifts the disc according to how far the disc is horizontally from the screen center.
 * showDisc moves the disc to a target supplied by the gallery and saves its old position, and back
 * returns it there. prepare must run before loadConcert and showDisc, because both read the scale
 * it stores.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class DiscConcert : MonoBehaviour {
	RectTransform discTransform;
	public SpriteRenderer discImage, concertImage, shadowImage, backgroundConcertTitle, backgroundArtistsTitle;
	public Texture2D maskImage;
	public SpriteRenderer centerImage;
	public GameObject lockIcon;
	public tk2dTextMesh lockMessage;
	Vector3 centerScreen, defDiscImagePos, defDiscImageSize;
	float discSize, up;
	public GameObject concertData;
	public tk2dTextMesh concertTitle;
	public tk2dTextMesh artistsTitle;
	public int ID = -1;
	public Gallery gallery;
	public Concert concert;
	public bool selectedDisc = false;

	/// <summary>
	/// Starts the photo and center image fully transparent and hides the lock. loadConcert sets
	/// both alphas back to 1 once the content is ready.
	/// </summary>
	void Awake(){
		concertImage.color = new Color (concertImage.color.r, concertImage.color.g, concertImage.color.b, 0);
		centerImage.color = new Color (1, 1, 1, 0);
		lockIcon.SetActive (false);
		lockMessage.gameObject.SetActive (false);
	}

	/// <summary>
	/// Scales the disc so its world width equals worldSize. For example, if the current bounds
	/// width is 2 and worldSize is 1, the scale becomes 0.5. The shadow gets three times that
	/// scale, and the concert data gets the same scale, placed below and to the left of the disc.
	/// </summary>
	public void prepare(Vector2 newSize, float worldSize, Vector3 center){
		discTransform = gameObject.GetComponent<RectTransform> ();
		discTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Left, 0, newSize.x);
		discTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Bottom, 0, newSize.y * .7f);
		discImage.transform.localScale = new Vector3 (worldSize/discImage.bounds.size.x, worldSize/discImage.bounds.size.x);
		shadowImage.transform.localScale = discImage.transform.localScale * 3;
		concertData.transform.localScale = discImage.transform.localScale;
		concertData.transform.localPosition = new Vector3 (-discImage.bounds.size.x * discImage.transform.localScale.x * 1.3f, -(discImage.bounds.size.y * (discImage.transform.localScale.y * 1.5f)), -1);
		centerScreen = center;
		// The resting local height that Update adds its lift to.
		up = discImage.transform.localPosition.y;
		discSize = newSize.x;
		concertTitle.wordWrapWidth = 650;
		concertTitle.Commit ();
		// The reference scale that showDisc resets to, that back returns to and that loadConcert
		// uses to size the title background.
		defDiscImageSize = discImage.transform.localScale;
	}

	public IEnumerator loadConcert(Concert newConcert = null){
		centerImage.color = new Color (1, 1, 1, 0);

		if (newConcert != null) {
			concert = newConcert;
			ID = concert.id;
			concertTitle.text = concert.name;
			// Joins the artist of each song in song order with " - ". An artist with several songs
			// appears once per song.
			string artistsNames = string.Empty;
			Song[] songs = DBFacade.Instance.getSongs (concert.id);
			int counter = 0;
			foreach (var item in songs) {
				if (counter > 0) {
					artistsNames += " - ";
				}
				Debug.Log (item.name);
				artistsNames += DBFacade.Instance.getArtist (item.artist_id).name;
				counter++;
			}
			// Keeps at most 21 characters and always appends "...". A 30-character list becomes
			// its first 21 characters plus "...", a 10-character list stays whole plus "...", and
			// no songs gives just "...".
			int maxCharacters = 21;
			if (artistsNames.Length < 21) {
				maxCharacters = artistsNames.Length;
			} 
			artistsTitle.text = artistsNames.Substring (0, maxCharacters) + "...";

			// Reads the photo from a local path and yields until the load finishes. The image is
			// then resized to the mask's dimensions so the sprite rect matches it.
			WWW localFile = new WWW ("file://" + concert.photo);
			yield return localFile;
			Texture2D texture = localFile.texture;
			texture = Resize (texture, maskImage.width, maskImage.height);
			concertImage.sprite = Sprite.Create (texture, new Rect (0, 0, maskImage.width, maskImage.height), new Vector2 (.5f, .5f));
		} else {
			// The placeholder concert has unlock set to -1 and its button disabled, so it cannot
			// be selected.
			concert = new Concert ();
			concert.unlock = -1;
			concert.name = LocalizationText.GetText("soon");
			concertTitle.text = LocalizationText.GetText("soon");
			artistsTitle.text = LocalizationText.GetText("soonDesc");
			lockIcon.SetActive (false);
			lockMessage.gameObject.SetActive (false);
			centerImage.gameObject.SetActive (true);
			concertImage.color = new Color (84/255f, 96/255f, 184/255f, 1);
			GetComponent<Button> ().enabled = false;
		}

		// Sizes the title background from the estimated text mesh. The mesh width plus a 0.5
		// margin is multiplied by three times the disc scale and by the world-height-per-pixel
		// ratio, then divided by the sprite's width to give a scale factor. The next block does
		// the same for the height.
		float worldScreenHeight = Camera.main.orthographicSize * 2.0f;
		float worldScreenWidth = worldScreenHeight / Screen.height * ((concertTitle.GetEstimatedMeshBoundsForString(concert.name).size.x + .5f) * (defDiscImageSize.x*3));
		float newScaleFactorX = worldScreenWidth / backgroundConcertTitle.sprite.bounds.size.x;

		worldScreenWidth = Camera.main.orthographicSize * 2.0f;
		worldScreenHeight = worldScreenWidth / Screen.height * ((concertTitle.GetEstimatedMeshBoundsForString(concert.name).size.y + .5f) * (defDiscImageSize.y*3));
		float newScaleFactorY = worldScreenHeight / backgroundConcertTitle.sprite.bounds.size.y;
		backgroundConcertTitle.transform.localScale = new Vector3 (newScaleFactorX, newScaleFactorY, 1);
		// Inverts the background's scale on the title so the text is not stretched along with its
		// parent.
		concertTitle.transform.localScale = new Vector3 (1f/backgroundConcertTitle.transform.localScale.x, 1f/backgroundConcertTitle.transform.localScale.y, 1);
		concertTitle.transform.localPosition = new Vector3 (.25f, -.1f, 1);
		backgroundArtistsTitle.transform.localPosition = new Vector3 (0, backgroundConcertTitle.transform.localPosition.y - (backgroundConcertTitle.bounds.extents.y * 5.52f), 1);

		float titlePos = ((concertTitle.GetMeshDimensionsForString (concert.name).x) - backgroundConcertTitle.bounds.size.x)/5;
		Debug.Log("setting up: "+concert.name+" required: "+concert.required_concert_id);
		// A concert that fails checkConcert is dimmed and its button disabled. This runs for the
		// placeholder too.
		if(!DBFacade.Instance.checkConcert(concert)){
			lockIcon.SetActive (true);
			lockMessage.gameObject.SetActive (true);
			centerImage.gameObject.SetActive (false);
			lockMessage.text = LocalizationText.GetText ("lockMessage");
			concertImage.color = new Color (35/255f, 54/255f, 167/255f, .8f);
			artistsTitle.color = new Color (95/255f, 93/255f, 184/255f, .8f);
			concertTitle.color = new Color (95/255f, 93/255f, 184/255f, .8f);
			GetComponent<Button> ().enabled = false;
		}else{
			lockIcon.SetActive (false);
			lockMessage.gameObject.SetActive (false);
			centerImage.gameObject.SetActive (true);
		}
		// Restores full alpha while keeping whichever RGB was chosen above.
		concertImage.color = new Color (concertImage.color.r, concertImage.color.g, concertImage.color.b, 1);
		centerImage.color = new Color (1, 1, 1, 1);
		selectedDisc = false;
	}

	void Update () {
		// Only the horizontal offset counts, because y and z are copied from centerScreen.
		float distance = Mathf.Abs (Vector3.Distance (centerScreen, new Vector3 (discImage.transform.position.x, centerScreen.y, centerScreen.z)));
		// For example, on a 1920×1080 portrait screen the ratio is about 1.78, so a distance of
		// 0.78 gives 0.5. At 0.5 the fades use alpha 1.5 and the disc rises 70 units above up.
		// Beyond the ratio the value clamps to 0 and the shadow and data are hidden.
		float blackBackgroundStrength = ((Screen.height / (float)Screen.width) - distance) / 2;
		if (blackBackgroundStrength < 0) {
			blackBackgroundStrength = 0;
			shadowImage.gameObject.SetActive (false);
			concertData.gameObject.SetActive (false);
		} else {
			shadowImage.gameObject.SetActive (true);
			concertData.gameObject.SetActive (true);
		}
		shadowImage.color = new Color (0, 0, 0, blackBackgroundStrength*3);
		backgroundConcertTitle.color = new Color (backgroundConcertTitle.color.r, backgroundConcertTitle.color.g, backgroundConcertTitle.color.b, blackBackgroundStrength * 3);
		// Takes its RGB from the concert title background, not from itself.
		backgroundArtistsTitle.color = new Color (backgroundConcertTitle.color.r, backgroundConcertTitle.color.g, backgroundConcertTitle.color.b, blackBackgroundStrength * 3);
		concertTitle.color = new Color (concertTitle.color.r, concertTitle.color.g, concertTitle.color.b, blackBackgroundStrength * 3);
		discImage.transform.localPosition = new Vector3 (discImage.transform.localPosition.x, up + (blackBackgroundStrength* 140), discImage.transform.localPosition.z);
	}

	public void showDisc(){
		selectedDisc = true;
		// Resetting the scale first keeps repeated selections from compounding newScale.
		discImage.transform.localScale = defDiscImageSize;
		Transform target = gallery.loadDiscContent (this);
		Vector3 newScale = target.localScale * 1.4f * discImage.transform.localScale.x;
		shadowImage.gameObject.SetActive (false);
		// Saved so back knows where to return the disc.
		defDiscImagePos = discImage.transform.position;
		// Moves over 0.5s and grows over 0.6s. It then overshoots 10% and settles by 0.9s.
		discImage.transform.DOMove(target.position, .5f, false);
		discImage.transform.DOScale (newScale, .6f);
		discImage.transform.DOScale (newScale * 1.1f, .2f).SetDelay (.6f);
		discImage.transform.DOScale (newScale, .1f).SetDelay (.8f);
	}

	/// <summary>
	/// Same selection as above, but the disc jumps to the given transform without tweening.
	/// </summary>
	public void showDisc(Transform discTransform){
		selectedDisc = true;
		discImage.transform.localScale = defDiscImageSize;
		Transform target = gallery.loadDiscContent (this);
		Vector3 newScale = discTransform.localScale * 1.4f * discImage.transform.localScale.x;
		shadowImage.gameObject.SetActive (false);
		defDiscImagePos = discImage.transform.position;
		discImage.transform.position = discTransform.position;
		discImage.transform.localScale = newScale;
	}

	public void back(){
		// After a 0.2s delay, moves and shrinks back to the saved position and scale. It bounces
		// 10% and ends at 0.8s.
		discImage.transform.DOMove(defDiscImagePos, .3f, false).SetDelay (.2f);
		discImage.transform.DOScale (defDiscImageSize, .3f).SetDelay (.2f);
		discImage.transform.DOScale (defDiscImageSize * 1.1f, .2f).SetDelay (.4f);
		discImage.transform.DOScale (defDiscImageSize, .1f).SetDelay (.7f);
		discImage.gameObject.SetActive (true);
		selectedDisc = false;
	}

	/// <summary>
	/// Blits the source into a temporary render texture with point filtering, then reads the pixels
	/// into a new texture. It clears the active render texture and releases the temporary one
	/// before returning. The source's filter mode is left changed.
	/// </summary>
	public Texture2D Resize(Texture2D source, int newWidth, int newHeight) {
		source.filterMode = FilterMode.Point;
		RenderTexture rt = RenderTexture.GetTemporary(newWidth, newHeight);
		rt.filterMode = FilterMode.Point;
		RenderTexture.active = rt;
		Graphics.Blit(source, rt);

		var nTex = new Texture2D(newWidth, newHeight);
		nTex.ReadPixels(new Rect(0, 0, newWidth, newHeight), 0, 0);
		nTex.Apply();
		RenderTexture.active = null;
		RenderTexture.ReleaseTemporary(rt);
		return nTex;
	}

	/// <summary>
	/// A selected disc stays visible, while disabling the component also stops Update's fading.
	/// </summary>
	public void hideConcertDisc(bool state){
		if (!selectedDisc) {
			discImage.gameObject.SetActive (state);
		}
		this.enabled = state;
	}

}

/*
 * Sizes one city disc in a scrolling gallery, fills it with a city's data, and lifts it each frame
 * according to its horizontal distance from a centre point. prepare must run first: it sets the
 * layout, scales the disc to the world size, and records the disc's resting height and the centre
 * that Update measures from. loadCity then sets the title and lock state, loads the city photo
 * from a local file, resamples it to the mask size and shows the concert count. showDisc passes
 * the loaded city to the gallery.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class DiscCity : MonoBehaviour
{

	RectTransform discTransform;
	public SpriteRenderer discImage;
	public SpriteRenderer cityImage;
	public SpriteRenderer shadowImage;
	public tk2dTextMesh titleDisc;
	public Texture2D maskImage;
	public GameObject lockIcon;
	public tk2dTextMesh completeText;
	public tk2dTextMesh completeInformation;
	public Gallery gallery;
	Vector3 centerScreen;
	City city;

	float up;

	public int ID = -1;

	public void prepare(Vector2 newSize, float worldSize, Vector3 center) {
		discTransform = gameObject.GetComponent<RectTransform>();
		discTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left,0f,newSize.x);
		discTransform.SetInsetAndSizeFromParentEdge( RectTransform.Edge.Top,0f,newSize.y*0.7f);

		// Both axes use the width ratio, so the disc keeps its aspect and its width becomes
		// worldSize.
		discImage.transform.localScale = new Vector3(worldSize/discImage.bounds.size.x,worldSize/discImage.bounds.size.x);
		shadowImage.transform.localScale = discImage.transform.localScale*3;

		completeText.transform.localScale = discImage.transform.localScale;
		completeText.transform.localPosition = new Vector3(0f, -(discImage.bounds.size.y * (discImage.transform.localScale.y*1.5f)),-1);
		centerScreen = center;

		// Resting height: Update always sets the position from this base, so offsets never build
		// up across frames.
		up = discImage.transform.localPosition.y;
		completeInformation.text = LocalizationText.GetText("completedCity");

	}
	public IEnumerator loadCity(City newCity) {

		city = newCity;
		ID = city.id;
		titleDisc.text = city.name;
		titleDisc.Commit();

		// unlock == 1 marks a locked city: the button is disabled and the photo is tinted.
		if(city.unlock == 1)
		{
			lockIcon.SetActive(true);
			cityImage.color = new Color(0.1372549f, 0.2117647f, 0.654902f, 0.8f);
			gameObject.GetComponent<Button>().enabled = false;
		}else{
			lockIcon.SetActive(false);
		}

		//Load city image
		WWW localFile = new WWW("file://" + city.photo);
		yield return localFile;
		Texture2D texture = localFile.texture;

		//Remake the asset with the mask size
		texture = Resize(texture, maskImage.width, maskImage.height);

		cityImage.sprite = Sprite.Create(texture, new Rect(0f, 0f, maskImage.width, maskImage.height), new Vector2(0.5f, 0.5f));
		completeText.text = DBFacade.Instance.getCompleteConcerts(city.id) + "/" + DBFacade.Instance.getTotalConcerts(city.id);
	}

	public Texture2D Resize(Texture2D source, int newWidth, int newHeight)
	{
		source.filterMode = FilterMode.Point;
		// Resampling works by blitting into a temporary render texture and reading its pixels
		// back; point filtering takes the nearest pixel with no smoothing.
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

	void Update() {

		float distance = Mathf.Abs(Vector3.Distance(centerScreen, new Vector3(discImage.transform.position.x,centerScreen.y,centerScreen.z)));

		// Example: with height/width 0.5625 and a distance of 0.1, normal is 0.23125, so the disc
		// rises 23.125 and the shadow alpha is about 0.69.
		float normal = ((Screen.height/(float)Screen.width) - distance)/2;

		// Past the cutoff the shadow and count are hidden and the disc settles back at its resting
		// height.
		if (normal < 0) {
			normal = 0f;
			shadowImage.gameObject.SetActive(false);
			completeText.gameObject.SetActive(false);
		} else {
			shadowImage.gameObject.SetActive (true);
			completeText.gameObject.SetActive (true);
		}

		shadowImage.color = new Color(0f,0f,0f, normal*3);


		discImage.transform.localPosition = new Vector3(discImage.transform.localPosition.x, up + normal*100,discImage.transform.localPosition.z);


	}

	public void showDisc() {
		gallery.loadConcerts(city);
			
	}
}

/*
 * Drives the results screen shown after a song. Awake sizes and places every element as fractions
 * of Screen.width and Screen.height, stops the particles and hides the object. loadCell then fills
 * it for one finished game: hit percentage, combo, score, star rating, like icon and localized
 * button labels. It also starts a coroutine that loads the artist photo from a local file and
 * resizes it to the mask texture. The button handlers use the song, artist and score that loadCell
 * stores to open links, share, toggle the like and load the next scene. continueConciert and
 * restartGame disable both buttons, and only hideView enables them again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using DG.Tweening;

public class HUDWin : MonoBehaviour {

	public Camera HUDCamera;
	public RectTransform screenRect;

	public Image continueButton;
	public Image restartButton;
	public Image shareButton;
	public Text shareTitle;
	public Text shareFTitle;
	public Text continueTextButton;
	public Text restartTextButton;
	public Text shareTitleButton;

	public Image spotify;
	public Image youtube;
	public Text subTitle;

	public Text hitsTitle;
	public Text rhitsTitle;
	public Text notesTitle;
	public Text rnotesTitle;
	public Text pointsTitle;
	public Text rpointsTitle;
	public Text starsTitle;
	public Text rstarsTitle;

	public Image sparkleImage;

	public Image artistImage;
	public Image maskImageUI;
	public Texture2D maskImage;
	public Text artistName;
	public Text songName;
	public Text songDuration;

	public RectTransform buttonLike;
	public Text like;
	/// <summary>
	/// Set by loadCell and read later by the link, share, like and restart handlers, so these act
	/// on the last song loaded.
	/// </summary>
	Song song;
	Artist artist;
	int score;
	/// <summary>
	/// Mirrors the like icon; addLike flips it only when the stored like changes.
	/// </summary>
	bool isFavorite;
	// The artist photo that loadCell made for the last song, released when the next one replaces it.
	Sprite artistPhoto;
	public ParticleSystem particles;
	Vector3 defParticlePosition;
	public HUDUnlock hudUnlock;

	/// <summary>
	/// Glyph strings that loadCell repeats five times to show the star rating: sfull for each
	/// earned star, sempty for the rest.
	/// </summary>
	string sempty = "\uF006";
	string sfull = "\uF005";

	/// <summary>
	/// Layout is computed once, here, from the screen size: each element's inset and size is a
	/// fraction of Screen.width or Screen.height.
	/// </summary>
	void Awake () {

		// Makes the root rect cover the whole screen.
		screenRect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, Screen.width);
		screenRect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, 0, Screen.height);

		continueTextButton.fontSize = (int)(Screen.width/20f);
		// Centring rule used for several elements: left inset = W/2 − (fraction·W)/2. With W =
		// 1000 and 0.81, the inset is 95 and the width is 810, which leaves 95 on each side.
		continueButton.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, (Screen.width/2)-((Screen.width*0.81f)/2f), (Screen.width*0.81f));
		continueButton.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, Screen.height*0.31f, Screen.height*0.062f);

		restartTextButton.fontSize = (int)(Screen.width/20f);
		restartButton.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, (Screen.width/2)-((Screen.width*0.81f)/2f), (Screen.width*0.81f));
		restartButton.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, Screen.height*0.23f, Screen.height*0.062f);

		shareTitle.fontSize = (int)(Screen.width/22f);
		shareFTitle.fontSize = (int)(Screen.width/22f);
		shareButton.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, (Screen.width/2)-((Screen.width*0.41f)/2f), (Screen.width*0.41f));
		shareButton.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, (Screen.height*0.48f), (Screen.height*0.048f));
		// Measured from the share button's sizeDelta, so these lines must follow the two that size
		// the button.
		shareFTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, (shareButton.rectTransform.sizeDelta.x)*0.08f, (shareButton.rectTransform.sizeDelta.x)*0.1f);
		shareFTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, (shareButton.rectTransform.sizeDelta.y)*0.2f, (shareButton.rectTransform.sizeDelta.y)*0.8f);

		// The left inset is W/3.2 − 0.15W, about 0.16W. The YouTube image mirrors this from the
		// right edge, with a width of 0.31W instead of 0.28W.
		spotify.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, (Screen.width/3.2f)-((Screen.width*0.3f)/2), (Screen.width*0.28f));
		// The height keeps the sprite's aspect ratio: for a sprite twice as wide as it is tall and
		// W = 1000, a width of 280 gives a height of 140.
		spotify.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, Screen.height*0.057f, (spotify.sprite.bounds.size.y/spotify.sprite.bounds.size.x) *(Screen.width*0.28f));
		youtube.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, (Screen.width/3.2f)-((Screen.width*0.3f)/2), (Screen.width*0.31f));
		youtube.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, Screen.height*0.056f, (youtube.sprite.bounds.size.y/youtube.sprite.bounds.size.x) *(Screen.width*0.31f));


		subTitle.fontSize = (int)(Screen.width/23f);
		subTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, (Screen.width/2)-((Screen.width*0.8f)/2f), (Screen.width*0.8f));
		subTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, Screen.height*0.12f, Screen.height*0.042f);

		hitsTitle.fontSize = (int)(Screen.width/26f);
		hitsTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, Screen.width*0.045f, Screen.width*0.1f);
		hitsTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, Screen.height*0.33f, Screen.height*0.042f);
		rhitsTitle.fontSize = (int)(Screen.width/16f);
		rhitsTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, Screen.width*0.045f, Screen.width*0.1f);
		rhitsTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top,Screen.height*0.38f, Screen.height*0.042f);

		notesTitle.fontSize = (int)(Screen.width/26f);
		notesTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, Screen.width*0.23f, Screen.width*0.1f);
		notesTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, Screen.height*0.33f, Screen.height*0.042f);
		rnotesTitle.fontSize = (int)(Screen.width/16f);
		rnotesTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, Screen.width*0.23f, Screen.width*0.1f);
		rnotesTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, Screen.height*0.38f, Screen.height*0.042f);

		pointsTitle.fontSize = (int)(Screen.width/26f);
		pointsTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, Screen.width*0.435f, Screen.width*0.1f);
		pointsTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, Screen.height*0.33f, Screen.height*0.042f);
		rpointsTitle.fontSize = (int)(Screen.width/17f);
		rpointsTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, Screen.width*0.43f, Screen.width*0.1f);
		rpointsTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top,Screen.height*0.38f, Screen.height*0.042f);

		starsTitle.fontSize = (int)(Screen.width/27f);
		starsTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, Screen.width*0.69f, Screen.width*0.1f);
		starsTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, Screen.height*0.33f, Screen.height*0.042f);
		rstarsTitle.fontSize = (int)(Screen.width/18f);
		// Initial star text; loadCell replaces it only when it gets a positive total_notes.
		rstarsTitle.text = "\uEB15"+"\uEB15"+"\uEB15"+"\uEB15"+"\uEB15";
		rstarsTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, Screen.width*0.69f, Screen.width*0.1f);
		rstarsTitle.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top,Screen.height*0.375f, Screen.height*0.042f);


		// The negative left insets put the sparkle and the photo mask partly past the parent's
		// left edge.
		sparkleImage.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, -(Screen.height*0.22f)/2, (Screen.height*0.16f));
		sparkleImage.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, Screen.height*0.35f, (sparkleImage.sprite.bounds.size.y/sparkleImage.sprite.bounds.size.x) * (Screen.height*0.16f));
		maskImageUI.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, -(Screen.height*0.12f)/2, (Screen.height*0.12f));
		maskImageUI.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, Screen.height*0.29f, Screen.height*0.12f);
		// The photo gets the mask's size, so the loaded sprite fills the masked area.
		artistImage.rectTransform.sizeDelta = maskImageUI.rectTransform.sizeDelta;

		songName.fontSize = (int)(Screen.width/18f);
		songName.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, -(Screen.width*0.079f), Screen.width*0.1f);
		songName.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, Screen.height*0.245f, Screen.height*0.042f);
		songDuration.fontSize = (int)(Screen.width/28f);
		songDuration.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, (Screen.width*0.035f), Screen.width*0.1f);
		songDuration.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, Screen.height*0.245f, Screen.height*0.042f);

		artistName.fontSize = (int)(Screen.width/19f);
		artistName.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, Screen.width*0.021f, Screen.width*0.1f);
		artistName.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, Screen.height*0.215f, Screen.height*0.042f);


		like.fontSize = (int)(Screen.width/13f);
		buttonLike.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, -Screen.width*0.24f, Screen.width*0.2f);
		buttonLike.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, Screen.height*0.1f, Screen.width*0.9f);

		// Stopped here; loadCell plays the particles and hideView stops them again.
		particles.Stop();

		// The screen starts hidden.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Fills the screen for one finished game. A null unlockedSong means no unlock panel is shown.
	/// notes and total_notes give the hit percentage, while combo and cscore are shown as they are.
	/// </summary>
	public void loadCell(Song currentSong, Concert concert, Song unlockedSong, int total_notes, int cscore, int combo, int notes)
	{
		song = currentSong;
		artist = DBFacade.Instance.getArtist(song.artist_id);
		score = cscore;

		if(unlockedSong!=null)
		{
			hudUnlock.gameObject.SetActive(true);
			hudUnlock.showUnlockedSong(concert, unlockedSong);
		}

		// The string argument selects the coroutine overload. The coroutine runs until the photo
		// request yields, then resumes on a later frame, after the rest of this method has run.
		StartCoroutine(loadCell(artist.photo));
		
		// When total_notes is 0, these texts, the duration and the stars keep their previous
		// values, and no division by zero happens.
		if(total_notes > 0)
		{
			// Integer percentage, truncated: 150 of 200 notes gives 75%.
			rhitsTitle.text = ""+(((notes*100)/total_notes))+"%";

			// A truncated 99 is shown as 100%; for example, 199 of 200 notes.
			if((((notes*100)/total_notes)) == 99)
				rhitsTitle.text = "100%";
			rnotesTitle.text = ""+combo+"";
			rpointsTitle.text = ""+score+"";
			// Keeps the first four characters of time and turns dots into colons, so "3.45" shows
			// as "(3:45)". time needs at least four characters, or Substring throws.
			songDuration.text = "("+currentSong.time.Substring(0, 4).Replace(".",":")+")";
			// The same integer percent as a float; multiplying and then dividing by 100 leaves it
			// unchanged.
			var stars = (((notes*100)/total_notes) * 100f)/100f;

			// ESTRELLAS
			if(stars == 0)
				rstarsTitle.text = sempty+sempty+sempty+sempty+sempty;
			// 1–20 gives one star, 21–40 two, 41–60 three, 61–90 four and above 90 five. For 75%,
			// the 61–90 band gives four full stars.
			if(stars > 0 && stars <= 20)
				rstarsTitle.text = sfull+sempty+sempty+sempty+sempty;
			if(stars > 20 && stars <= 40)
				rstarsTitle.text = sfull+sfull+sempty+sempty+sempty;
			if(stars > 40 && stars <= 60)
				rstarsTitle.text = sfull+sfull+sfull+sempty+sempty;
			if(stars > 60 && stars <= 90)
				rstarsTitle.text = sfull+sfull+sfull+sfull+sempty;
			if(stars > 90)
				rstarsTitle.text = sfull+sfull+sfull+sfull+sfull;
		}
			

		// The icon and isFavorite start from the stored like for this song.
		if(DBFacade.Instance.checkLike(song.id))
		{
			isFavorite = true;
			like.text = "\uF004";
		}else{
			isFavorite = false;
			like.text = "\uF08A";
		}

		continueTextButton.text = LocalizationText.GetText("continue");
		restartTextButton.text = LocalizationText.GetText("restart");
		shareTitleButton.text = LocalizationText.GetText("share");
		// The delegate reads the song field when clicked, so it uses the most recently loaded
		// song. The one of an earlier game is removed first, so a tap toggles the like once.
		buttonLike.GetComponent<Button>().onClick.RemoveAllListeners();
		buttonLike.GetComponent<Button>().onClick.AddListener(delegate{addLike(song.id);});

		artistName.text = artist.name;
		songName.text = currentSong.name;

		particles.Play();
		// Hidden until the coroutine finishes and makes it opaque, so the previous sprite still
		// assigned to artistImage is not seen in the meantime.
		artistImage.color = new Color(1,1,1,0);
	}

	public IEnumerator loadCell(string imageName)
	{
		WWW localFile = new WWW("file://"+imageName);
		yield return localFile;
		// A photo that can't be read is not shown: the image stays hidden.
		if (!string.IsNullOrEmpty(localFile.error)) { localFile.Dispose(); yield break; }
		Texture2D photo = localFile.texture;
		localFile.Dispose();
		// Resizing to the mask's dimensions makes the sprite rect below cover the whole texture.
		Texture2D texture = Resize(photo, maskImage.width, maskImage.height);
		Destroy(photo);
		if (artistPhoto != null) { Destroy(artistPhoto.texture); Destroy(artistPhoto); }
		artistImage.sprite = artistPhoto = Sprite.Create(texture, new Rect(0,0,maskImage.width, maskImage.height), Vector2.zero);
		artistImage.color = new Color(1,1,1,1);
	}

	/// <summary>
	/// Scales by drawing source into a temporary render texture of the new size and reading the
	/// pixels back. As a side effect it sets the source's own filterMode to Point. The caller owns
	/// the returned texture.
	/// </summary>
	public Texture2D Resize(Texture2D source, int newWidth, int newHeight)
	{
		source.filterMode = FilterMode.Point;
		RenderTexture rt = RenderTexture.GetTemporary( newWidth, newHeight );
		rt.filterMode = FilterMode.Point;
		RenderTexture.active = rt;
		Graphics.Blit( source, rt );
		Texture2D nTex = new Texture2D( newWidth, newHeight );
		// ReadPixels copies from RenderTexture.active, which is why rt was made active first;
		// Apply uploads the copied pixels.
		nTex.ReadPixels( new Rect(0,0,newWidth,newHeight), 0,0);
		nTex.Apply();
		// The active target is cleared before the temporary texture is released.
		RenderTexture.active = null;
		RenderTexture.ReleaseTemporary(rt);
		return nTex;
	}

	/// <summary>
	/// setLike's result decides whether the state flips; the icon is reset from isFavorite either
	/// way.
	/// </summary>
	public void addLike(int song_id)
	{
		if(DBFacade.Instance.setLike(song_id))
		{
			isFavorite = !isFavorite;
		}

		if(isFavorite)
			like.text = "\uF004";
		else
			like.text = "\uF08A";
	}

	/// <summary>
	/// Opens a link of the song set by the last loadCell.
	/// </summary>
	public void showYoutube()
	{
		Application.OpenURL(song.youtube_url);
	}

	public void showSpotify()
	{
		Application.OpenURL(song.spotify_url);
	}

	/// <summary>
	/// Shares the score, song and artist stored by the last loadCell.
	/// </summary>
	public void share()
	{
		DBFacade.Instance.shareFB(score, song, artist);
	}

	/// <summary>
	/// The current section picks the scene to load. In any other section no scene loads, but both
	/// buttons are still disabled.
	/// </summary>
	public void continueConciert()
	{
		switch(HUD.Instance.getSection()){
		case GameSection.GameConcert:
			GameManager.Instance.loadLevel("Concerts", 0);
			break;
		case GameSection.GameQuickMatch:
			GameManager.Instance.loadLevel("QuickMatch", 0);
			break;
		}
		// They stay disabled until hideView enables them.
		restartButton.GetComponent<Button>().enabled = false;
		continueButton.GetComponent<Button>().enabled = false;
	}

	public void hideView()
	{
		gameObject.SetActive(false);
		particles.Stop();

		restartButton.GetComponent<Button>().enabled = true;
		continueButton.GetComponent<Button>().enabled = true;
	}

	/// <summary>
	/// Reloads the game scene with the same song id, then hides this screen one second later.
	/// </summary>
	public void restartGame()
	{
		GameManager.Instance.loadLevel("Game", song.id);
		restartButton.GetComponent<Button>().enabled = false;
		continueButton.GetComponent<Button>().enabled = false;
		// Invoke finds hideView by its name string, so renaming that method would stop the screen
		// from hiding without any compile error.
		Invoke("hideView", 1);

		HUD.Instance.restart();
	}
}

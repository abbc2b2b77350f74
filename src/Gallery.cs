/*
 * Runs the concert gallery screen. Start places the background, titles, disc image and waves
 * relative to the camera, then the screen moves between the city list, one city's concerts, one
 * disc's songs and song play as loadCities, loadConcerts, loadDiscContent, loadSong and back are
 * called. Title and background fades are not tweens: methods set boolean flags, and Update steps
 * the alpha each frame until it hits its bound. The waves are moved with DOTween to a height for
 * each section, and each step also switches the HUD header and the ad banner. Start picks its
 * first state from HUD.Instance.getSection(): Home opens the city list, and GameConcert restores
 * the current city's concert list.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Gallery : MonoBehaviour
{

		public Camera gameCamera;
		public tk2dTextMesh galleryTitle;
		public SpriteRenderer backgroundSprite;
		public HUDCity hudCity;
		public HUDConcert hudConcert;
		public HUDConcertContent hudConcertContent;

		public GameObject discObject;
		public SpriteRenderer disc;
		public tk2dTextMesh discTitle;

		public SpriteRenderer icon1;
		public SpriteRenderer icon2;


		public GameObject waves;
		public SpriteRenderer backgroundWaves;

		//Disc content
		public SpriteRenderer discImage;

		
		/// <summary>
		/// The disc opened by loadDiscContent. The ConcertDetail branch of back calls its back(),
		/// so that branch needs loadDiscContent to have run first.
		/// </summary>
		private DiscConcert currentConcert;


		//Private var

		private Vector3 defWavesPos;



		//Tweens
		private bool hideTitle;
		/// <summary>
		/// Fade flags read by Update, each cleared once its alpha passes 0 or 1. hideTitle and
		/// showTitle both change galleryTitle, so if both are set, -0.1 and +0.05 apply in the same
		/// frame.
		/// </summary>
		private bool showTitle;
		private bool showDiscTitle;
		private bool hideDiscTitle;
		private bool showBackground;

		private DiscConcert selectedDisc;

		//Music
		public AudioSource audioSource;
		/// <summary>
		/// audioDiscSelected plays in loadCities and loadConcerts, and audioSongSelected plays in
		/// selectSong.
		/// </summary>
		public AudioClip audioSongSelected;
		public AudioClip audioDiscSelected;

		// Use this for initialization
		void  Start ()
		{
				//Gallery title
				galleryTitle.transform.localPosition = gameCamera.ScreenToWorldPoint (new Vector3 (Screen.width / 5.5f, Screen.height / 3 * 2.45f, 5.0f));
		
				//Setup background
				float defaultHeight = backgroundSprite.sprite.bounds.size.y;
				// The background is scaled uniformly by the larger of the width and height ratios,
				// so it covers the screen and the other axis is cropped.
				float defaultWidth = backgroundSprite.sprite.bounds.size.x;
		
				float worldScreenHeight = gameCamera.orthographicSize * 2f;
				// World width comes from the orthographic height and the aspect ratio. For
				// example, orthographicSize 5 on 1920x1080 gives a height of 10 and a width of
				// 10/1080*1920 ≈ 17.78.
				float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;
		
				// With a 10x10 sprite on that screen, the width ratio 1.778 beats the height ratio
				// 1.0. Both axes scale by 1.778, and the height of 17.78 overflows the visible 10.
				if (worldScreenWidth / defaultWidth > worldScreenHeight / defaultHeight) {
						backgroundSprite.transform.localScale = new Vector3 (worldScreenWidth / defaultWidth, worldScreenWidth / defaultWidth, 1.0f);
				} else {
						backgroundSprite.transform.localScale = new Vector3 (worldScreenHeight / defaultHeight, worldScreenHeight / defaultHeight, 1.0f);
				}
		
				// The disc image is sized to 14% of the visible world height: scale = worldHeight
				// / spriteHeight * 0.14.
				discImage.transform.localScale = new Vector3 (worldScreenHeight / discImage.sprite.bounds.size.y * 0.14f, worldScreenHeight / discImage.sprite.bounds.size.y * 0.14f, 1.0f);
				discImage.transform.position = gameCamera.ScreenToWorldPoint (new Vector3 (Screen.width * 0.28f, Screen.height * 0.79f, 9.0f));
				discTitle.transform.position = gameCamera.ScreenToWorldPoint (new Vector3 (Screen.width * 0.45f, Screen.height * 0.8f, 9.0f));
				discTitle.wordWrapWidth = 250;
				// Commit rebuilds the tk2d text mesh so the new wrap width takes effect.
				discTitle.Commit ();


				// The title starts above the screen at 1.2 of its height and fully transparent,
				// ready to slide down and fade in.
				galleryTitle.transform.position = gameCamera.ScreenToWorldPoint (new Vector3 (Screen.width * 0.2f, Screen.height * 1.2f, 9.0f));
				galleryTitle.color = new Color (1f, 1f, 1f, 0f);
				galleryTitle.text = LocalizationText.GetText ("concerts");
		
		
				//Setup Waves defpos
				waves.transform.position = gameCamera.ScreenToWorldPoint (new Vector3 (Screen.width / 2, backgroundWaves.size.y * backgroundWaves.transform.localScale.y, 9.0f));
				// defWavesPos is the resting spot reused by the Home tween and by backing out of
				// ConcertDetail. The waves are then parked below the screen so the tween can raise
				// them.
				defWavesPos = waves.transform.position;
				//Hide them to show Animation
				waves.transform.position = gameCamera.ScreenToWorldPoint (new Vector3 (Screen.width / 2, -Screen.height * 0.1f, 9.0f));
		
				//Hide for fadein
				backgroundSprite.color = new Color (1f, 1f, 1f, 0f);
				// Update adds 0.01 alpha per frame, so the background needs about 100 frames to
				// become opaque.
				showBackground = true;


				HUD.Instance.hidePauseButton ();
				HUD.Instance.playBackgroundMusic (true);
				
				//Animate titles depending section
				switch (HUD.Instance.getSection ()) {
			
				case GameSection.Home:
						//Load the cities
						loadCities ();
						galleryTitle.transform.DOMove (gameCamera.ScreenToWorldPoint (new Vector3 (Screen.width * 0.2f, Screen.height * 0.85f, 9.0f)), 0.5f, false).SetEase (Ease.OutExpo);
						// The title slides to 0.85 of the height in 0.5 s, and the waves rise one
						// second later.
						waves.transform.DOMove (defWavesPos, 0.5f, false).SetEase (Ease.OutExpo).SetDelay (1.0f);
						showTitle = true;
						ADMobFacade.Instance.RequestBanner ();
						break;

				case GameSection.GameConcert:
						// Coming back from a game: the city list loads without its animation flag,
						// and the stored city's concerts load with the disc image transform.
						hudCity.loadCities (false);

						//Fix title
						galleryTitle.color = new Color (1f, 1f, 1f, 0f);
						hudConcert.loadConcerts (GameManager.Instance.getCurrentCity (), false, discImage.transform);
						City city = GameManager.Instance.getCurrentCity ();
						galleryTitle.transform.position = gameCamera.ScreenToWorldPoint (new Vector3 (Screen.width * 0.2f, Screen.height * 0.85f, 9.0f));
						galleryTitle.text = city.name;
						galleryTitle.color = new Color (1f, 1f, 1f, 0f);
						galleryTitle.gameObject.SetActive (true);
						icon1.gameObject.SetActive (false);
						icon2.gameObject.SetActive (false);

						// The waves go straight to 0.57 of the height, where loadDiscContent's
						// second tween ends, to match the disc detail layout.
						waves.transform.position = gameCamera.ScreenToWorldPoint (new Vector3 (Screen.width / 2, Screen.height * 0.57f, 9.0f));

						HUD.Instance.showHeader (GameSection.ConcertDetail, true, true);
						galleryTitle.scale = Vector3.one * 0.3f;
						ADMobFacade.Instance.showAdBanner (false);
						break;
				
				}
				
				HUD.Instance.hideWinView ();


		}

		/// <summary>
		/// Exactly one icon is visible at a time: icon1 on the city list, icon2 on a city's
		/// concerts.
		/// </summary>
		private void showIcon (bool first)
		{
				icon1.gameObject.SetActive (first);
				icon2.gameObject.SetActive (!first);
		}

		public void loadCities ()
		{
				HUD.Instance.showHeader (GameSection.ConcertCity, true, false);
				hudCity.loadCities (true);
				// The title is scale 0.36 on the city list and 0.3 in every other state.
				galleryTitle.scale = Vector3.one * 0.36f;
				showIcon (true);
				audioSource.clip = audioDiscSelected;
				audioSource.Play ();
		}

		public void loadConcerts (City city)
		{
				galleryTitle.text = city.name;
				galleryTitle.scale = Vector3.one * 0.3f;
				showIcon (false);
				HUD.Instance.showHeader (GameSection.Concerts, false, false);
				hudCity.showConcerts ();   
				//Load city concerts
				hudConcert.loadConcerts (city, true, null);
				// The city stored here is what Start's GameConcert branch reads back through
				// getCurrentCity.
				GameManager.Instance.setCity (city);
		
		
				audioSource.clip = audioDiscSelected;
				audioSource.Play ();
		
				ADMobFacade.Instance.showAdBanner (true);
		
		
		
		}

		/// <summary>
		/// Opens a disc's song list. It cross-fades the gallery title into the disc name, moves the
		/// waves and returns the disc image transform.
		/// </summary>
		public Transform loadDiscContent (DiscConcert concert)
		{

				if (concert.concert != null) {
						GameManager.Instance.setConcert (concert.concert);
				}

				HUD.Instance.showHeader (GameSection.ConcertDetail, false, false);
				// Cancels every pending Invoke on this component, including restartConcerts from
				// an earlier back, so the discs disabled below are not re-enabled mid-transition.
				CancelInvoke ();
		
				//Disable all discs
		
				hudConcert.enableDiscs (false);
				int id = concert.ID;
				currentConcert = concert;
		
				Concert discConcert = DBFacade.Instance.getConcert (id);
		
		
				waves.transform.DOMove (gameCamera.ScreenToWorldPoint (new Vector3 (Screen.width / 2, Screen.height * 0.6f, 9.0f)), 0.8f, false).SetEase (Ease.OutExpo).SetDelay (0.4f);

				// This tween targets the same transform as the one above. The first runs from 0.4
				// s to 1.2 s toward 0.6 of the height; this one starts at 1.0 s, overlaps the last
				// 0.2 s, settles at 0.57 and then calls showSongContent.
				waves.transform.DOMove (gameCamera.ScreenToWorldPoint (new Vector3 (Screen.width / 2, Screen.height * 0.57f, 9f)), 0.4f, false).SetEase (Ease.InOutExpo).SetDelay (1.0f).OnComplete (showSongContent);
				discTitle.text = discConcert.name;
				galleryTitle.color = Color.white;
				discTitle.color = new Color (1f, 1f, 1f, 0f);
				hideTitle = true;
				// Cross-fade: the gallery title drops 0.1 per frame from 1 (about 10 frames),
				// while the disc title rises 0.05 per frame from 0 (about 20 frames).
				showDiscTitle = true;
				discTitle.gameObject.SetActive (true);
		
				hudConcertContent.showSongs (id);
		
				icon1.gameObject.SetActive (false);
				icon2.gameObject.SetActive (false);
		
				return discImage.transform;
		
				
		}

		public void loadSong (SongCell cell)
		{
				HUD.Instance.showHeader (GameSection.ConcertPlay, false, false);
				HUD.Instance.showPlay (cell, GameSection.GameConcert);
				hudConcertContent.hide ();
		
		
				// The waves leave through the top of the screen (1.2 of the height) over 1.2 s
				// while the play view is shown.
				waves.transform.DOMove (gameCamera.ScreenToWorldPoint (new Vector3 (Screen.width / 2, Screen.height * 1.2f, 9.0f)), 1.2f, false).SetEase (Ease.InOutExpo).OnComplete (showSongContent);
		
				ADMobFacade.Instance.showAdBanner (false);
				
				
				
		}

		/// <summary>
		/// Undoes the step for the section being left. Home does nothing here.
		/// </summary>
		public void back (GameSection currentSection)
		{
				switch (currentSection) {
			
				case GameSection.Home:
			
						break;
				
				case GameSection.Concerts:
						HUD.Instance.showHeader (GameSection.ConcertCity, false, false);
						hudConcert.hide ();
						hudCity.back ();
						// Resets the title above the screen and slides it down again, repeating
						// the Start entrance.
						galleryTitle.transform.position = gameCamera.ScreenToWorldPoint (new Vector3 (Screen.width * 0.2f, Screen.height * 1.2f, 9.0f));
						galleryTitle.transform.DOMove (gameCamera.ScreenToWorldPoint (new Vector3 (Screen.width * 0.2f, Screen.height * 0.85f, 9.0f)), 0.5f, false).SetEase (Ease.OutExpo);
						galleryTitle.color = new Color (1f, 1f, 1f, 0f);
						galleryTitle.text = LocalizationText.GetText ("concerts");
						galleryTitle.scale = Vector3.one * 0.36f;
						showIcon (true);

						showBackground = true;
						showTitle = true;
						break;
				
				
				case GameSection.ConcertDetail:
						HUD.Instance.showHeader (GameSection.Concerts, false, false);
						currentConcert.back ();
						waves.transform.DOMove (defWavesPos, 0.6f, false).SetDelay (0.1f);
				
						galleryTitle.color = new Color (1f, 1f, 1f, 0f);
						discTitle.color = Color.white;
				
						showTitle = true;
						hideDiscTitle = true;

						hudConcertContent.hide ();
						galleryTitle.scale = Vector3.one * 0.3f;
						showIcon (false);
						// Re-enables the discs after 1.0 s, which is the 0.1 s wave delay plus 0.9
						// s. Opening another disc first cancels this through CancelInvoke.
						Invoke ("restartConcerts", .10f + .9f);

						ADMobFacade.Instance.showAdBanner (true);

						break;
				
				
				
				case GameSection.ConcertPlay:
						HUD.Instance.showHeader (GameSection.ConcertDetail, false, false);
						// The waves return to 0.6 of the height, not to the 0.57 resting height
						// used after loadDiscContent.
						waves.transform.DOMove (gameCamera.ScreenToWorldPoint (new Vector3 (Screen.width / 2, Screen.height * 0.6f, 9.0f)), 0.8f, false).SetEase (Ease.OutExpo);

						hudConcertContent.show ();

						icon1.gameObject.SetActive (false);
						icon2.gameObject.SetActive (false);
				
						break;
				}
				
				
		}

		private void restartConcerts ()
		{
		
				hudConcert.enableDiscs (true);
		}
	
		// Update is called once per frame
		void  Update ()
		{
				// Fades advance by a fixed amount per frame, not per second, so their duration
				// depends on the frame rate.
				if (showBackground) {
						backgroundSprite.color = new Color (1f, 1f, 1f, backgroundSprite.color.a + 0.01f);
						if (backgroundSprite.color.a >= 1f) {
								showBackground = false;
						}
				}
		
				if (hideTitle) {
						galleryTitle.color = new Color (1f, 1f, 1f, galleryTitle.color.a - 0.1f);
						if (galleryTitle.color.a <= 0.0f)
								hideTitle = false;
				}
		
				if (showDiscTitle) {
						discTitle.color = new Color (1f, 1f, 1f, discTitle.color.a + 0.05f);
						if (discTitle.color.a >= 1f)
								showDiscTitle = false;
				}
		
				if (showTitle) {
						galleryTitle.color = new Color (1f, 1f, 1f, galleryTitle.color.a + 0.05f);
						if (galleryTitle.color.a >= 1f)
								showTitle = false;
				}
		
				if (hideDiscTitle) {
						discTitle.color = new Color (1f, 1f, 1f, discTitle.color.a - 0.05f);
						if (discTitle.color.a <= 0.0f)
								hideDiscTitle = false;
				}
		}

		public void backHome ()
		{
				hideTitle = true;
				hudCity.hide ();
				// The level load is scheduled at 0.4 s, while the waves tween is delayed by 0.5 s.
				waves.transform.DOMove (gameCamera.ScreenToWorldPoint (new Vector3 (Screen.width / 2, -Screen.height * 0.2f, 9.0f)), 0.3f, false).SetEase (Ease.OutExpo).SetDelay (0.5f);
		
				Invoke ("backHomeDelegate", 0.4f);
		
				ADMobFacade.Instance.showAdBanner (false);
		}

		private void backHomeDelegate ()
		{
				GameManager.Instance.loadLevel ("Home", 0);
		}

		/// <summary>
		/// Used as the OnComplete of the wave tweens; it only hides the ad banner.
		/// </summary>
		private void showSongContent ()
		{
				ADMobFacade.Instance.showAdBanner (false);
		}

		/// <summary>
		/// Sets the same fades as the ConcertDetail branch of back(GameSection): gallery title in,
		/// disc title out.
		/// </summary>
		public void back ()
		{
				showTitle = true;
				hideDiscTitle = true;
		}

		private void selectSong (string songID)
		{
				// songID is parsed as the Game level argument. A non-numeric string throws
				// FormatException, and the sound then never plays.
				GameManager.Instance.loadLevel ("Game", int.Parse (songID));
		
				audioSource.clip = audioSongSelected;
				audioSource.Play ();
			
		
		}

		public void showWaves (bool state)
		{
				waves.SetActive (state);
		}
}

/*
 * Runs a three-page, swipeable tutorial overlay drawn by a HUD camera. Awake sizes and places the
 * background, images, texts, page dots and arrows from the screen size, then hides them all.
 * showTutorial fills in the localized text, shows the overlay at page 1 and turns input on. While
 * input is on, Update turns horizontal touch swipes into prev or next calls, which slide the
 * content by one background width and update the dots and arrows to match currentPage.
 * finishTutorial, closeTutorial and hideTutorial each turn input off and hide the overlay; the
 * first two also hand control to GameManager or HUD.
 */
using DG.Tweening;
using UnityEngine;

public class HUDTutorial : MonoBehaviour
{
    public Camera HUDCamera;

    public SpriteRenderer backgroundTutorial;
    private bool showBackgroundTutorial;
    private bool hideBackgroundTutorial;

    public GameObject tutorialContent;

    public GameObject tutorial1;
    public tk2dTextMesh subtitlet11;
    public SpriteRenderer imaget11;
    public SpriteRenderer imaget12;

    public GameObject tutorial2;
    public tk2dTextMesh subtitlet21;
    public SpriteRenderer imaget21;
    public SpriteRenderer imaget22;
    public tk2dTextMesh subtitlet22;

    public GameObject tutorial3;
    public tk2dTextMesh subtitlet31;
    public SpriteRenderer imaget31;
    public SpriteRenderer imaget32;

    public GameObject tutorialButton;
    public tk2dButton tutorialFinishButton;
    public tk2dTextMesh tutorialTitleButton;
    public tk2dSprite dot1;
    public tk2dSprite dot2;
    public tk2dSprite dot3;
    public tk2dSprite arrowLeft;
    public tk2dSprite arrowRight;

    public tk2dTextMesh tutorialTitle;

    private Vector3 centerScreen;
    private Vector3 leftScreen;
    private Vector3 rightScreen;

    /// <summary>
    /// Page in view, kept in 1..3. showTutorial resets it to 1, and only prev and next change it,
    /// by one step each, after they start the slide to the new page.
    /// </summary>
    public int currentPage = 1;
    /// <summary>
    /// Gates swipe handling in Update. showTutorial sets it, every hide path clears it, and
    /// isEnable reports it.
    /// </summary>
    private bool enable = false;

    void Awake()
    {

        // Orthographic size is half the view height in world units, so this is the full visible
        // height; the width below follows from the screen's aspect ratio.
        float verticalWorldScreen = HUDCamera.orthographicSize * 2;
        float horizontalImageSize = backgroundTutorial.sprite.bounds.size.x;
        float verticalImageSize = backgroundTutorial.sprite.bounds.size.y;
        float horizontalWorldScreen = verticalWorldScreen / Screen.height * Screen.width;

        // Centers this object on screen, one unit in front of the camera.
        this.transform.position = HUDCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, 1));

        // Stretches the background to fill the camera's view exactly: the x scale is screen width
        // over sprite width and the y scale is screen height over sprite height. Example:
        // orthographicSize 5 on a 1080x1920 screen gives a view 10 tall and 5.625 wide.
        backgroundTutorial.transform.localScale = new Vector3(horizontalWorldScreen / horizontalImageSize, verticalWorldScreen / verticalImageSize, -9);
        backgroundTutorial.transform.localPosition = new Vector3(0, 0, 1);

        centerScreen = HUDCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, 20));
        leftScreen = HUDCamera.ScreenToWorldPoint(new Vector3(-Screen.width / 2, Screen.height / 2, 20));
        rightScreen = HUDCamera.ScreenToWorldPoint(new Vector3(Screen.width * 1.5f, Screen.height / 2, 20));

        // Uses only the first image's sprite width, so that image spans the screen width divided
        // by 1.95, a little over half. The other five images copy this scale, so they match it in
        // size only if their sprites have the same width.
        horizontalImageSize = imaget11.sprite.bounds.size.x;
        imaget11.transform.localScale = new Vector3(horizontalWorldScreen / horizontalImageSize / 1.95f, horizontalWorldScreen / horizontalImageSize / 1.95f, 1);
        imaget12.transform.localScale = imaget11.transform.localScale;
        imaget21.transform.localScale = imaget11.transform.localScale;
        imaget22.transform.localScale = imaget11.transform.localScale;
        imaget31.transform.localScale = imaget11.transform.localScale;
        imaget32.transform.localScale = imaget11.transform.localScale;

        // Layout heights are fractions of the screen height, measured from the bottom.
        // Screen.height / 7 is integer division, so on a 1920 px tall screen it is 274, and the
        // title sits about 274 * 6.31 = 1729 px up. All three pages use the same heights, so their
        // subtitles and images line up.
        tutorialTitle.transform.position = HUDCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2, (Screen.height / 7) * 6.31f, 1));
        subtitlet11.transform.position = HUDCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2, (Screen.height / 7) * 5.915f, 0));
        imaget11.transform.position = HUDCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2, (Screen.height / 7) * 5.375f, 0));
        imaget12.transform.position = HUDCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2, (Screen.height / 7) * 3.31f, 0));

        subtitlet21.transform.position = HUDCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2, (Screen.height / 7) * 5.915f, 0));
        imaget21.transform.position = HUDCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2, (Screen.height / 7) * 5.375f, 0));
        imaget22.transform.position = HUDCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2, (Screen.height / 7) * 3.31f, 0));
        subtitlet22.transform.position = HUDCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2, (Screen.height / 7) * 1.12f, 0));

        subtitlet31.transform.position = HUDCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2, (Screen.height / 7) * 5.915f, 0));
        imaget31.transform.position = HUDCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2, (Screen.height / 7) * 5.375f, 0));
        imaget32.transform.position = HUDCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2, (Screen.height / 7) * 3.31f, 0));

        tutorialButton.transform.position = HUDCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height * 0.13f, 0));

        // Pages sit one background width apart on x, and the scaling above makes that width one
        // view width. Sliding tutorialContent to minus that width times (page - 1) brings a page
        // into view, and prev and next rely on this spacing.
        tutorial1.transform.position = new Vector3(0, 0, 1);
        tutorial2.transform.position = new Vector3(backgroundTutorial.bounds.size.x, 0, 1);
        tutorial3.transform.position = new Vector3(backgroundTutorial.bounds.size.x * 2, 0, 1);

        // Commit applies pending changes to each tk2d text mesh now, before the overlay is hidden.
        tutorialTitle.Commit();
        subtitlet11.Commit();
        subtitlet21.Commit();
        subtitlet22.Commit();
        subtitlet31.Commit();
        tutorialTitleButton.Commit();

        // The overlay starts hidden and becomes visible only through showTutorial.
        tutorialContent.gameObject.SetActive(false);
        tutorialTitle.gameObject.SetActive(false);
        backgroundTutorial.gameObject.SetActive(false);

        // The page dots sit at 45, 50 and 55 percent of the screen width and the arrows near each
        // edge, all 4 percent above the bottom.
        dot1.transform.position = HUDCamera.ScreenToWorldPoint(new Vector3(Screen.width * 0.45f, Screen.height * 0.04f, 1));
        dot2.transform.position = HUDCamera.ScreenToWorldPoint(new Vector3(Screen.width * 0.50f, Screen.height * 0.04f, 1));
        dot3.transform.position = HUDCamera.ScreenToWorldPoint(new Vector3(Screen.width * 0.55f, Screen.height * 0.04f, 1));

        arrowLeft.transform.position = HUDCamera.ScreenToWorldPoint(new Vector3(Screen.width * 0.08f, Screen.height * 0.04f, 1));
        arrowRight.transform.position = HUDCamera.ScreenToWorldPoint(new Vector3(Screen.width * 0.92f, Screen.height * 0.04f, 1));

        dot1.gameObject.SetActive(false);
        dot2.gameObject.SetActive(false);
        dot3.gameObject.SetActive(false);

        arrowLeft.gameObject.SetActive(false);
        arrowRight.gameObject.SetActive(false);
    }



    public void showTutorial(int option)
    {
        // Text is read again from LocalizationText every time the tutorial is shown.
        tutorialTitle.text = LocalizationText.GetText("tutorial");
        subtitlet11.text = LocalizationText.GetText("tutorial1");
        subtitlet21.text = LocalizationText.GetText("tutorial2");
        subtitlet22.text = LocalizationText.GetText("tutorial3");
        subtitlet31.text = LocalizationText.GetText("tutorial4");
        tutorialTitleButton.text = LocalizationText.GetText("tutorialButton");

        tutorialContent.gameObject.SetActive(true);
        tutorialTitle.gameObject.SetActive(true);
        backgroundTutorial.gameObject.SetActive(true);

        currentPage = 1;

        // Puts the content back at x 0, so page 1 is in view whatever page was showing before.
        tutorialContent.transform.position = new Vector3(0, tutorialContent.transform.position.y, tutorialContent.transform.position.z);

        // Option 0 makes the finish button send finishTutorial, which loads the home screen. Any
        // other value sends closeTutorial, which hands control back to the HUD.
        if(option == 0)
        {            
            tutorialFinishButton.messageName = "finishTutorial";
        }
        else
        {
            tutorialFinishButton.messageName = "closeTutorial";
        }

        enable = true;

        dot1.gameObject.SetActive(true);
        dot2.gameObject.SetActive(true);
        dot3.gameObject.SetActive(true);

        // The sprite named dot1 marks the current page and dot2 marks the others. Only the right
        // arrow is shown, since page 1 has nothing before it.
        dot1.SetSprite("dot1");
        dot2.SetSprite("dot2");
        dot3.SetSprite("dot2");

        arrowRight.gameObject.SetActive(true);
    }

    /// <summary>
    /// Start and end of a swipe in world space. A zero initialPos means no start has been recorded,
    /// so a touch that really begins at the world origin is treated the same way.
    /// </summary>
    private Vector2 initialPos, finalPos;

    void Update()
    {
        if (enable)
        {
            // Swipes are read only when the platform reports multi-touch support; mouse input is
            // not handled here.
            if (Input.multiTouchEnabled)
            {
                for (int i = 0; i < Input.touchCount; i++)
                {

                    Touch touch = Input.GetTouch(i);

                    Vector3 pos = HUDCamera.ScreenToWorldPoint(Input.GetTouch(i).position);

                    // Stationary also overwrites the start, so a finger that rests before moving
                    // measures the swipe from the point where it last held still.
                    if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary)
                    {
                        initialPos = new Vector2(pos.x, pos.y);
                    }

                    if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                    {

                        finalPos = new Vector2(pos.x, pos.y);
                        float distance = Vector3.Distance(initialPos, finalPos);

                        // A movement under 0.05 world units counts as a tap, and a touch with no
                        // recorded start is dropped. The return leaves Update, so any further
                        // touches in this frame are skipped.
                        if (distance < 0.05f || initialPos == Vector2.zero)
                        {
                            initialPos = Vector2.zero;
                            return;
                        }

                        finalPos = new Vector2(pos.x, pos.y);

                        if (initialPos != Vector2.zero)
                        {

                            Vector2 direction = (finalPos - initialPos).normalized;

                            // Converts to degrees, shifts negative values into 0..360, then
                            // mirrors with 360 - angle so angles run clockwise. Example: a swipe
                            // to the right, direction (1,0), gives 0, then 360, which is above
                            // 280, so prev is called. A swipe to the left gives 180, so next is
                            // called. A straight swipe up ends at 270 and a straight swipe down at
                            // 90; both fall in the gaps, so near-vertical swipes do nothing.
                            float angle = Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI;

                            if (angle < 0)
                            {

                                angle = 360 + angle;

                            }

                            angle = 360 - angle;

                            if (angle < 80 || angle > 280)
                            {
                                //swipe right
                                prev();

                            }

                            if (angle < 260 && angle > 100)
                            {
                                //swipe left
                                next();

                            }

                            initialPos = Vector2.zero;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Steps back one page and does nothing on page 1. The tween moves tutorialContent's x over 0.3
    /// seconds to the target page's offset: 0 for page 1, or minus one background width for page 2.
    /// </summary>
    public void prev()
    {
        if (currentPage > 1)
        {
            if (currentPage == 2)
            {
                tutorialContent.transform.DOMoveX(0, 0.30f, false);
                dot1.SetSprite("dot1");
                dot2.SetSprite("dot2");
                dot3.SetSprite("dot2");

                arrowLeft.gameObject.SetActive(false);
                arrowRight.gameObject.SetActive(true);
            }
            else
            if (currentPage == 3)
            {
                tutorialContent.transform.DOMoveX(-backgroundTutorial.bounds.size.x, 0.30f, false);
                dot1.SetSprite("dot2");
                dot2.SetSprite("dot1");
                dot3.SetSprite("dot2");

                arrowLeft.gameObject.SetActive(true);
                arrowRight.gameObject.SetActive(true);
            }
            currentPage--;
        }
    }

    /// <summary>
    /// Mirror of prev. It does nothing on page 3 and slides to minus one or two background widths
    /// for pages 2 and 3, hiding the right arrow on the last page.
    /// </summary>
    public void next()
    {
        if (currentPage < 3)
        {
            if (currentPage == 2)
            {
                tutorialContent.transform.DOMoveX(-backgroundTutorial.bounds.size.x * 2, 0.30f, false);
                dot1.SetSprite("dot2");
                dot2.SetSprite("dot2");
                dot3.SetSprite("dot1");

                arrowLeft.gameObject.SetActive(true);
                arrowRight.gameObject.SetActive(false);
            }
            else
            if (currentPage == 1)
            {
                tutorialContent.transform.DOMoveX(-backgroundTutorial.bounds.size.x, 0.30f, false);
                dot1.SetSprite("dot2");
                dot2.SetSprite("dot1");
                dot3.SetSprite("dot2");

                arrowLeft.gameObject.SetActive(true);
                arrowRight.gameObject.SetActive(true);
            }
            currentPage++;
        }
    }

    /// <summary>
    /// No code here calls this directly; it is reached by name when showTutorial sets the finish
    /// button's messageName to it. It turns input off before asking GameManager to load home, then
    /// hides every part of the overlay.
    /// </summary>
    void finishTutorial()
    {
        enable = false;

        GameManager.Instance.loadHome();

        tutorialContent.gameObject.SetActive(false);
        tutorialTitle.gameObject.SetActive(false);
        backgroundTutorial.gameObject.SetActive(false);

        dot1.gameObject.SetActive(false);
        dot2.gameObject.SetActive(false);
        dot3.gameObject.SetActive(false);

        arrowLeft.gameObject.SetActive(false);
        arrowRight.gameObject.SetActive(false);
    }

    /// <summary>
    /// Works like finishTutorial, but hands control to HUD.Instance instead of loading the home
    /// screen.
    /// </summary>
    public void closeTutorial()
    {
		enable = false;

        tutorialContent.gameObject.SetActive(false);
        tutorialTitle.gameObject.SetActive(false);
        backgroundTutorial.gameObject.SetActive(false);

        HUD.Instance.closeTutorial();


        dot1.gameObject.SetActive(false);
        dot2.gameObject.SetActive(false);
        dot3.gameObject.SetActive(false);

        arrowLeft.gameObject.SetActive(false);
        arrowRight.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the overlay and stops input without notifying GameManager or HUD, so the caller
    /// decides what comes next.
    /// </summary>
    public void hideTutorial()
    {
        tutorialContent.gameObject.SetActive(false);
        tutorialTitle.gameObject.SetActive(false);
        backgroundTutorial.gameObject.SetActive(false);

        enable = false;

        dot1.gameObject.SetActive(false);
        dot2.gameObject.SetActive(false);
        dot3.gameObject.SetActive(false);

        arrowLeft.gameObject.SetActive(false);
        arrowRight.gameObject.SetActive(false);
    }


    /// <summary>
    /// True from showTutorial until any of the three hide paths runs.
    /// </summary>
    public bool isEnable()
    {
        return enable;
    }
}

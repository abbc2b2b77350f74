/*
 * Shows the concerts of one city as a horizontal row of discs that the player steps through by
 * swiping. Awake sizes the scroll area and its container from the screen size and parks the panel
 * off-screen to the right. loadConcerts fills the container with one disc per concert plus a
 * trailing disc loaded with no concert, then slides the panel in or places it at once. Update
 * turns each finished touch into a direction and calls prev or next, which share currentDisc and
 * tween the container.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HUDConcert : MonoBehaviour {
    public Camera gameCamera;
    public ScrollRect scrollRect;
    public RectTransform scrollBar,container;
    public DiscConcert discConcert;

    private List<DiscConcert> discs;
    private Vector3 centerScreen;
    /// <summary>
    /// discSize is one disc's width in screen pixels; initialDistance is the left offset of the
    /// first disc and is reset to 0 on every rebuild.
    /// </summary>
    private float initialDistance,discSize;
    float closer = 1000;
    int closerIndex = -1;
    public bool isEnabled = true;
    bool isMoving;

    Vector2 initialPos, finalPos;

    public int currentDisc;
    Vector3 [] defPos = new Vector3[2];
    /// <summary>
    /// Starts at -1 so the first loadConcerts call always builds the discs.
    /// </summary>
    int currentCity_id = -1;

    private void Awake () {
        centerScreen = gameCamera.ScreenToWorldPoint(new Vector3(Screen.width/2f,Screen.height/2f,0));
        scrollRect.enabled = false;
        // For example, a 1080 pixel tall screen gives discs 400 pixels wide.
        discSize = Screen.height / 2.7f;

        scrollBar.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top,Screen.height * 0.3f,Screen.height * 0.65f);
        scrollBar.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left,0,discSize);

        scrollRect.inertia = false;

        container.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top,0,scrollBar.sizeDelta.y);
        container.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left,0,Screen.width * 2);

        // defPos[1] is the shown position at 37% of screen height; defPos[0] lies at 1.4 screen
        // widths, right of the visible area, where the panel waits.
        defPos[1] = gameCamera.ScreenToWorldPoint(new Vector3(Screen.width/2,Screen.height * 0.37f,10));
        defPos[0] = gameCamera.ScreenToWorldPoint(new Vector3(Screen.width * 1.4f,Screen.height/2,0));

        transform.position = defPos[0];
        discs = new List<DiscConcert>();
    }

    bool isTouchPress, isSwiping;

    public void loadConcerts(City newCity,bool show = true, Transform imagePos = null){
        currentDisc = 0;
        // Discs are rebuilt only when the city changes; loading the same city again keeps the
        // existing discs and only resets currentDisc.
        if(currentCity_id != newCity.id) {
        
            if(discs.Count > 0) {
                foreach(DiscConcert disc in discs) {
                    Destroy(disc.gameObject);
                }
            }
            discs.Clear();
            currentCity_id = newCity.id;
            Concert[] concerts = DBFacade.Instance.getConcerts(newCity.id);
            float frustumHeight = gameCamera.orthographicSize * 2.0f;
            // Converts the pixel width into world units: an orthographic size of 5 gives a 10 unit
            // tall view, so on 1080 pixels a 400 pixel disc is about 3.7 units.
            float worldSize = (frustumHeight / Screen.height) * discSize;
            initialDistance = 0;
            int count = 0;
            // The template is activated so its clones start active, then deactivated again after
            // the loop.
            discConcert.gameObject.SetActive(true);
            foreach(Concert concert in concerts) {
                DiscConcert disc = Instantiate(discConcert.gameObject,container).GetComponent<DiscConcert>();
                disc.prepare(new Vector2(discSize,scrollBar.sizeDelta.y) ,worldSize,gameCamera.ScreenToWorldPoint(new Vector3(Screen.width/2,0,0)));
                // Each disc starts 1.12 disc widths after the previous one, so with 400 pixel
                // discs the left insets are 0, 448, 896.
                disc.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left,initialDistance + (discSize * 1.12f) * count,discSize);
                StartCoroutine(disc.loadConcert(concert)); 
                discs.Add(disc);
                count++;
            }

            // The extra disc is loaded with a null concert and is always the last entry in discs.
            DiscConcert soonDisc = Instantiate(discConcert.gameObject,container).GetComponent<DiscConcert>();
            soonDisc.prepare(new Vector2(discSize,scrollBar.sizeDelta.y) ,worldSize,gameCamera.ScreenToWorldPoint(new Vector3(Screen.width/2,0,0)));
            soonDisc.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left,initialDistance + (discSize * 1.12f) * count,discSize);
            StartCoroutine(soonDisc.loadConcert(null)); 
            discs.Add(soonDisc);
            count++;
            // The width ends exactly at the last disc: three 400 pixel discs give 1200 plus two 48
            // pixel gaps, 1296, which equals 896 plus 400.
            container.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left,0,(discSize * count) + (discSize * 0.12f) * (count-1));
        }
        discConcert.gameObject.SetActive(false);
        if(show) {
            scrollRect.enabled = true;
            isEnabled = true;
            transform.DOMove(defPos[1],0.4f).SetDelay(0.3f).SetEase(Ease.OutExpo);
        } else {
            scrollRect.enabled = false;
            isEnabled = false;
            transform.position = defPos[1];          
            int concert_id = GameManager.Instance.getCurrentConcert().id;
            foreach(DiscConcert disc in discs) {
                if(disc.concert.id == concert_id) {
                    disc.showDisc(imagePos);
                }
            }
        }
    }

    public void hide(){
       scrollRect.enabled = false;
       // The row is scrolled back to its start first, and the panel leaves only after that 0.4
       // second delay.
       container.transform.DOLocalMoveX(0,0.2f);
       transform.DOMove(defPos[0],0.4f).SetDelay(0.4f).SetEase(Ease.OutExpo);
       isEnabled = false;
    }

    private void Update() {
        if(!isEnabled)
            return;
        if(Input.multiTouchEnabled) {
            for(int i = 0; i  < Input.touchCount; i++) {
                Touch touch = Input.GetTouch(i);
                Vector3 touchPos = gameCamera.ScreenToWorldPoint(Input.GetTouch(i).position);
                if(touch.phase == TouchPhase.Began) {
                    isSwiping = true;
                    initialPos = new Vector2(touchPos.x, touchPos.y);
                }

                if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
                    finalPos = new Vector2(touchPos.x ,touchPos.y);
                    float dist = Vector3.Distance(initialPos,finalPos);
                    // A touch that did not move, or ended with no recorded start, clears the start
                    // and leaves Update, so later touches in this frame are skipped.
                    if(dist == 0 || initialPos == Vector2.zero) {
                        initialPos = Vector2.zero;
                        isSwiping = false;
                        return;
                    }
 
                    finalPos = new Vector2( touchPos.x, touchPos.y);
                    if(initialPos != Vector2.zero ) {
                        Vector2 deltaPos = (finalPos - initialPos).normalized;
                        float angle = Mathf.Atan2(deltaPos.y, deltaPos.x) * Mathf.Rad2Deg;
						// The angle is mapped to 0 to 360 and mirrored: a swipe to the right gives
						// 360 and calls prev, one to the left gives 180 and calls next, and
						// near-vertical swipes between 80 and 100 or 260 and 280 degrees do
						// nothing.
						if(angle < 0.0f)
							angle = 360.0f + angle;
						angle = 360.0f - angle;
                        if(angle < 80 || angle > 280)
							prev();
						if(angle < 260 && angle > 100)
							next();
                        initialPos = Vector2.zero;
                    }
                }
            }
        }
    }

    private void prev(){
        if(currentDisc > 0) {
            currentDisc--;
            // The step is 1.12 disc widths, the layout spacing, so the current disc is centred.
            container.transform.DOLocalMove(new Vector3(-currentDisc * discSize * 1.12f, container.transform.localPosition.y, container.transform.localPosition.z), 0.3f).SetEase(Ease.OutExpo);
        }
    }

    private void next(){
        // The bound counts the trailing concert-less disc, so the swipes can reach it.
        if(currentDisc < discs.Count - 1) {
            currentDisc++;
            container.transform.DOLocalMove(new Vector3(-currentDisc * discSize * 1.12f, container.transform.localPosition.y,container.transform.localPosition.z), 0.3f).SetEase(Ease.OutExpo);
        }
    }

    /// <summary>
    /// Stops any running container tween so the ScrollRect can drag freely, and clears leftover
    /// velocity.
    /// </summary>
    private void releaseContainer(){
        container.transform.DOKill();
        scrollRect.enabled = true;
        scrollRect.inertia = false;
        isEnabled = true;
        scrollRect.velocity = Vector2.zero;
    }

    /// <summary>
    /// Turns scrolling and swipe handling on or off together and passes the same state to every
    /// disc.
    /// </summary>
    public void enableDiscs(bool state) {
        scrollRect.enabled = state;
        isEnabled = state;
        foreach(DiscConcert disc in discs) {
            disc.hideConcertDisc(state);
        }
    }
}

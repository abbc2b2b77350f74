/*
 * Shows cities as a horizontal row of discs that the player flips through by swiping. Awake sizes
 * the scroll area from screen fractions and parks the panel off screen to the right. loadCities
 * clones a template disc for each city into the container, spaces them 1.12 disc widths apart and
 * slides the panel in. While isEnabled is set, Update turns each finished touch into a left or
 * right swipe, and prev/next tween the container by one disc step. showConcerts, back and hide
 * move the panel and switch input on or off.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HUDCity : MonoBehaviour
{
    public Camera gameCamera;
    public ScrollRect scrollRect;
    public RectTransform scrollBar;
    public RectTransform container;
    public DiscCity discCity;
    
    /// <summary>
    /// Holds the clones in city order, so an index here matches currentDisc.
    /// </summary>
    private List<DiscCity> discs;
    private Vector3 centerScreen;
    private float initialDistance;
    /// <summary>
    /// Measured in screen pixels as Screen.height / 2.7; a 1920-tall screen gives 711.1.
    /// </summary>
    private float discSize;
    private bool isMoving;
    
    private bool isTouchPress;
    
    private Vector2 initialPos;
    private Vector2 finalPos;
    
    /// <summary>
    /// Index of the disc the container was last moved to. loadCities resets it to 0.
    /// </summary>
    public int currentDisc;
    
    private bool isSwiping = false;
    /// <summary>
    /// Index 0 lies off screen to the right, at 1.4 times the width. Index 1 is the shown position,
    /// at 37% of the height.
    /// </summary>
    private Vector3[] defPos = new Vector3[2];
    private float closer = 1000;
    private int closerIndex = -1;
    
    /// <summary>
    /// While false, Update ignores all touches.
    /// </summary>
    private bool isEnabled = true;

    void Awake()
    {
        centerScreen = gameCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2f, Screen.height / 2f, 0));

        scrollRect.enabled = false;

        discSize = Screen.height / 2.7f;

        // The scroll area starts 30% down from the top, is 65% of the screen height tall and is
        // one disc wide.
        scrollBar.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, Screen.height * 0.3f, Screen.height * 0.65f);
        scrollBar.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, discSize);

        scrollRect.inertia = false;

        container.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, scrollBar.sizeDelta.y);
        container.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, Screen.width);

        defPos[1] = gameCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2,  Screen.height * 0.37f, 10));
        defPos[0] = gameCamera.ScreenToWorldPoint(new Vector3(Screen.width * 1.4f, Screen.height / 2, 0));

        transform.position = defPos[0];
    }

    /// <summary>
    /// Builds a fresh disc list from the database's cities. The template is prepared before
    /// cloning, so each clone starts from it.
    /// </summary>
    public void loadCities(bool show = true)
    {
        discs = new List<DiscCity>();

        City[] cities = DBFacade.Instance.getCities();

        scrollRect.enabled = false;

        float frustumHeight = gameCamera.orthographicSize * 2;
        // Converts the disc's pixel size to world units. An orthographic size of 5 on a 1920-tall
        // screen with a 711.1 px disc gives 10 / 1920 × 711.1 ≈ 3.70.
        float worldSize = (frustumHeight / Screen.height) * discSize;

        initialDistance = 0;


        discCity.prepare(new Vector2(discSize, scrollBar.sizeDelta.y), worldSize, gameCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2, 0, 0)));

        int count = 0;
        
        foreach (City city in cities)
        {
            DiscCity newCity = Instantiate(discCity.gameObject, container).GetComponent<DiscCity>();

            // Disc n sits at n × 1.12 × discSize, which leaves a gap of 0.12 disc between
            // neighbours. With 711.1, the first three start at 0, 796.4 and 1592.9.
            newCity.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, initialDistance + (discSize * 1.12f) * count, discSize);

            count++;

            StartCoroutine(newCity.loadCity(city));

            discs.Add(newCity);
        }

        // The width covers count discs plus count − 1 gaps. Three cities give 3 × 711.1 + 2 × 85.3
        // ≈ 2304.
        container.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, discSize * count + (discSize * 0.12f) * (count - 1));

        discCity.gameObject.SetActive(false);

        scrollRect.enabled = true;

        // With no cities, discs is empty and this index throws.
        initialDistance = discs[0].transform.localPosition.x;

        // When shown, the panel slides in after 1 s. Otherwise it keeps its x, moves above the
        // screen to 1.3 times the height, and input is switched off.
        if (show)
        {
            transform.DOMove(defPos[1], 0.8f).SetEase(Ease.OutExpo).SetDelay(1);
        }
        else
        {
            Vector3 newDefPos = gameCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height * 1.3f, 1));
            transform.position = new Vector3(transform.position.x, newDefPos.y, transform.position.z);

            isEnabled = false;
        }

        currentDisc = 0;
    }

    /// <summary>
    /// Slides up off screen, keeping x, and stops reacting to swipes.
    /// </summary>
    public void showConcerts()
    {
        Vector3 defPos = gameCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height * 1.3f, 1));
        transform.DOMove(new Vector3(transform.position.x, defPos.y, transform.position.z), 1.2f).SetEase(Ease.OutExpo);

        isEnabled = false;
    }

    /// <summary>
    /// Returns to the shown position after 0.5 s and takes swipes again.
    /// </summary>
    public void back()
    {
        transform.DOMove(defPos[1], 1.2f).SetEase(Ease.OutExpo).SetDelay(0.5f);
        isEnabled = true;
    }

    public void hide()
    {
        transform.DOMove(defPos[0], 1.2f).SetEase(Ease.OutExpo).SetDelay(0.5f);

        isEnabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(isEnabled == false)
        {
            return;
        }

        if (Input.multiTouchEnabled)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);

                Vector3 touchPos = gameCamera.ScreenToWorldPoint(Input.GetTouch(i).position);

                // The start is stored in world coordinates. Vector2.zero serves as the marker for
                // no recorded start.
                if (touch.phase == TouchPhase.Began)
                {
                    isSwiping = true;
                    initialPos = new Vector2(touchPos.x, touchPos.y);
                }

                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    finalPos = new Vector2(touchPos.x, touchPos.y);

                    float distance = Vector3.Distance(initialPos, finalPos);

                    Debug.Log(distance);

                    // A touch that did not move, or an end with no recorded start, clears the
                    // state and returns. Any remaining touches are skipped for this frame.
                    if (distance == 0 || initialPos == Vector2.zero)
                    {
                        initialPos = Vector2.zero;
                        isSwiping = false;
                        return;
                    }

                    finalPos = new Vector2(touchPos.x, touchPos.y);

                    if (initialPos != Vector2.zero)
                    {
                        Vector2 dif = (finalPos - initialPos).normalized;

                        // Calculamos el ángulo
                        float ang = Mathf.Atan2(dif.y, dif.x) * Mathf.Rad2Deg;

                        // Pasamos el ángulo a rango [0, 360º]
                        if (ang < 0)
                            ang = 360 + ang;

                        // Flipping the angle turns a right swipe into 360, a left swipe into 180,
                        // up into 270 and down into 90. A swipe 45° up and to the right becomes
                        // 315.
                        ang = 360 - ang;

                        // Above 280 or below 80 means the finger moved mostly rightwards, so the
                        // previous disc is shown. Between 100 and 260 means leftwards, so the next
                        // one is shown. Swipes within 10° of vertical do neither.
                        if (ang < 80 || ang > 280)
                        {
                            prev();
                        }

                        if (ang < 260 && ang > 100)
                        {
                            next();
                        }

                        initialPos = Vector2.zero;
                    }
                }
            }
        }
    }


    /// <summary>
    /// The container's x becomes −currentDisc × discSize × 1.12, so disc 2 sits at −1592.9 for a
    /// 711.1 disc. prev stops at index 0 and next stops at discs.Count − 1.
    /// </summary>
    private void prev()
    {
        if (currentDisc > 0)
        {
            currentDisc--;
            container.transform.DOLocalMove(new Vector3(-currentDisc * discSize * 1.12f, container.transform.localPosition.y, container.transform.localPosition.z), 0.3f).SetEase(Ease.OutExpo);
        }
    }

    private void next()
    {
        if (currentDisc < discs.Count - 1)
        {
            currentDisc++;
            container.transform.DOLocalMove(new Vector3(-currentDisc * discSize * 1.12f, container.transform.localPosition.y, container.transform.localPosition.z), 0.3f).SetEase(Ease.OutExpo);
        }
    }

    /// <summary>
    /// Stops the container's tweens and hands control back to the scroll rect, with zero velocity
    /// and no inertia.
    /// </summary>
    private void releaseContainer()
    {
        container.transform.DOKill();
        scrollRect.enabled = true;
        scrollRect.inertia = false;
        scrollRect.velocity = Vector2.zero;
    }
}

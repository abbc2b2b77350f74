using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// The HUD's in-game panel: the points and the combo of the song being played. GameManager shows
/// it when a song starts and HUD.release hides it when the game is left.
/// </summary>
public class HUDGame : MonoBehaviour
{
    public Text points;
    public Text combo;

    private bool playing;

    private static HUDGame _instance;

    public static HUDGame Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;

        // Points across the top centre, the combo under them; 1080 px wide gives sizes 77 and 49.
        points.fontSize = (int)(Screen.width / 14f);
        points.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, Screen.width * 0.3f, Screen.width * 0.4f);
        points.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, Screen.height * 0.03f, Screen.height * 0.05f);
        combo.fontSize = (int)(Screen.width / 22f);
        combo.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, Screen.width * 0.3f, Screen.width * 0.4f);
        combo.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, Screen.height * 0.085f, Screen.height * 0.035f);

        // Hidden until a song starts; show() may be what activates it the first time.
        if (!playing)
        {
            gameObject.SetActive(false);
        }
    }

    public void show()
    {
        playing = true;
        gameObject.SetActive(true);
        setPoints(0, 0);
    }

    public void setPoints(int score, int currentCombo)
    {
        points.text = score + string.Empty;
        // The combo shows from the second note in a row.
        combo.text = currentCombo > 1 ? "x" + currentCombo : string.Empty;
    }

    /// <summary>
    /// A note of the lane (channel) was pressed: the points pulse once.
    /// </summary>
    public void notePressed(string channel)
    {
        points.transform.DOKill();
        points.transform.localScale = Vector3.one;
        points.transform.DOScale(Vector3.one * 1.2f, 0.1f).SetLoops(2, LoopType.Yoyo);
    }

    public void release()
    {
        playing = false;
        points.transform.DOKill();
        points.transform.localScale = Vector3.one;
        gameObject.SetActive(false);
    }
}

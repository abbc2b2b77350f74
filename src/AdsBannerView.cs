using System.Collections;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// The house-ad banner of the HUD. HUD places it below the screen and passes its on-screen
/// position to prepare; showAds and hideAds slide it between the two, load fetches the ad from
/// the game server, and a tap (open) opens the ad's page.
/// </summary>
public class AdsBannerView : MonoBehaviour
{
    public tk2dTextMesh title;
    public tk2dTextMesh subtitle;
    public SpriteRenderer photo;

    private Vector3 showPosition;
    private Vector3 hidePosition;
    private JAds currentAds;


    /// <summary>
    /// Keeps the on-screen position; the current position, below the screen, is the hidden one.
    /// Lays the texts out at the right of the photo, in the banner's local units.
    /// </summary>
    public void prepare(Vector3 position)
    {
        showPosition = position;
        hidePosition = transform.position;

        Vector3 size = GetComponent<SpriteRenderer>().sprite.bounds.size;
        photo.transform.localPosition = new Vector3(-size.x * 0.32f, 0, -1);
        title.transform.localPosition = new Vector3(-size.x * 0.1f, size.y * 0.15f, -1);
        subtitle.transform.localPosition = new Vector3(-size.x * 0.1f, -size.y * 0.15f, -1);
        title.text = string.Empty;
        subtitle.text = string.Empty;
    }

    public void showAds()
    {
        transform.DOKill();
        transform.DOMove(showPosition, 0.8f).SetEase(Ease.OutExpo).SetDelay(0.5f);
    }

    public void hideAds()
    {
        transform.DOKill();
        transform.DOMove(hidePosition, 0.4f).SetEase(Ease.OutExpo);
    }

    /// <summary>
    /// Fetches the house ad (name, subtitle, photo file, url) and then its photo. Runs as a
    /// coroutine of the HUD; a failed request leaves the last ad shown.
    /// </summary>
    public IEnumerator load()
    {
        WWW request = new WWW(DBFacade.Instance.serverURL + "ads");
        yield return request;
        if (!string.IsNullOrEmpty(request.error))
        {
            Debug.Log("Ads: house ad not loaded: " + request.error);
            yield break;
        }
        JAds ads = JsonUtility.FromJson<JAds>(request.text);
        if (ads == null)
        {
            yield break;
        }
        currentAds = ads;
        title.text = ads.name;
        title.Commit();
        subtitle.text = ads.subtitle;
        subtitle.Commit();

        if (!string.IsNullOrEmpty(ads.photo))
        {
            WWW photoFile = new WWW(DBFacade.Instance.serverURL + "app/public/" + ads.photo);
            yield return photoFile;
            if (string.IsNullOrEmpty(photoFile.error))
            {
                Texture2D texture = photoFile.texture;
                photo.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                // The photo takes 80% of the banner's height, whatever its pixel size.
                float bannerHeight = GetComponent<SpriteRenderer>().sprite.bounds.size.y;
                float scale = bannerHeight * 0.8f / photo.sprite.bounds.size.y;
                photo.transform.localScale = new Vector3(scale, scale, 1);
            }
        }
    }

    /// <summary>
    /// The banner's tap: its tk2dButton sends "open" here.
    /// </summary>
    public void open()
    {
        if (currentAds != null && !string.IsNullOrEmpty(currentAds.url))
        {
            HUD.Instance.openAds(currentAds.url);
        }
    }
}

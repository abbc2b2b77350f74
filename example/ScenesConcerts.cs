// The start's scenes (not game code): "Concerts", the gallery of city discs, a city's concert discs and a
// concert's five songs.
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static partial class Scenes
{
    static void BuildConcerts()
    {
        GameObject root = Root("Gallery");
        Gallery g = root.AddComponent<Gallery>();
        // DiscConcert sizes its disc by Camera.main.
        g.gameCamera.tag = "MainCamera";
        Nest(g.discObject, g.disc, g.discImage, g.discTitle);
        Nest(g.waves, g.backgroundWaves);

        g.hudCity = BuildCities(g);
        g.hudConcert = BuildConcertDiscs(g);
        g.hudConcertContent = BuildConcertContent(g);

        root.SetActive(true);
    }

    static HUDCity BuildCities(Gallery g)
    {
        HUDCity c = Add<HUDCity>(g, "hudCity");
        Share(ref c.gameCamera, g.gameCamera);
        DiscCanvas(c, c.scrollRect, c.scrollBar, c.container, g.gameCamera);

        // The city disc template, copied into the container; a tap opens the city's concerts.
        DiscCity d = Add<DiscCity>(c.container, "discCity");
        d.gallery = g;
        Nest(d.discImage, d.cityImage, d.lockIcon);
        Nest(d.completeText, d.completeInformation);
        Click(d, d, "showDisc");
        c.discCity = d;
        return c;
    }

    static HUDConcert BuildConcertDiscs(Gallery g)
    {
        HUDConcert c = Add<HUDConcert>(g, "hudConcert");
        Share(ref c.gameCamera, g.gameCamera);
        DiscCanvas(c, c.scrollRect, c.scrollBar, c.container, g.gameCamera);

        // The concert disc template; a tap opens the concert's songs (locked discs disable their button).
        DiscConcert d = Add<DiscConcert>(c.container, "discConcert");
        d.gallery = g;
        Nest(d.discImage, d.concertImage, d.centerImage);
        Nest(d.concertData, d.backgroundConcertTitle, d.backgroundArtistsTitle);
        Nest(d.backgroundConcertTitle, d.concertTitle);
        Nest(d.backgroundArtistsTitle, d.artistsTitle);
        Nest(d.lockIcon, d.lockMessage);
        Click(d, d, "showDisc");
        c.discConcert = d;
        return c;
    }

    static HUDConcertContent BuildConcertContent(Gallery g)
    {
        HUDConcertContent c = Add<HUDConcertContent>(g, "hudConcertContent");
        Share(ref c.gameCamera, g.gameCamera);
        WorldCanvas(c, new Vector2(Screen.width, Screen.height), g.gameCamera);
        Nest(c.scrollRectSongs, c.scrollBarSongs);
        Nest(c.scrollBarSongs, c.containerSong);
        // The song row template; Awake copies it five times into containerSong.
        c.songCell = Add<SongCell>(c.containerSong, "songCell");
        return c;
    }

    /// <summary>A disc carousel is a world-space canvas one disc wide (a disc is Screen.height / 2.7 px, as
    /// the views size it) and a screen high, so the disc in view is centred; its list scrolls from the left
    /// edge of the view (pivots at the top left).</summary>
    static void DiscCanvas(Component panel, ScrollRect scrollRect, RectTransform scrollBar, RectTransform container, Camera camera)
    {
        WorldCanvas(panel, new Vector2(Screen.height / 2.7f, Screen.height), camera);
        Stretch(scrollRect.GetComponent<RectTransform>());
        Nest(scrollRect, scrollBar);
        Nest(scrollBar, container);
        scrollBar.pivot = new Vector2(0, 1);
        container.pivot = new Vector2(0, 1);
    }

    /// <summary>A world-space canvas of that size in pixels, scaled so a pixel is a screen pixel in the
    /// camera's view.</summary>
    static void WorldCanvas(Component panel, Vector2 size, Camera camera)
    {
        RectTransform rect = panel.GetComponent<RectTransform>();
        rect.sizeDelta = size;
        float scale = camera.orthographicSize * 2f / Screen.height;
        rect.localScale = new Vector3(scale, scale, 1);
    }
}

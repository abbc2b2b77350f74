// The start's scenes (not game code): "Concerts", the gallery of city discs, a city's concert discs and a
// concert's five songs.
using UnityEngine;
using static Build;

public static partial class Scenes
{
    static void BuildConcerts()
    {
        GameObject root = Root("Gallery");
        Gallery g = root.AddComponent<Gallery>();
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
        Nest(c.scrollRect, c.scrollBar);
        Nest(c.scrollBar, c.container);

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
        Nest(c.scrollRect, c.scrollBar);
        Nest(c.scrollBar, c.container);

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
        Nest(c.scrollRectSongs, c.scrollBarSongs);
        Nest(c.scrollBarSongs, c.containerSong);
        // The song row template; Awake copies it five times into containerSong.
        c.songCell = Add<SongCell>(c.containerSong, "songCell");
        return c;
    }
}

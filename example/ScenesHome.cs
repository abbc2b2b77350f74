// The start's scenes (not game code): "Home" (splash, launch screen and the two big buttons) and
// "QuickMatch" (the song list).
using UnityEngine;
using static Build;

public static partial class Scenes
{
    static void BuildHome()
    {
        GameObject root = Root("Home");
        Home h = root.AddComponent<Home>();

        // The splash: first the logos, then the launch info page.
        Nest(h.loadingCanvas, h.loadingLogo, h.loadingInfo);
        Nest(h.loadingLogo, h.logoPulso, h.logoPeltano);
        Nest(h.loadingInfo, h.textIntro1, h.logoInfo, h.textIntro2, h.logoHeadphones, h.textIntro3);

        // Each big button has a title, its shadow and a subtitle.
        h.buttonTitleConciert = Many<tk2dTextMesh>(h.buttonConciert, "buttonTitleConciert", 3);
        h.buttonTitlePlay = Many<tk2dTextMesh>(h.buttonPlay, "buttonTitlePlay", 3);
        Tk(h.buttonConciert, root, "concert");
        Tk(h.buttonPlay, root, "play");
        // The quick-match button starts edge-on, as Home.Start turns the concert one, and flips in.
        h.buttonPlay.transform.eulerAngles = new Vector3(90, 0, 0);

        root.SetActive(true);
    }

    static void BuildQuickMatch()
    {
        GameObject root = Root("QuickMatch");
        root.AddComponent<AudioSource>();
        QuickMatch q = root.AddComponent<QuickMatch>();
        // Labels the scene holds (no code sets them).
        q.title.text = "Quick match";
        q.ELicon1.text = "\uF08A";
        q.ELicon2.text = "\uF067";
        q.ELicon3.text = "\uF004";

        // Tabs: all, favorites, exclusives.
        Nest(q.menuPanel, q.button1, q.button2, q.button3);
        Nest(q.button1, q.buttonText1);
        Nest(q.button2, q.buttonText2);
        Nest(q.button3, q.buttonText3);
        Click(q.button1, q, "showSongs");
        Click(q.button2, q, "showFavorites");
        Click(q.button3, q, "showExclusives");

        // The list with its row templates and the two empty-list notices.
        Nest(q.scrollRectSongs, q.scrollBarSongs);
        Nest(q.scrollBarSongs, q.containerSong, q.emptyLikes, q.emptyExclusives);
        Nest(q.emptyLikes, q.ELicon1, q.ELicon2, q.ELicon3, q.ELmessage);
        Nest(q.emptyExclusives, q.EEicon, q.EEmessage1, q.EEmessage2);
        q.separatorCell = Add<SeparatorCell>(q.containerSong, "separatorCell");
        q.artistCell = Add<ArtistCell>(q.containerSong, "artistCell");
        q.songCell = Add<SongCellQ>(q.containerSong, "songCell");

        // The first-time hint and its "got it".
        Nest(q.beginMessage, q.beginTextMessage, q.buttonBeginShadowMessage, q.buttonBeginMessage);
        Nest(q.buttonBeginMessage, q.beginTextButton);
        Click(q.buttonBeginMessage, q, "hideMessage");

        root.SetActive(true);
    }
}

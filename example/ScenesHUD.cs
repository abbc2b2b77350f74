// The start's scenes (not game code): the HUD, kept across scene loads, with every panel it references.
using UnityEngine;
using static Build;

public static partial class Scenes
{
    /// <summary>
    /// The root comes from Root and is inactive, so adding HUD and its panels runs no Awake here.
    /// BuildPersistent activates the root only after the database object.
    /// </summary>
    static GameObject BuildHUD()
    {
        GameObject root = Root("HUD");
        // AddComponent gives HUD's engine-typed fields children named after the fields; the lines
        // below only nest and wire those children.
        HUD hud = root.AddComponent<HUD>();
        // This one camera is handed to every panel builder. Each builder's Share replaces the
        // panel's own camera child with it, so all panels use the HUD camera.
        Camera camera = hud.HUDCamera;

        // Header: the menu button with its icon, the profile button with the user's photo, the pause button.
        Nest(hud.menuButton, hud.menuIcon, hud.menuIconShadow);
        Nest(hud.profileButton, hud.userImage);
        // The header buttons are tk2dButtons whose target is the root object itself, with the
        // message names menu, showProfile and pause.
        Tk(hud.menuButton, root, "menu");
        Tk(hud.profileButton, root, "showProfile");
        Tk(hud.pauseButton, root, "pause");
        // The loading text sits inside the panel, which sits inside the loading screen, so hiding
        // the screen hides both.
        Nest(hud.loadingScreen, hud.loadingPanel);
        Nest(hud.loadingPanel, hud.loadingText);

        // Every panel is parented under root, so it is kept across scene loads with the HUD that
        // BuildPersistent marks DontDestroyOnLoad.
        hud.hudProfile = BuildProfile(root, camera);
        hud.hudPlay = BuildPlay(root, camera);
        hud.hudPause = BuildPause(root, camera);
        hud.hudMenu = BuildMenu(root, camera);
        hud.hudWin = BuildWin(root, camera);
        // hudUpdate gets no nesting or wiring here, only its own engine-filled children.
        hud.hudUpdate = Add<HUDUpdate>(root, "hudUpdate");
        // Left active: its Awake hides it until a song starts.
        hud.hudGame = Add<HUDGame>(root, "hudGame");
        hud.tutorial = BuildTutorial(root, camera);

        // The house-ad banner: a sprite whose tap opens the ad.
        GameObject banner = Child(root, "buttonAds");
        // The SpriteRenderer goes on the same object as AdsBannerView.
        banner.AddComponent<SpriteRenderer>();
        hud.buttonAds = banner.AddComponent<AdsBannerView>();
        // The banner's tk2dButton targets its own object, so the "open" message goes to the
        // AdsBannerView beside it.
        Tk(banner, banner, "open");

        // Home and Gallery belong to their scenes; HUD looks them up by name.
        return root;
    }

    static HUDProfile BuildProfile(GameObject hud, Camera camera)
    {
        HUDProfile p = Add<HUDProfile>(hud, "hudProfile");
        // Share destroys the camera child that Add created for HUDCamera and points the field at
        // the HUD camera.
        Share(ref p.HUDCamera, camera);

        // Login view (no user yet).
        Nest(p.screenRect, p.loginview, p.profileView, p.closeButton);
        // The login view holds the titles, icons, messages and the two login buttons, each button
        // holding its own icon and label.
        Nest(p.loginview, p.mainTitle, p.iconProfile, p.iconProfile2, p.messageLogin, p.messageLogin2, p.fbButton, p.googleButton);
        Nest(p.fbButton, p.iconFacebook, p.textButtonFacebook);
        Nest(p.googleButton, p.iconGoogle, p.textButtoGoogle);
        Nest(p.closeButton, p.closeTextButton);
        // Each Click adds a UI Button and a ClickCall, and the ClickCall binds the panel's
        // zero-argument loginFB, loginGoogle or closeProfile.
        Click(p.fbButton, p, "loginFB");
        Click(p.googleButton, p, "loginGoogle");
        Click(p.closeButton, p, "closeProfile");
        // The close label is the literal "X".
        p.closeTextButton.text = "X";

        // Profile view: tabs (detail, friends, invite), the detail view and the friends list.
        Nest(p.profileView, p.profileTitle, p.tabBar, p.detailView, p.scrollRectFriends);
        Nest(p.tabBar, p.button1, p.button2, p.button3);
        Nest(p.button1, p.buttonText1);
        Nest(p.button2, p.buttonText2);
        Nest(p.button3, p.buttonText3);
        // showView receives "1", "2" or "3". Bind passes an int if showView takes one, otherwise
        // the string.
        Click(p.button1, p, "showView", "1");
        Click(p.button2, p, "showView", "2");
        Click(p.button3, p, "showView", "3");
        Nest(p.detailView, p.imageProfile, p.userName, p.points, p.levelBar, p.levelText, p.line, p.stadisticTitle,
            p.rankTitle, p.rank, p.rankLoading, p.unlockedSongsTitle, p.totalUnlokedSongs, p.songsPlayedTitle,
            p.totalPlayedSongs, p.friendsTitle, p.totalFriends, p.logoutButton);
        Nest(p.imageProfile, p.userPhoto);
        Nest(p.levelBar, p.progressLevelBar);
        Nest(p.logoutButton, p.logoutText);
        Click(p.logoutButton, p, "logout");
        Nest(p.scrollRectFriends, p.scrollBarFriends, p.friendsLoading);
        Nest(p.scrollBarFriends, p.containerFriends);

        // The friend row template, copied into containerFriends.
        p.friendCell = Add<FriendCell>(p.scrollRectFriends, "friendCell");
        // The FriendCell template sits under scrollRectFriends rather than containerFriends and is
        // deactivated, so the template itself never shows in the list.
        p.friendCell.gameObject.SetActive(false);
        return p;
    }

    static HUDPlay BuildPlay(GameObject hud, Camera camera)
    {
        HUDPlay p = Add<HUDPlay>(hud, "hudPlay");
        // The panel's own object also carries an AudioSource.
        p.gameObject.AddComponent<AudioSource>();
        // The play panel shares the HUD camera, as every panel does.
        Share(ref p.HUDCamera, camera);

        // The card slides as one screen: difficulty tabs, song card, play button, links, leaderboard.
        Nest(p.screenRect, p.tabBar, p.title, p.subTitle, p.loadingTitle, p.loadingAnimation, p.loadingImage,
            p.spotify, p.youtube, p.buttonShadowPlay, p.buttonPlay, p.songCell, p.leaderboardButton, p.rankingTitle,
            p.rankingTitle2);
        // The difficulty tabs sit in the tab bar, each holding its label.
        Nest(p.tabBar, p.button1, p.button2, p.button3);
        Nest(p.button1, p.buttonText1);
        Nest(p.button2, p.buttonText2);
        Nest(p.button3, p.buttonText3);
        Nest(p.buttonPlay, p.buttonPlayText);
        // The song card holds the masked artist image, the texts, the stars and the like button.
        Nest(p.songCell, p.maskImageUI, p.songTitle, p.artistName, p.duration, p.points, p.stars, p.buttonLike);
        Nest(p.maskImageUI, p.artistImage);
        Nest(p.buttonLike, p.like);
        Nest(p.leaderboardButton, p.leaderboardTitle);

        // setDificulty is called with "1" to "3", converted by Bind like showView's argument.
        Click(p.button1, p, "setDificulty", "1");
        Click(p.button2, p, "setDificulty", "2");
        Click(p.button3, p, "setDificulty", "3");
        // These buttons bind zero-argument methods, because Click passes no arg.
        Click(p.buttonPlay, p, "play");
        Click(p.spotify, p, "showSpotify");
        Click(p.youtube, p, "showYoutube");
        Click(p.leaderboardButton, p, "showLeaderboard");
        Click(p.buttonLike, p, "addLike");
        // Labels the scene holds (no code sets them).
        p.rankingTitle.text = "Ranking";
        p.rankingTitle2.text = "Ranking";
        p.leaderboardTitle.text = "\uF091";

        // The leaderboard is nested under the play panel, so deactivating hudPlay also hides it.
        p.hudLeaderboard = BuildLeaderboard(p);
        return p;
    }

    static HUDLeaderboard BuildLeaderboard(HUDPlay play)
    {
        HUDLeaderboard l = Add<HUDLeaderboard>(play, "hudLeaderboard");
        // The rank list nests as scroll rect, then scroll bar, then containerRanks, the same shape
        // as the other lists.
        Nest(l.screenRect, l.menuPanel, l.titlePanel, l.scrollRectRanks, l.rankLoading);
        Nest(l.menuPanel, l.button1, l.button2, l.button3);
        Nest(l.button1, l.buttonText1);
        Nest(l.button2, l.buttonText2);
        Nest(l.button3, l.buttonText3);
        Nest(l.titlePanel, l.rankTitle, l.playerTitle, l.scoreTitle);
        Nest(l.scrollRectRanks, l.scrollBarRanks);
        Nest(l.scrollBarRanks, l.containerRanks);
        // Three tabs call showGlobal, showFriends and showTop with no argument.
        Click(l.button1, l, "showGlobal");
        Click(l.button2, l, "showFriends");
        Click(l.button3, l, "showTop");

        // The rank row template, copied into containerRanks.
        l.rankCell = Add<RankCell>(l.screenRect, "rankCell");
        // The rank row template sits under screenRect rather than containerRanks and starts
        // inactive, so the template itself never shows.
        l.rankCell.gameObject.SetActive(false);
        return l;
    }

    static HUDPause BuildPause(GameObject hud, Camera camera)
    {
        HUDPause p = Add<HUDPause>(hud, "hudPause");
        // The pause panel shares the HUD camera.
        Share(ref p.HUDCamera, camera);

        // Main panel: continue, restart, difficulty, exit.
        Nest(p.main, p.mainTitle, p.continueButton, p.restartButton, p.difficultButton, p.exitButton);
        Nest(p.continueButton, p.continueTitle);
        Nest(p.restartButton, p.restartTitle);
        Nest(p.difficultButton, p.difficultTitle);
        Nest(p.exitButton, p.exitTitle);
        // The continue button calls back, the same zero-argument form as the other main buttons.
        Click(p.continueButton, p, "back");
        Click(p.restartButton, p, "restart");
        // setDifficulty is wired both without an argument here and with "1" to "3" below. Each
        // click binds only an overload of matching arity, so a missing form throws from
        // Commands.Call when that button is clicked.
        Click(p.difficultButton, p, "setDifficulty");
        Click(p.exitButton, p, "exit");

        // Difficulty panel and its confirmation.
        Nest(p.difficulty, p.difficultyTitle, p.easyButton, p.normalButton, p.hardButton);
        Nest(p.easyButton, p.easyTitle);
        Nest(p.normalButton, p.normalTitle);
        Nest(p.hardButton, p.hardTitle);
        Click(p.easyButton, p, "setDifficulty", "1");
        Click(p.normalButton, p, "setDifficulty", "2");
        Click(p.hardButton, p, "setDifficulty", "3");
        // difficultyc is the confirmation panel, answered by difficultOK or difficultCancel.
        Nest(p.difficultyc, p.difficultycTitle, p.difficultycDesc, p.okDifficultyCButton, p.cancelDifficultyCButton);
        Nest(p.okDifficultyCButton, p.okDifficultyCTitle);
        Nest(p.cancelDifficultyCButton, p.cancelDifficultyCTitle);
        Click(p.okDifficultyCButton, p, "difficultOK");
        Click(p.cancelDifficultyCButton, p, "difficultCancel");

        // Exit confirmation, and restart confirmation.
        Nest(p.exitv, p.exitvTitle, p.exitvDesc, p.okExitButton, p.cancelExitButton);
        Nest(p.okExitButton, p.okExitTitle);
        Nest(p.cancelExitButton, p.cancelExitTitle);
        Click(p.okExitButton, p, "exitOK");
        Click(p.cancelExitButton, p, "exitCancel");
        // The exitc panel is wired to restartOK and restartCancel, making it the restart
        // confirmation.
        Nest(p.exitc, p.exitcTitle, p.exitcDesc, p.okExitCButton, p.cancelExitCButton);
        Nest(p.okExitCButton, p.okExitCTitle);
        Nest(p.cancelExitCButton, p.cancelExitCTitle);
        Click(p.okExitCButton, p, "restartOK");
        Click(p.cancelExitCButton, p, "restartCancel");

        // The 3, 2, 1 countdown after continue.
        GameObject counter = Child(p, "counter");
        // Index 0 is count3, 1 is count2 and 2 is count1, so stepping through the array in order
        // goes 3, 2, 1.
        p.counter = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // For example, i = 0 gives "count3" and i = 2 gives "count1", all under one "counter"
            // object.
            p.counter[i] = Child(counter, "count" + (3 - i));
        }
        return p;
    }

    static HUDMenu BuildMenu(GameObject hud, Camera camera)
    {
        HUDMenu m = Add<HUDMenu>(hud, "hudMenu");
        // The menu panel shares the HUD camera.
        Share(ref m.HUDCamera, camera);

        // Main list: language, difficulty, tutorial, share, contact, policies, conditions.
        Nest(m.main, m.languageButton, m.difficultyButton, m.tutorialButton, m.shareButton, m.contactButton,
            m.policiesButton, m.conditionsButton);
        // Each setting row holds its title, a shadow button and the selected-value button with its
        // label.
        Nest(m.languageButton, m.languageTitle, m.languageSelectedShadowButton, m.languageSelectedButton);
        Nest(m.languageSelectedButton, m.languageSelectedTitle);
        Nest(m.difficultyButton, m.difficultyTitle, m.difficultySelectedShadowButton, m.difficultySelectedButton);
        Nest(m.difficultySelectedButton, m.difficultySelectedTitle);
        // Scene texts of a fresh install, before a language or difficulty is stored.
        m.languageSelectedTitle.text = "English";
        // "Easy" is shown until a difficulty is stored.
        m.difficultySelectedTitle.text = "Easy";
        Nest(m.tutorialButton, m.tutorialTitle);
        Nest(m.shareButton, m.shareTitle);
        Nest(m.contactButton, m.contactTitle);
        Nest(m.policiesButton, m.policiesTitle);
        Nest(m.conditionsButton, m.conditionsTitle);
        Click(m.languageButton, m, "showLanguages");
        Click(m.difficultyButton, m, "showDifficults");
        Click(m.tutorialButton, m, "showTutorial");
        Click(m.shareButton, m, "share");
        Click(m.contactButton, m, "contact");
        // policities is used as the method name, exactly as written.
        Click(m.policiesButton, m, "policities");
        Click(m.conditionsButton, m, "conditions");

        // Language panel.
        Nest(m.language, m.languageVTitle, m.englishShadowButton, m.englishButton, m.spanishShadowButton, m.spanishButton,
            m.portuguesShadowButton, m.portuguesButton);
        Nest(m.englishButton, m.englishTitle);
        Nest(m.spanishButton, m.spanishTitle);
        Nest(m.portuguesButton, m.portuguesTitle);
        // "EN", "ES" and "PR" do not parse as ints, so Bind can bind only a string parameter of
        // setLanguageAll.
        Click(m.englishButton, m, "setLanguageAll", "EN");
        Click(m.spanishButton, m, "setLanguageAll", "ES");
        Click(m.portuguesButton, m, "setLanguageAll", "PR");

        // Difficulty panel.
        Nest(m.level, m.levelTitle, m.easyShadowButton, m.easyButton, m.normalShadowButton, m.normalButton,
            m.hardShadowButton, m.hardButton);
        Nest(m.easyButton, m.easyTitle);
        Nest(m.normalButton, m.normalTitle);
        Nest(m.hardButton, m.hardTitle);
        // setLevel gets "1" to "3", an int or a string depending on its parameter.
        Click(m.easyButton, m, "setLevel", "1");
        Click(m.normalButton, m, "setLevel", "2");
        Click(m.hardButton, m, "setLevel", "3");
        return m;
    }

    static HUDWin BuildWin(GameObject hud, Camera camera)
    {
        HUDWin w = Add<HUDWin>(hud, "hudWin");
        Share(ref w.HUDCamera, camera);

        // All result items sit on screenRect, so they move or hide as one screen.
        Nest(w.screenRect, w.sparkleImage, w.maskImageUI, w.songName, w.songDuration, w.artistName, w.buttonLike,
            w.hitsTitle, w.rhitsTitle, w.notesTitle, w.rnotesTitle, w.pointsTitle, w.rpointsTitle, w.starsTitle,
            w.rstarsTitle, w.shareButton, w.continueButton, w.restartButton, w.spotify, w.youtube, w.subTitle,
            w.particles);
        Nest(w.maskImageUI, w.artistImage);
        Nest(w.buttonLike, w.like);
        // The share button holds three labels: the "f" mark, the "Share your score" text and its
        // button text.
        Nest(w.shareButton, w.shareFTitle, w.shareTitle, w.shareTitleButton);
        Nest(w.continueButton, w.continueTextButton);
        Nest(w.restartButton, w.restartTextButton);
        // The continue, restart, share and link buttons call zero-argument methods on the win
        // panel.
        Click(w.continueButton, w, "continueConciert");
        Click(w.restartButton, w, "restartGame");
        Click(w.shareButton, w, "share");
        Click(w.spotify, w, "showSpotify");
        Click(w.youtube, w, "showYoutube");
        // loadCell adds the like call itself.
        Button(w.buttonLike);
        // Labels the scene holds (no code sets them).
        w.hitsTitle.text = "Hits";
        // notesTitle is labelled "Combo".
        w.notesTitle.text = "Combo";
        w.pointsTitle.text = "Points";
        w.starsTitle.text = "Stars";
        w.shareTitle.text = "Share your score";
        w.shareFTitle.text = "f";
        w.subTitle.text = "Listen to the full song";

        // The unlock panel nests under the win panel and shares the same HUD camera.
        w.hudUnlock = BuildUnlock(w, camera);
        return w;
    }

    static HUDUnlock BuildUnlock(HUDWin win, Camera camera)
    {
        HUDUnlock u = Add<HUDUnlock>(win, "hudUnlock");
        // The unlock panel shares the HUD camera as well.
        Share(ref u.HUDCamera, camera);
        Nest(u.screenRect, u.message1, u.concertTitle, u.message2, u.sparkleImage, u.maskImageUI, u.songTitle,
            u.artistTitle, u.continueButton, u.particles);
        Nest(u.maskImageUI, u.songImage);
        Nest(u.continueButton, u.continueTextButton);
        // Its single button calls hide with no argument.
        Click(u.continueButton, u, "hide");
        // Labels the scene holds (no code sets them).
        u.message1.text = "Congratulations!";
        u.message2.text = "You unlocked a new song";
        return u;
    }

    static HUDTutorial BuildTutorial(GameObject hud, Camera camera)
    {
        // HUD finds it by the name "Tutorial".
        HUDTutorial t = Add<HUDTutorial>(hud, "Tutorial");
        // The tutorial shares the HUD camera.
        Share(ref t.HUDCamera, camera);

        // Three pages side by side in tutorialContent; the finish button is on the last page.
        Nest(t.tutorialContent, t.tutorial1, t.tutorial2, t.tutorial3);
        // Each page holds its subtitles and images; page 3 also holds tutorialButton.
        Nest(t.tutorial1, t.subtitlet11, t.imaget11, t.imaget12);
        Nest(t.tutorial2, t.subtitlet21, t.imaget21, t.imaget22, t.subtitlet22);
        Nest(t.tutorial3, t.subtitlet31, t.imaget31, t.imaget32, t.tutorialButton);
        Nest(t.tutorialButton, t.tutorialFinishButton);
        // The finish button's label is nested inside the finish button, which is nested inside
        // tutorialButton on page 3.
        Nest(t.tutorialFinishButton, t.tutorialTitleButton);
        // showTutorial picks the message (finishTutorial or closeTutorial).
        Tk(t.tutorialFinishButton, t, "finishTutorial");
        // The arrows are tk2dButtons aimed at the tutorial's object, sending prev and next to the
        // HUDTutorial there.
        Tk(t.arrowLeft, t, "prev");
        Tk(t.arrowRight, t, "next");
        return t;
    }
}

/// <summary>
/// The screen the HUD header is serving.
/// </summary>
public enum GameSection
{
    Home,
    Menu,
    MenuLanguage,
    MenuDifficult,
    Tutorial,
    QuickMatch,
    QuickMatchPlay,
    Leaderboard,
    ConcertCity,
    Concerts,
    ConcertDetail,
    ConcertPlay,
    GameQuickMatch,
    GameConcert
}

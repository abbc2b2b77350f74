/// <summary>
/// One finished play of a song: points, best combo and hit notes at a difficulty (1 to 3).
/// </summary>
public class Match
{
    public int song_id;
    public int score;
    public int combo;
    public int notes;
    public int difficulty;
}

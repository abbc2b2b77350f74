/// <summary>
/// A concert of five songs in a city; it opens once its required concert is complete (0 means
/// none), and finishing it unlocks unlock_song. unlock is -1 on the "soon" disc.
/// </summary>
public class Concert
{
    public int id;
    public string name;
    public string photo;
    public int city_id;
    public int unlock;
    public int unlock_song;
    public int required_concert_id;
}

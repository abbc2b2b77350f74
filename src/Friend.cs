/// <summary>
/// A friend of the signed-in player; id is the friend's facebook id.
/// </summary>
public class Friend
{
    public string id;
    public string name;
    public string photo;
    public int score;
    public int level;
    public int rank;
}

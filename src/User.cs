/// <summary>
/// The signed-in player; id is the game server's player id.
/// </summary>
public class User
{
    public int id;
    public string name;
    public string email;
    public string photo;
    public string facebook_id;
}

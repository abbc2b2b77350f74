/// <summary>
/// An artist; photo is the local path of the saved picture.
/// </summary>
public class Artist
{
    public int id;
    public string name;
    public string photo;
}

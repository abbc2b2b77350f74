/// <summary>
/// A city of the concert gallery; unlock is 1 while the city is locked.
/// </summary>
public class City
{
    public int id;
    public string name;
    public string photo;
    public int unlock;
}

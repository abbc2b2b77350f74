using System.Collections.Generic;

/// <summary>
/// An artist with the songs the player liked, as the favourites tab lists them.
/// </summary>
public class FavoriteView
{
    public Artist artist;
    public List<Song> songs = new List<Song>();
}

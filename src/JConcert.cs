/*
 * Serializable concert record with up to five song ids, an unlock song and a required concert id,
 * every field kept as a string.
 */
using UnityEngine;

[System.Serializable]
public class JConcert
{
	public string id;
	public string name;
	public string photo;
	public string exclusive;
	public string song_id1;
	public string song_id2;
	public string song_id3;
	public string song_id4;
	public string song_id5;
	public string available;
	public string version;
	public string city_id;
	public string unlock_song;
	public string required_concert_id;
	public string nv;
}

/*
 * Serializable song record with ids, name, three difficulty MIDI references, links, duration, note
 * count and unlock data, every field kept as a string.
 */
using UnityEngine;

[System.Serializable]
public class Jsong
{
	public string id;
	public string name;
	public string midi_easy;
	public string midi_normal;
	public string midi_hard;
	public string spotify;
	public string youtube;
	public string duration;
	public string photo;
	public string exclusive;
	public string available;
	public string artist_id;
	public string other;
	public string total_notes;
	public string url;
	public string version;
	public string tempo;
	public string sunlock;
	public string unlock_song;
}

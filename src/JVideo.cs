/*
 * Serializable record pairing an artist and a song with their link fields.
 */
using UnityEngine;

[System.Serializable]
public class JVideo
{
	public string artist;
	public string song;
	public string youtube;
	public string claro;
	public string spotify;
}

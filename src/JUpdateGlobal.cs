/*
 * Serializable group of id and version pairs for artists, songs, cities and concerts.
 */
using UnityEngine;

[System.Serializable]
public class JUpdateGlobal
{
	public JUpdate[] artist;
	public JUpdate[] songs;
	public JUpdate[] cities;
	public JUpdate[] concerts;
}

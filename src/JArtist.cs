/*
 * Serializable artist record; id and version are strings like the other fields.
 */
using UnityEngine;

[System.Serializable]
public class JArtist
{
	public string id;
	public string name;
	public string photo;
	public string version;
}

/*
 * Serializable advertisement record: name, subtitle, photo and link, all strings.
 */
using UnityEngine;

[System.Serializable]
public class JAds
{
	public string name;
	public string subtitle;
	public string photo;
	public string url;
}

/*
 * Serializable pair of an item id and its version, both strings.
 */
using UnityEngine;

[System.Serializable]
public class JUpdate
{
	public string id;
	public string version;
}

/*
 * Serializable friend entry: a Facebook id, with rank, score and level as integers.
 */
using UnityEngine;

[System.Serializable]
public class JFriend
{
	public string facebook_id;
	public int rank;
	public int score;
	public int level;
}

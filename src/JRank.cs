/*
 * Serializable ranking entry for one player: id, photo, name, score and rank.
 */
using UnityEngine;

[System.Serializable]
public class JRank
{
	public int player_id;
	public string photo;
	public string name;
	public int score;
	public int rank;
}

/*
 * Serializable match result that copies a Match's song, score, combo and notes and adds the player
 * id.
 */
using UnityEngine;

[System.Serializable]
public class JMatch
{
	public int player_id;
	public int song_id;
	public int score;
	public int combo;
	public int notes;

	public JMatch(int c_player_id, Match match)
	{
		player_id = c_player_id;
		song_id = match.song_id;
		score = match.score;
		combo = match.combo;
		notes = match.notes;
	}

}

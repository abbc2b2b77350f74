/*
 * Resets the game manager's points when a collider tagged NoteIn enters this trigger.
 */
using UnityEngine;

public class loseArea : MonoBehaviour {

	private void OnTriggerEnter2D (Collider2D other) {
		if(other.tag == "NoteIn")
		{
			GameManager.Instance.resetPoints();
		}
	}
}

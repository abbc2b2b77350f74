/*
 * startAnimation puts the sprite at point1 and, after delay seconds, moves it to point2 over time
 * seconds, repeating forever. Five seconds later, setAlpha makes the sprite faint.
 */
using UnityEngine;
using DG.Tweening;

public class LineAnimation : MonoBehaviour {

	public GameObject point1;
	public GameObject point2;
	public SpriteRenderer spriteLine;
	public float time;
	public float delay;
	
	public void startAnimation()
	{
		spriteLine.transform.position =  point1.transform.position;
		spriteLine.transform.DOMove(point2.transform.position, time, false).SetDelay(delay).SetLoops(-1);
		Invoke("setAlpha", 5);
	}

	void setAlpha()
	{
		spriteLine.color = new Color(1,1,1,0.08f);
	}
}

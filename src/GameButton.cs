/*
 * Handles one lane's hit button in a rhythm game. Notes entering its 2D trigger are queued in
 * currentNotes, and setButtonState judges them from the touch phase it receives. Basic and super
 * notes are hit on touch end. A long note starts on a touching phase, earns points each frame in
 * Update while isLongNote holds, and ends on release, when it leaves the trigger, or through
 * finishLongNote. Collider tags track each note: "Note" before it enters, "NoteIn" inside,
 * "NoteLong" while held.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

public class GameButton : MonoBehaviour
{
		public tk2dSpriteAnimator button;
		public tk2dSpriteAnimator effect;
		public tk2dSprite shadow;
		public tk2dSpriteAnimator baseButton;
		/// <summary>
		/// Entering notes go in with AddFirst, so the last element is the oldest, which
		/// setButtonState judges, and press takes the newest.
		/// </summary>
		public  LinkedList<GNote> currentNotes;
		public TouchPhase touchEvent;
		public int buttonID;
		public AudioSource soundEffect;
		public bool  isLongNote;
		public bool isLongNoteWait;
		public ParticleSystem particleEffect;
		private  bool hideEffect;
		private float longNoteTime;
		public SpriteRenderer pressEffect;

		public ButtonEvent buttonEvent = ButtonEvent.none;

		private  Collider2D collider2d ;

		// Use this for initialization

		public  void start ()
		{
				button.Play ();
				button.AnimationCompleted = startDelegate;
				baseButton.Play ();
				currentNotes = new LinkedList<GNote> ();
				collider2d = gameObject.GetComponent<BoxCollider2D> ();
		}


		private void startDelegate (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
		{
				shadow.SetSprite ("button6");
		}

		public void press ()
		{
		
				if (!soundEffect.isPlaying)
						soundEffect.Play ();
		
				Debug.Log ("Button");
		
				// Restores and drops the newest queued note; with nothing queued, press only plays
				// the sound.
				if (currentNotes.Count > 0) {
						button.Play ("buttonpressed");
						soundEffect.Play ();
						GNote tempNote = currentNotes.First ();
						tempNote.restore ();
						currentNotes.Remove (tempNote);
		
				}
		}

		private void resetEffect ()
		{
		}

		void  Update ()
		{
		
				// Adds long-note points while held, 60 a second of game time whatever the frame rate.
				if (isLongNote) {
						longNoteTime += Time.deltaTime * 60f;
						int longPoints = (int)longNoteTime;
						// At 45 fps (deltaTime ≈ 0.0222) each frame adds 1.333. Frames give 1, 1,
						// then 2 points, leaving 0 remainder, so 4 points over 1/15 s.
						longNoteTime -= longPoints;
						GameManager.Instance.addPointLongNote (longPoints);
				}
				if (hideEffect) {
						// Fades from 0.3 at 0.04 per frame, about 8 frames, then kills any scale
						// tween still running.
						pressEffect.color = new Color (1.0f, 1.0f, 1.0f, pressEffect.color.a - 0.04f);
						if (pressEffect.color.a <= 0.0f) {
								hideEffect = false;
								DOTween.Kill (pressEffect.transform, false);
						}
				}
		
		}

		void OnTriggerEnter2D (Collider2D other)
		{
				if ( other.tag == "Note") {
						// Retagging keeps the note from being queued twice. A new note also ends
						// the long-note wait early. If start has not run, the note is only
						// retagged.
						other.tag = "NoteIn";
						if (currentNotes != null) {
								CancelInvoke ("restartLongWait");
								isLongNoteWait = false;
								currentNotes.AddFirst (other.gameObject.GetComponent<GNote> ());
						}
				}
				
		}

		void OnTriggerExit2D (Collider2D other)
		{
                
				if (other.tag == "NoteIn") {
						GNote  exitingNote = other.gameObject.GetComponent<GNote> ();
						if (currentNotes.Count > 0) {
								foreach (GNote note in currentNotes) {
										// Return right after Remove, because changing a LinkedList
										// inside its foreach invalidates the enumerator.
										if (note.id == exitingNote.id) {
												currentNotes.Remove (note);
												return;
										}
								}

								// Reached only when the exiting note was not in the queue. A held
								// long note then ends and the oldest entry is dropped.
								if (isLongNote) {
										isLongNote = false;
										currentNotes.RemoveLast ();
								}
				

						}
				}
		
				if (other.tag == "NoteLong" && isLongNote) {
						isLongNote = false;
						currentNotes.RemoveLast ();
				}
		}

		public  void finishLongNote ()
		{
				isLongNote = false;
				currentNotes.Clear ();
				particleEffect.Pause ();
				particleEffect.Clear ();
		}

		private  void restartLongWait ()
		{
				isLongNoteWait = false;
		}

		public  void setButtonState (TouchPhase newEvent)
		{
				touchEvent = newEvent;
		
				GNote lastNote = currentNotes.LastOrDefault ();
				// For 2.2 s after a long note ran out, every input is ignored unless a new note
				// arrives.
				if (isLongNoteWait) {
						return;
				}
				
				if (lastNote == null && isLongNote) {

						isLongNote = false;    
						isLongNoteWait = true;    
						Invoke ("restartLongWait", 2.2f);
						particleEffect.Pause ();
						particleEffect.Clear ();
						return;
				}
				
				
				// Pressing with nothing in the lane counts as a failed note.
				if (lastNote == null) {
						effect.Play ();
						button.Play ("buttonpressed");
						GameManager.Instance.failNote ();
						return;
				}
				
		
				// Touching phases only start long notes. Basic and super notes wait for Ended or
				// Canceled.
				if (touchEvent == TouchPhase.Began || touchEvent == TouchPhase.Moved || touchEvent == TouchPhase.Stationary) {
				
						if (lastNote.noteType == NoteType.longNote) {
								lastNote.gameObject.tag = "NoteLong";
								lastNote.activePress ();
								isLongNote = true;
				
				
								// The burst fires only on the first frame of a hold, while the
								// particles are not yet emitting.
								if (!particleEffect.isEmitting) {
										particleEffect.Play ();
					
										CancelInvoke ("startHideEffect");
					
										DOTween.Kill (pressEffect.transform, false);
					
										pressEffect.transform.localScale = new Vector3 (0.1f, 0.1f, 0.1f);
										pressEffect.color = new Color (1.0f, 1.0f, 1.0f, 0.3f);
										// Burst: the effect scales from 0.1 to 1.6 over 0.3 s at
										// 0.3 alpha. After 0.15 s, startHideEffect lets Update
										// fade it out.
										pressEffect.transform.DOScale (Vector3.one * 1.6f, 0.3f).OnStepComplete (resetEffect);
										Invoke ("startHideEffect", .15f);
								}
				
						}
				}
		
		
				// A release ends a held long note or hits a basic or super note. A long note that
				// was never pressed stays queued.
				if ((touchEvent == TouchPhase.Ended || touchEvent == TouchPhase.Canceled)) {
						if (isLongNote) {
								isLongNote = false;    
				
								currentNotes.Remove (lastNote);
								soundEffect.Play ();
				
								lastNote.restore ();           
				
								particleEffect.Pause ();
								particleEffect.Clear ();
						} else if (lastNote.noteType == NoteType.basicNote || lastNote.noteType == NoteType.superNote) {
								currentNotes.Remove (lastNote);
				
								soundEffect.Play ();
				
								lastNote.restore ();
								effect.Play ();
								button.Play ("buttonpressed");

								CancelInvoke ("startHideEffect");

								DOTween.Kill (pressEffect.transform, false);
							
								pressEffect.transform.localScale = new Vector3 (0.1f, 0.1f, 0.1f);
								pressEffect.color = new Color (1.0f, 1.0f, 1.0f, 0.3f);
								pressEffect.transform.DOScale (Vector3.one * 1.6f, 0.3f).OnStepComplete (resetEffect);
								Invoke ("startHideEffect", .15f);


						}
				
				}
		}

		private void startHideEffect ()
		{
				hideEffect = true;
		}
}

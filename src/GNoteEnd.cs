/*
 * Watches the long note's end: when the button leaves after entering, it tells the parent
 * GameButton to finish the long note.
 */
using UnityEngine;

public class GNoteEnd : MonoBehaviour
{
    bool insideNote;
    
    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag=="Button"){
            insideNote = true;
        }
    }
    
    void OnTriggerExit2D(Collider2D other)
    {
        if(other.tag=="Button" && insideNote){
            other.transform.parent.gameObject.GetComponent<GameButton>().finishLongNote();
        }
    }
}

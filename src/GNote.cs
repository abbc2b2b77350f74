/*
 * Drives one falling note: prepare styles it by type and channel, sizes a tail and colliders for
 * long notes, then tweens it from a start point past the button to an end point. If it reaches the
 * end, fail runs; a hit goes through restore, which awards points. Both move the note back to
 * where it stood at Start, kill its tweens and reset its type to basicNote, so the object can be
 * prepared again.
 */
using UnityEngine;
using DG.Tweening;

public enum NoteType{
     basicNote,
     superNote,
     longNote
}

public class GNote : MonoBehaviour
{	
    public bool state;
    public int channel;
    public int id;

    /// <summary>
    /// Position captured in Start; restore and fail move the note back here.
    /// </summary>
    Vector3 orgPos;
    
    public tk2dSprite sprite;
    public bool isReady;
    
    public NoteType noteType;
    public int point;
    
    //Long Note
    public SpriteRenderer tail;
    public SpriteRenderer tailGlow;
    public SpriteRenderer baseNote;
    
    public Vector3 defTailPos;
    public Vector3 defTailScale;
    
    public BoxCollider2D noteCollider;
    public Vector2 defBoxPos;
    public Vector2 defBoxSize;

    public GameObject glows;

    public GNoteEnd noteEnd;

    BoxCollider2D noteEndCollider;

    /// <summary>
    /// Set by activePower and read by prepare, so notes prepared while the power is on also get the
    /// power color.
    /// </summary>
    bool isPowerActive;

    void Start(){
        orgPos = transform.position;
        noteEndCollider = noteEnd.GetComponent<BoxCollider2D>();
    }
     
    public void prepare(int newId, int newChannel, Vector3 startPosition, Vector3 buttonPosition, Vector3 endPosition, float speed, int units)
    {
        channel = newChannel;

        // noteType is otherwise kept as it is; restore and fail set it to basicNote, so a
        // superNote must be assigned to the field before prepare is called.
        if(units > 1){
            noteType = NoteType.longNote;
        }
        
        switch(noteType){ 
        case NoteType.basicNote:

            sprite.SetSprite("disc");
            point = GameManager.Instance.pointBasic;
            
            transform.eulerAngles = new Vector3(0,0,0);
            sprite.transform.localEulerAngles = new Vector3(0,0,0);
            glows.SetActive(false);
            break;
            
        case NoteType.superNote:

            sprite.SetSprite("star");
            point = GameManager.Instance.pointSpecial;

            transform.eulerAngles = new Vector3(0,0,0);
            sprite.transform.localEulerAngles = new Vector3(0,0,0);
            sprite.color = Color.white;
            glows.SetActive(true);
            
            break;

        case NoteType.longNote:
            
            sprite.SetSprite("disc");
            point = GameManager.Instance.pointLong;
            sprite.color = Color.white;
            glows.SetActive(false);
            
            // The object and its sprite turn by opposite angles, so the object tilts per channel
            // while the sprite's world rotation stays at zero.
            switch (channel)
            {
                case 0: 
                    transform.eulerAngles = new Vector3(0,0,-13);
                    sprite.transform.localEulerAngles = new Vector3(0,0,13);
                    break;
                
                case 1: 
                    transform.eulerAngles = new Vector3(0,0,0);
                    sprite.transform.localEulerAngles = new Vector3(0,0,0);
                    break;
                    
                case 2: 
                    transform.eulerAngles = new Vector3(0,0,8.5f);
                    sprite.transform.localEulerAngles = new Vector3(0,0,-8.5f);
                    break;
            }
            break;
        }
        
        //Set the color of the notes.
        if(noteType == NoteType.basicNote || noteType == NoteType.longNote){
            switch (channel)
            {
                case 0: sprite.color = new Color(52.0f/255.0f, 253.0f/255.0f, 206.0f/255.0f, 255.0f/255.0f); break;
                case 1: sprite.color = new Color(238.0f/255.0f, 222.0f/255.0f, 62.0f/255.0f, 255.0f/255.0f); break;
                case 2: sprite.color = new Color(230.0f/255.0f, 0.0f/255.0f, 107.0f/255.0f, 255.0f/255.0f);  break;     
            }
        }else{
            sprite.color = new Color(1f, 1f ,1f, 1f);
        }
        
        if(isPowerActive)
        {
            sprite.color = new Color32(51, 221, 255, 255); 
        }

        // Runs after the colors are set because showTail copies the sprite color into the tail.
        // Example: units 2 gives total 3 and a tail y-scale of 0.9.
        if(noteType == NoteType.longNote){
            showTail(units+1);
        }else{
            showTail(0);
            noteCollider.offset = defBoxPos;
            noteCollider.size = defBoxSize;
        }
        
        id = newId;

        gameObject.tag = "Note";
        state = true;
        isReady = false;
        tailGlow.gameObject.SetActive(false);

        gameObject.transform.position = startPosition;
        
        float totalDistance = Vector3.Distance(startPosition, endPosition);
        float spawnDistance = Vector3.Distance(startPosition, buttonPosition); 
        gameObject.transform.DOMove(buttonPosition, speed).SetEase(Ease.Linear);
        // The second leg keeps the first leg's pace of spawnDistance/speed units per second.
        // Example: button 4 units away, end 6 away, speed 2 gives 6*2/4-2 = 1 second for the last
        // 2 units, starting when the first leg ends. Its completion calls fail, so an unhit note
        // counts as missed.
        gameObject.transform.DOMove(endPosition, totalDistance*speed/spawnDistance-speed).SetEase(Ease.Linear).SetDelay(speed).OnComplete(fail);
        
        transform.localScale = Vector3.one * 0.3f;
        // Grows from 0.3 to 1.7 scale over the same time as the trip to the button.
        transform.DOScale(Vector3.one * 1.7f, speed).SetEase(Ease.Linear);
    }
    
    public void restore(float time)
    {
        // Schedules the parameterless restore by name after time seconds.
        Invoke("restore", time);
    }

    public void restore()
    {
        transform.position = orgPos;
        // Killing the tweens stops the pending move to the end, so its fail callback does not fire
        // after the note is scored.
        transform.DOKill();
        sprite.transform.DOKill();
        state = false;
        
        GameManager.Instance.addPoint(point);
        
        noteType = NoteType.basicNote;
    }

    public void fail()
    {
        transform.position = orgPos;
        transform.DOKill();
        sprite.transform.DOKill();
        state = false;
        
        noteType = NoteType.basicNote;
        
        GameManager.Instance.failNote();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Button")
        {
            isReady = true; 
        }
    }

    void press()
    {   
        // Points are awarded by restore whether or not isReady is set; only the HUD notice depends
        // on it.
        restore();
        
        if(isReady)
        {
            HUDGame.Instance.notePressed(channel.ToString());   
        }
    }

    public void activePress(){
        tailGlow.gameObject.SetActive(true);
        // Alpha zero hides the head sprite while the tail glow shows the long note being held.
        sprite.color = new Color(1f, 1f, 1f, 0f);
    }
    
    void showTail(int total){
        if(total == 0){
            tail.gameObject.SetActive(false);
            noteEnd.gameObject.SetActive(false);
        }
        else{
            noteEnd.gameObject.SetActive(true);
            tail.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b);
            tail.gameObject.SetActive(true);
            tail.transform.localPosition = defTailPos;
            tail.transform.localScale = new Vector3(0.5f, 0.3f*total, 1f); 
            

            // The collider spans the tail's scaled height plus the base note's height, and the
            // offset moves its center up, so it covers the note and its tail.
            noteCollider.size = new Vector2(0.26f, tail.size.y*tail.transform.localScale.y + baseNote.size.y*baseNote.transform.localScale.y);
            noteCollider.offset = new Vector2(0f, tail.size.y*tail.transform.localScale.y/2f + baseNote.size.y*baseNote.transform.localScale.y/4.0f - 0.1f);
            noteEnd.transform.localPosition = Vector3.zero;
            // Places the end collider near the top of the main collider, half a base note down,
            // shifted up by half its own height.
            noteEndCollider.offset = new Vector2(0f,  noteCollider.size.y - baseNote.size.y*baseNote.transform.localScale.y/2.0f + noteEndCollider.size.y/2.0f);
        }
    }

    public void activePower(bool newState)
    {
        isPowerActive = newState;
        if(newState){
            sprite.color = new Color32(51, 221, 255, 255); 
            tail.color = new Color32(51, 221, 255, 255); 
        }
        else {
            // Turning power off puts back the channel colors; super notes get white on the sprite
            // only, leaving the tail as it was.
            if(noteType == NoteType.basicNote || noteType == NoteType.longNote)
            {
                switch (channel)
                {
                    case 0: 
                        sprite.color = new Color(52.0f/255.0f, 253.0f/255.0f, 206.0f/255.0f, 255.0f/255.0f); 
                        tail.color = new Color(52.0f/255.0f, 253.0f/255.0f, 206.0f/255.0f, 255.0f/255.0f);
                        break;
                    case 1:
                        sprite.color = new Color(238.0f/255.0f, 222.0f/255.0f, 62.0f/255.0f, 255.0f/255.0f);
                        tail.color = new Color(238.0f/255.0f, 222.0f/255.0f, 62.0f/255.0f, 255.0f/255.0f);
                        break;
                    
                    case 2: 
                        sprite.color = new Color(230.0f/255.0f, 0.0f/255.0f, 107.0f/255.0f, 255.0f/255.0f);
                        tail.color = new Color(230.0f/255.0f, 0.0f/255.0f, 107.0f/255.0f, 255.0f/255.0f);
                        break;     
                }
            }
            else{
                sprite.color = Color.white;
            }
        }
        
    }
}

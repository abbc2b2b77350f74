// The start's scenes (not game code): "Game", three buttons in their lanes, a pool of falling notes and the
// area below the buttons where missed notes go.
using UnityEngine;
using static Build;

public static partial class Scenes
{
    const int NotePool = 30;

    static void BuildGame()
    {
        GameObject root = Root("Game");
        Camera camera = Add<Camera>(root, "gameCamera");

        // The buttons sit at the centres of the screen thirds, near the bottom.
        float buttonY = 0;
        for (int lane = 0; lane < 3; lane++)
        {
            GameObject go = Child(root, "button" + lane);
            go.transform.position = camera.ScreenToWorldPoint(new Vector3(Screen.width * (lane + 0.5f) / 3f, Screen.height * 0.15f, 0));
            buttonY = go.transform.position.y;
            BoxCollider2D box = go.AddComponent<BoxCollider2D>();
            box.size = new Vector2(1.2f, 1.0f);
            GameButton button = go.AddComponent<GameButton>();
            button.buttonID = lane;
            // The part that meets a long note's end.
            GameObject hit = Child(go, "Button");
            hit.tag = "Button";
            hit.AddComponent<BoxCollider2D>().size = new Vector2(1.2f, 1.0f);
        }

        // Missed notes pass through here on their way below the buttons.
        GameObject lose = Child(root, "loseArea");
        lose.transform.position = new Vector3(0, buttonY - 1.3f, 0);
        lose.AddComponent<BoxCollider2D>().size = new Vector2(20f, 0.4f);
        lose.AddComponent<loseArea>();

        // The pool of notes, parked apart from each other far off screen.
        GameObject pool = Child(root, "notes");
        for (int i = 0; i < NotePool; i++)
        {
            GameObject go = Child(pool, "note" + i);
            go.transform.position = new Vector3(100 + i * 3, 100, 0);
            BoxCollider2D box = go.AddComponent<BoxCollider2D>();
            box.size = new Vector2(0.5f, 0.5f);
            GNote note = go.AddComponent<GNote>();
            note.id = i;
            Share(ref note.noteCollider, box);
            note.defBoxSize = box.size;
            note.defTailPos = new Vector3(0, 0, 0.1f);
            Nest(note.sprite, note.glows);
            GNoteEnd end = Add<GNoteEnd>(go, "noteEnd");
            end.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.26f, 0.1f);
            note.noteEnd = end;
        }

        root.SetActive(true);
    }
}

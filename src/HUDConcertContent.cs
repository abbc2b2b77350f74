/*
 * Shows the five songs of a concert in a vertical list that slides up from below the screen. Awake
 * sizes the list area from the screen and builds five cells once, stacked top to bottom; showSongs
 * fills them from the song data and slides the panel in, while show only refreshes the cells
 * already filled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HUDConcertContent : MonoBehaviour {

    public Camera gameCamera;
    public RectTransform scrollBarSongs;
    public ScrollRect scrollRectSongs;
    public RectTransform containerSong;
    public SongCell songCell;

    List<SongCell> cells;
    Vector2 cellSize;
    Vector3 [] defPos = new Vector3[2];

    private void Awake() {
        scrollBarSongs.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,Screen.width * 0.95f);
        scrollBarSongs.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,Screen.height / 1.83f);
        scrollBarSongs.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom,Screen.height / 18.5f,scrollBarSongs.sizeDelta.y);
        // Each cell is one fifth of the list height: 1080 pixels tall gives a list of about 590
        // and cells of about 118.
        cellSize = new Vector2(scrollBarSongs.sizeDelta.x,scrollBarSongs.sizeDelta.y / 5);
        containerSong.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left,0,cellSize.x);
        containerSong.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top,0,cellSize.y * 1.01f);
        cells = new List<SongCell>();

        for(int i = 0; i < 5; i++) {
            SongCell cell = Instantiate(songCell.gameObject,containerSong).GetComponent<SongCell>();
            RectTransform rTrans = cell.GetComponent<RectTransform>();
            rTrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,containerSong.sizeDelta.x);
            rTrans.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top,cellSize.y * i, cellSize.y);
            rTrans.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left,0,cellSize.x);
            cells.Add(cell);
        }

        // After the cells are placed the container takes the full list height.
        containerSong.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top,0,scrollBarSongs.sizeDelta.y);

        songCell.transform.gameObject.SetActive(false);

        defPos[1] = gameCamera.ScreenToWorldPoint(new Vector3(Screen.width/2,Screen.height * 0.3f,1));
        // defPos[0] lies below the screen and is where the panel waits; defPos[1] is the shown
        // position at 30% of screen height.
        defPos[0] = gameCamera.ScreenToWorldPoint(new Vector3(Screen.width/2,-Screen.height * 0.3f,1));
        transform.position = defPos[0];
    }

    public void showSongs(int concert_id) {
        Song[] songs = DBFacade.Instance.getSongs(concert_id);

        // Any concert without exactly five songs leaves the panel as it was.
        if(songs.Length != 5)
            return;
        scrollBarSongs.gameObject.SetActive(true);
        int index = 0;
        foreach(SongCell cell in cells) {
            if(index < 5)
                StartCoroutine(cell.loadCell(songs[index],cellSize));
            index++;
        }
        containerSong.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top,0,scrollBarSongs.sizeDelta.y);
        // The 0.7 second delay matches show.
        transform.DOMove(defPos[1],0.4f).SetDelay(0.7f);
    }

    public void show(){
        foreach(SongCell cell in cells) {
            cell.refresh();
        }
        transform.DOMove(defPos[1],0.4f).SetDelay(0.7f);
    }

    public void hide(){
        transform.DOMove(defPos[0],0.4f);
    }

    /// <summary>
    /// Disabling each cell component, together with the scroll view, switches off the cell's own
    /// per-frame behaviour.
    /// </summary>
    public void enableDiscs(bool state) {
        scrollRectSongs.enabled = state;
        foreach(SongCell cell in cells) {
            cell.enabled = state;
        }
    }
}

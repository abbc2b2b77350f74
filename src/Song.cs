/// <summary>
/// A song; time is its duration as "m.ss", unlock is 0 while the song is locked, and the midi
/// fields hold the local paths of its charts (easy, normal, hard), timed at tempo beats a minute.
/// </summary>
public class Song
{
    public int id;
    public string name;
    public int artist_id;
    public string time;
    public int unlock;
    public int exclusive;
    public string photo;
    public string spotify_url;
    public string youtube_url;
    public string midi_easy;
    public string midi_normal;
    public string midi_hard;
    public float tempo;

    /// <summary>
    /// The chart's path for the difficulty (1 easy, 2 normal, 3 hard).
    /// </summary>
    public string getChart(int difficulty)
    {
        return difficulty == 1 ? midi_easy : difficulty == 2 ? midi_normal : midi_hard;
    }

    /// <summary>
    /// The number of notes in the chart of the difficulty, by the rule of
    /// Midi.MidiFile.GetNotes; 0 when the chart file is missing.
    /// </summary>
    public int getTotalNotes(int difficulty)
    {
        string path = getChart(difficulty);
        if (string.IsNullOrEmpty(path) || !System.IO.File.Exists(path)) return 0;
        return Midi.MidiFile.Read(path).GetNotes().Count;
    }
}

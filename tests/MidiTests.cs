using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Midi;
using Midi.Events.ChannelEvents;
using Xunit;

// The MIDI reader (src/Midi/MidiFile.cs) and Song.getTotalNotes, on files built here byte by byte.
public class MidiTests
{
    // A MIDI file of the given format and time division holding the given tracks' event bytes.
    static byte[] MidiBytes(int format, int division, params byte[][] tracks)
    {
        List<byte> bytes = new List<byte> { (byte)'M', (byte)'T', (byte)'h', (byte)'d', 0, 0, 0, 6,
            0, (byte)format, 0, (byte)tracks.Length, (byte)(division >> 8), (byte)division };
        foreach (byte[] track in tracks)
        {
            bytes.AddRange(new byte[] { (byte)'M', (byte)'T', (byte)'r', (byte)'k', 0, 0, (byte)(track.Length >> 8), (byte)track.Length });
            bytes.AddRange(track);
        }
        return bytes.ToArray();
    }

    [Fact]
    public void ReadKeepsChannelEventsWithRunningStatusAndAddsSkippedEventsDeltaTimesToTheNext()
    {
        byte[] track1 = {
            0x00, 0xFF, 0x51, 0x03, 0x07, 0xA1, 0x20,                 // tempo meta (skipped)
            0x00, 0x90, 0x3C, 0x64,                                   // note on ch 0
            0x83, 0x60, 0x3C, 0x00,                                   // 480 later, running status: note on, velocity 0
            0x10, 0xFF, 0x01, 0x03, (byte)'a', (byte)'b', (byte)'c',  // 16 later, text meta (skipped)
            0x20, 0xB1, 0x07, 0x64,                                   // 32 later, controller ch 1: delta 48
            0x00, 0xC1, 0x05,                                         // program change (skipped)
            0x05, 0xA2, 0x3C, 0x40,                                   // note aftertouch ch 2
            0x00, 0xD2, 0x30,                                         // channel aftertouch ch 2
            0x01, 0xE0, 0x00, 0x40,                                   // pitch bend (skipped)
            0x02, 0xF0, 0x02, 0x01, 0xF7,                             // sysex (skipped)
            0x81, 0x00, 0x82, 0x3E, 0x00,                             // 128 later, note off ch 2: delta 131
            0x00, 0xFF, 0x2F, 0x00 };
        byte[] track2 = { 0x00, 0x91, 0x40, 0x7F, 0x60, 0x81, 0x40, 0x00, 0x00, 0xFF, 0x2F, 0x00 };

        MidiFile file = MidiFile.Read(MidiBytes(1, 480, track1, track2));

        Assert.Equal(1, file.header.format_type);
        Assert.Equal(480, file.header.time_division);
        Assert.Equal(2, file.tracks.Length);
        Func<ChannelEvent, string> show = e =>
            e.GetType().Name + " " + e.delta_time + " " + e.midi_channel + " " + e.parameter_1 + " " + e.parameter_2;
        Assert.Equal(new[] {
            "NoteOnEvent 0 0 60 100",
            "NoteOnEvent 480 0 60 0",
            "ControllerEvent 48 1 7 100",
            "NoteAftertouchEvent 5 2 60 64",
            "ChannelAftertouchEvent 0 2 48 0",
            "NoteOffEvent 131 2 62 0" }, file.tracks[0].events.Cast<ChannelEvent>().Select(show));
        Assert.Equal(new[] { "NoteOnEvent 0 1 64 127", "NoteOffEvent 96 1 64 0" },
            file.tracks[1].events.Cast<ChannelEvent>().Select(show));
    }

    [Fact]
    public void NotesAreNoteOnsAboveVelocityZeroOnChannels0To2AndGetTotalNotesCountsTheDifficultysChart()
    {
        byte[] easy = MidiBytes(0, 480, new byte[] {
            0x00, 0x90, 0x3C, 0x64,          // lane 0 at 0
            0x00, 0x93, 0x3C, 0x64,          // channel 3: not a note
            0x83, 0x60, 0x90, 0x3C, 0x00,    // at 480, velocity 0 ends lane 0's note
            0x00, 0x91, 0x3E, 0x50,          // lane 1 at 480, never ended
            0x00, 0x92, 0x40, 0x7F,          // lane 2 at 480, velocity 127
            0x87, 0x40, 0x82, 0x40, 0x00,    // at 1440, note off ends lane 2's note
            0x00, 0xFF, 0x2F, 0x00 });
        byte[] normal = MidiBytes(0, 480, new byte[] { 0x00, 0x90, 0x3C, 0x64, 0x60, 0x80, 0x3C, 0x00, 0x00, 0xFF, 0x2F, 0x00 });
        byte[] hard = MidiBytes(0, 480, new byte[] { 0x00, 0x91, 0x3C, 0x64, 0x60, 0x3E, 0x64, 0x00, 0xFF, 0x2F, 0x00 });

        Assert.Equal(new[] { (0, 0, 480, 100), (480, 1, 0, 80), (480, 2, 960, 127) },
            MidiFile.Read(easy).GetNotes().Select(n => (n.tick, n.lane, n.length, n.velocity)));

        string dir = Path.Combine(Path.GetTempPath(), "miditests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        try
        {
            Song song = new Song
            {
                midi_easy = Path.Combine(dir, "easy.mid"),
                midi_normal = Path.Combine(dir, "normal.mid"),
                midi_hard = Path.Combine(dir, "hard.mid")
            };
            File.WriteAllBytes(song.midi_easy, easy);
            File.WriteAllBytes(song.midi_normal, normal);
            File.WriteAllBytes(song.midi_hard, hard);

            Assert.Equal(3, song.getTotalNotes(1));
            Assert.Equal(1, song.getTotalNotes(2));
            Assert.Equal(2, song.getTotalNotes(3));
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }
}

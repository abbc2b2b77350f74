using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Midi.Chunks;
using Midi.Events;
using Midi.Events.ChannelEvents;

namespace Midi
{
	/// <summary>
	/// A standard MIDI file read into its <see cref="Midi.Chunks.HeaderChunk"/> and
	/// <see cref="Midi.Chunks.TrackChunk"/>s. Only note on, note off, note aftertouch, controller
	/// and channel aftertouch events are kept; the others (meta FF, sysex F0/F7, program change Cx,
	/// pitch bend Ex) are passed over and their delta times added to the next kept event, so the
	/// absolute time of every kept event is the same as in the file.
	/// </summary>
	public sealed class MidiFile
	{
		/// <summary>
		/// A note of a game chart: start tick (from the start of the track), lane 0-2 (the MIDI
		/// channel), length in ticks until its note off (0 when it has none) and velocity 1-127.
		/// </summary>
		public struct Note
		{
			public int tick;
			public int lane;
			public int length;
			public int velocity;
		}

		public readonly HeaderChunk header;
		public readonly TrackChunk[] tracks;

		public MidiFile(HeaderChunk header, TrackChunk[] tracks)
		{
			this.header = header;
			this.tracks = tracks;
		}

		public static MidiFile Read(string path)
		{
			return Read(File.ReadAllBytes(path));
		}

		/// <summary>
		/// Reads the file's bytes. Chunks other than MThd and MTrk are skipped, as the format
		/// asks. Throws FormatException when the data is not a MIDI file or is cut short.
		/// </summary>
		public static MidiFile Read(byte[] data)
		{
			int pos = 0;
			if (ReadId(data, ref pos) != "MThd")
				throw new FormatException("Not a MIDI file");
			int headerLength = ReadInt(data, ref pos, 4);
			if (headerLength < 6)
				throw new FormatException("MIDI header too short");
			int headerEnd = pos + headerLength;
			UInt16 format = (UInt16)ReadInt(data, ref pos, 2);
			ReadInt(data, ref pos, 2); // track count: the tracks are counted as they are read
			UInt16 division = (UInt16)ReadInt(data, ref pos, 2);
			pos = headerEnd;

			List<TrackChunk> tracks = new List<TrackChunk>();
			while (pos + 8 <= data.Length)
			{
				string id = ReadId(data, ref pos);
				int length = ReadInt(data, ref pos, 4);
				if (length < 0 || pos + length > data.Length)
					throw new FormatException("MIDI chunk cut short");
				if (id == "MTrk")
					tracks.Add(new TrackChunk(ReadTrack(data, pos, pos + length)));
				pos += length;
			}
			return new MidiFile(new HeaderChunk(format, division), tracks.ToArray());
		}

		static List<MidiEvent> ReadTrack(byte[] data, int pos, int end)
		{
			List<MidiEvent> events = new List<MidiEvent>();
			int delta = 0;        // ticks since the last kept event
			byte running = 0;     // last channel status, reused when a data byte comes first
			while (pos < end)
			{
				delta += ReadVarLength(data, ref pos, end);
				byte status = At(data, pos, end);
				if (status >= 0x80)
				{
					pos++;
					if (status < 0xF0) running = status;
				}
				else if (running != 0)
				{
					status = running;
				}
				else
				{
					throw new FormatException("MIDI data byte without a status");
				}

				if (status == 0xFF)
				{
					pos++; // meta type
					int length = ReadVarLength(data, ref pos, end);
					pos += length;
					continue;
				}
				if (status == 0xF0 || status == 0xF7)
				{
					int length = ReadVarLength(data, ref pos, end);
					pos += length;
					continue;
				}
				if (status > 0xF0)
					throw new FormatException("Unexpected MIDI status " + status);

				byte type = (byte)(status & 0xF0);
				byte channel = (byte)(status & 0x0F);
				byte p1 = At(data, pos++, end);
				// Program change and channel aftertouch carry one data byte, the others two.
				byte p2 = (type == 0xC0 || type == 0xD0) ? (byte)0 : At(data, pos++, end);
				MidiEvent e = null;
				switch (type)
				{
					case 0x80: e = new NoteOffEvent(delta, channel, p1, p2); break;
					case 0x90: e = new NoteOnEvent(delta, channel, p1, p2); break;
					case 0xA0: e = new NoteAftertouchEvent(delta, channel, p1, p2); break;
					case 0xB0: e = new ControllerEvent(delta, channel, p1, p2); break;
					case 0xD0: e = new ChannelAftertouchEvent(delta, channel, p1); break;
				}
				if (e != null)
				{
					events.Add(e);
					delta = 0;
				}
			}
			if (pos > end)
				throw new FormatException("MIDI event cut short");
			return events;
		}

		/// <summary>
		/// The chart's notes, all tracks together, by start tick then lane: a note on with
		/// velocity above 0 on channel 0, 1 or 2 is a note in that lane; it lasts until the next
		/// note off (or note on with velocity 0) of the same channel and note number.
		/// </summary>
		public List<Note> GetNotes()
		{
			List<Note> notes = new List<Note>();
			foreach (TrackChunk track in tracks)
			{
				int tick = 0;
				Dictionary<int, int> open = new Dictionary<int, int>(); // channel*128+note -> index in notes
				foreach (MidiEvent e in track.events)
				{
					tick += e.delta_time;
					ChannelEvent c = e as ChannelEvent;
					if (c == null || c.midi_channel > 2) continue;
					int key = c.midi_channel * 128 + c.parameter_1;
					if (e is NoteOnEvent && c.parameter_2 > 0)
					{
						open[key] = notes.Count;
						notes.Add(new Note { tick = tick, lane = c.midi_channel, velocity = c.parameter_2 });
					}
					else if ((e is NoteOnEvent || e is NoteOffEvent) && open.ContainsKey(key))
					{
						Note n = notes[open[key]];
						n.length = tick - n.tick;
						notes[open[key]] = n;
						open.Remove(key);
					}
				}
			}
			return notes.OrderBy(n => n.tick).ThenBy(n => n.lane).ToList();
		}

		static byte At(byte[] data, int pos, int end)
		{
			if (pos >= end) throw new FormatException("MIDI data cut short");
			return data[pos];
		}

		static string ReadId(byte[] data, ref int pos)
		{
			if (pos + 4 > data.Length) throw new FormatException("MIDI data cut short");
			string id = System.Text.Encoding.ASCII.GetString(data, pos, 4);
			pos += 4;
			return id;
		}

		// Big-endian unsigned integer of the given number of bytes.
		static int ReadInt(byte[] data, ref int pos, int bytes)
		{
			int value = 0;
			for (int i = 0; i < bytes; i++)
				value = (value << 8) | At(data, pos++, data.Length);
			return value;
		}

		// Variable-length quantity: seven bits a byte, high bit set on all but the last (at most 4).
		static int ReadVarLength(byte[] data, ref int pos, int end)
		{
			int value = 0;
			for (int i = 0; i < 4; i++)
			{
				byte b = At(data, pos++, end);
				value = (value << 7) | (b & 0x7F);
				if (b < 0x80) return value;
			}
			throw new FormatException("MIDI variable-length number too long");
		}
	}
}

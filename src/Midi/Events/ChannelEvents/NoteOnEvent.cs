namespace Midi.Events.ChannelEvents
{
	/// <summary>
	/// `NoteOnEvent` indicate 
	/// a note has been pressed. The exact timings of the note are calculated by
	/// taking the <see cref="Midi.Events.MidiEvent"/>'s `delta_time` into account, and comparing it to the notes
	/// configured tempo. The note number is encoded in parameter_1 and the
	/// note's velocity - a number ranging 0-127 - is encoded in parameter_2.
	/// </summary>
	public sealed class NoteOnEvent : ChannelEvent
	{
		///	<summary>
		///	`note_number` is the byte associated with `parameter_1`. This value
		///	corresponds to a specific note and can be found by visiting 
		///	http://en.wikipedia.org/wiki/File:Pianoroll.svg
		///	</summary>
		public byte note_number
		{
			// Note numbers run from 0 to 127, and 60 is middle C in standard MIDI numbering.
			get{ return parameter_1; }
		}

		///	<summary>
		///	velocity - Represents the speed at which the note was pressed. Many
		///	piano strokes use this property to calculate loudness. Since CASIO
		///	keyboards do not respond to velocity, it does not affect the fingerings.
		///	</summary>
		public byte velocity
		{
			// In MIDI a velocity of 0 here acts as a note off. Counting NoteOnEvent instances
			// without checking velocity > 0 therefore also counts releases.
			get{ return parameter_2; }
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="Midi.Events.ChannelEvents.NoteOnEvent"/> class.
		/// </summary>
		/// <param name="delta_time">Delta time.</param>
		/// <param name="midi_channel">Midi channel.</param>
		/// <param name="note_number">Note number.</param>
		/// <param name="velocity">Velocity.</param>
		public NoteOnEvent(int delta_time, byte midi_channel, byte note_number, byte velocity)
			: base(delta_time, 0X90, midi_channel, note_number, velocity)
		{
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="Midi.Events.ChannelEvents.NoteOnEvent"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="Midi.Events.ChannelEvents.NoteOnEvent"/>.</returns>
		public override string ToString()
		{
			return "NoteOnEvent(" + base.ToString() +
					", note_number: " + note_number +
					", velocity: " + velocity + ")";
		}
	}
}

namespace Midi.Events.ChannelEvents
{
	/// <summary>
	/// Like <see cref="Midi.Events.ChannelEvents.ChannelAftertouchEvent" />. Represents the amount of pressure
	/// the performer is pressing on a specific key. Although the CASIO keyboards do not generate these
	/// events, they are recognized by the Fingering Simulator.
	/// </summary>
	public sealed class NoteAftertouchEvent : ChannelEvent
	{
		///	<summary>
		///	`note_number` - In a `NoteAftertouchEvent`, the note number represents the key that is being pressed.
		///	</summary>
		public byte note_number
		{
			// Same layout as note on and note off: the key is in parameter_1, the pressure in
			// parameter_2, and the event type is fixed at 0xA0.
			get{ return parameter_1; }
		}

		///	<summary>
		///	`aftertouch_value` - The amount of pressure a specific note has, from 0 - 127.
		///	</summary>
		public byte aftertouch_value
		{
			get{ return parameter_2; }
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="Midi.Events.ChannelEvents.NoteAftertouchEvent"/> class.
		/// </summary>
		/// <param name="delta_time">Delta time.</param>
		/// <param name="midi_channel">Midi channel.</param>
		/// <param name="note_number">Note number.</param>
		/// <param name="aftertouch_value">Aftertouch value.</param>
		public NoteAftertouchEvent(int delta_time, byte midi_channel, byte note_number, byte aftertouch_value)
			: base(delta_time, 0XA0, midi_channel, note_number, aftertouch_value)
		{
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="Midi.Events.ChannelEvents.NoteAftertouchEvent"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="Midi.Events.ChannelEvents.NoteAftertouchEvent"/>.</returns>
		public override string ToString()
		{
			// The note and pressure are appended under their own names, since ChannelEvent's text
			// leaves the raw parameters out.
			return "NoteAftertouchEvent(" + base.ToString() +
					", note_number: " + note_number +
					", aftertouch_value: " + aftertouch_value + ")";
		}
	}
}

namespace Midi.Events.ChannelEvents
{
	/// <summary>
	/// When a note turns off, a `NoteOffEvent` is sent, specifiying, which note
	/// stopped being pressed. This event corresponds directly to the <see cref="Midi.Events.ChannelEvents.NoteOnEvent"/>
	/// and must be sent before another NoteOnEvent with the same note can be sent.
	/// </summary>
	public sealed class NoteOffEvent : ChannelEvent
	{
		///	<summary>
		///	`note_number` - Represents the specific note turning off.
		///	</summary>
		public byte note_number
		{
			// The note is in parameter_1, the release velocity in parameter_2, and the type is
			// 0x80. In MIDI a note on with velocity 0 also ends a note, but it would not be an
			// instance of this class.
			get{ return parameter_1; }
		}

		///	<summary>
		///	`velocity` - The speed at which the note is released on the keyboard. Higher velocity usually
		/// results in a sudden ending, e.g. a cut-off. Lower velocity signifies a delayed release e.g. smoother.
		///	</summary>
		public byte velocity
		{
			get{ return parameter_2; }
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="Midi.Events.ChannelEvents.NoteOffEvent"/> class.
		/// </summary>
		/// <param name="delta_time">Delta time.</param>
		/// <param name="midi_channel">Midi channel.</param>
		/// <param name="note_number">Note number.</param>
		/// <param name="velocity">Velocity.</param>
		public NoteOffEvent(int delta_time, byte midi_channel, byte note_number, byte velocity)
			: base(delta_time, 0X80, midi_channel, note_number, velocity)
		{
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="Midi.Events.ChannelEvents.NoteOffEvent"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="Midi.Events.ChannelEvents.NoteOffEvent"/>.</returns>
		public override string ToString()
		{
			return "NoteOffEvent(" + base.ToString() +
					", note_number: " + note_number +
					", velocity: " + velocity + ")";
		}
	}
}

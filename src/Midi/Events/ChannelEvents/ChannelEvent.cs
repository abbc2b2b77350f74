namespace Midi.Events.ChannelEvents
{
	/// <summary>
	/// `ChannelEvent` - A specific type of <see cref="Midi.Events.MidiEvent"/> that references a specific
	/// midi channel.
	/// </summary>
	public abstract class ChannelEvent : MidiEvent
	{
		/// <summary>
		/// The channel is stored apart from event_type, which holds only the high nibble. On the
		/// wire the status byte combines the two, so 0x90 on channel 3 becomes 0x93.
		/// </summary>
		public readonly byte midi_channel;

		/// <summary>
		/// `parameter_1` - The first byte of data. For <see cref="Midi.Events.ChannelEvents"/>, this is usually
		/// the note number.
		/// </summary>
		public readonly byte parameter_1; // _1st_ byte (if applicable)

		/// <summary>
		/// `parameter_2` - The second byte of data (if applicable). For <see cref="Midi.Events.ChannelEvents.NoteOnEvent"/>, this is usually
		/// the velocity.
		/// </summary>
		public readonly byte parameter_2; // _2nd_ byte (if applicable)

		/// <summary>
		/// Initializes a new instance of the <see cref="Midi.Events.ChannelEvents.ChannelEvent"/> class.
		/// </summary>
		/// <param name="midi_channel">Midi channel.</param>
		/// <param name="delta_time">Delta time.</param>
		/// <param name="event_type">Event type.</param>
		/// <param name="parameter_1">First parameter.</param>
		/// <param name="parameter_2">Second parameter.</param>
		public ChannelEvent(int delta_time, byte event_type, byte midi_channel, byte parameter_1, byte parameter_2)
			: base(delta_time, event_type)
		{
			// The parameters are stored as given, and nothing here limits them to the 0–127 range
			// of MIDI data bytes.
			this.midi_channel  = midi_channel;
			this.parameter_1   = parameter_1;
			this.parameter_2   = parameter_2;
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="Midi.Events.ChannelEvents.ChannelEvent"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="Midi.Events.ChannelEvents.ChannelEvent"/>.</returns>
		public override string ToString()
		{
			// parameter_1 and parameter_2 are left out here, and each subclass appends them under
			// its own names.
			return "ChannelEvent(" + base.ToString() + ", midi_channel: " + midi_channel + ")";
		}

	}
}

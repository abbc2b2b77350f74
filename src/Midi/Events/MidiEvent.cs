namespace Midi.Events
{
	/// <summary>
	/// `MidiEvent` - One event of a <see cref="Midi.Chunks.TrackChunk"/>: the ticks since the
	/// previous event and the kind of event.
	/// </summary>
	public abstract class MidiEvent
	{
		/// <summary>
		/// `delta_time` - Ticks since the previous event of the same track. A tick is
		/// 1 / time_division of a quarter note (see <see cref="Midi.Chunks.HeaderChunk"/>).
		/// </summary>
		public readonly int delta_time;

		/// <summary>
		/// `event_type` - The high nibble of the status byte for channel events (0x80 note off,
		/// 0x90 note on, 0xA0 note aftertouch, 0xB0 controller, 0xD0 channel aftertouch).
		/// </summary>
		public readonly byte event_type;

		/// <summary>
		/// Initializes a new instance of the <see cref="Midi.Events.MidiEvent"/> class.
		/// </summary>
		/// <param name="delta_time">Delta time.</param>
		/// <param name="event_type">Event type.</param>
		public MidiEvent(int delta_time, byte event_type)
		{
			this.delta_time = delta_time;
			this.event_type = event_type;
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="Midi.Events.MidiEvent"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="Midi.Events.MidiEvent"/>.</returns>
		public override string ToString()
		{
			// The type is written in hex, as status bytes are usually written (0x90 for note on).
			return "MidiEvent(delta_time: " + delta_time + ", event_type: 0x" + event_type.ToString("X2") + ")";
		}
	}
}

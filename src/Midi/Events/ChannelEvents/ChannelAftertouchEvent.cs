namespace Midi.Events.ChannelEvents
{
	/// <summary>
	/// A 'Central' aftertouch message representing the max pressure of all fingers
	/// on keyboard. Although the Fingering Simulator only simulates one finger, it is able to respond
	/// to aftertouch events.
	/// </summary>
	public sealed class ChannelAftertouchEvent : ChannelEvent
	{
		/// <summary>
		/// The single data byte is stored in parameter_1, and parameter_2 is always 0 for this
		/// event. event_type holds only the 0xD0 high nibble, and the channel is kept separately in
		/// midi_channel.
		/// </summary>
		public byte aftertouch_value
		{
			get { return parameter_1; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Midi.Events.ChannelEvents.ChannelAftertouchEvent"/> class.
		/// </summary>
		/// <param name="delta_time">Delta time.</param>
		/// <param name="midi_channel">Midi channel.</param>
		/// <param name="aftertouch_value">Aftertouch value.</param>
		public ChannelAftertouchEvent(int delta_time, byte midi_channel, byte aftertouch_value)
			: base(delta_time, 0XD0, midi_channel, aftertouch_value, 0)
		{
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="Midi.Events.ChannelEvents.ChannelAftertouchEvent"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="Midi.Events.ChannelEvents.ChannelAftertouchEvent"/>.</returns>
		public override string ToString()
		{
			return "ChannelAftertouchEvent(" + base.ToString() +
					", aftertouch_value: " + aftertouch_value + ")";
		}
	}
}

namespace Midi.Events.ChannelEvents
{
	/// <summary>
	/// `ControllerEvent` - Less frequently used than NoteOnEvents and NoteOffEvents, few CASIO models sent
	/// many ControllerEvents. <see cref="Midi.Events.ChannelEvents.NoteOnEvent"/> and
	/// <see cref="Midi.Events.ChannelEvents.NoteOffEvent"/> are the only required events.
	/// </summary>
	public sealed class ControllerEvent : ChannelEvent
	{
		/// <summary>
		/// This aliases parameter_1, while controller_value aliases parameter_2. The event type is
		/// fixed at 0xB0, and neither value is range-checked.
		/// </summary>
		public byte controller_number
		{
			get{ return parameter_1; }
		}

		public byte controller_value
		{
			get { return parameter_2; }
		}

		///	<summary>
		///	`ControllerEvent` - Less frequently used than `NoteOnEvent`s and `NoteOffEvent`s, few CASIO models sent
		///	many `ControllerEvent`s. `NoteOnEvent` and `NoteOffEvent` are the only required events.
		///	</summary>
		/// <param name="delta_time">Delta time.</param>
		/// <param name="midi_channel">Midi channel.</param>
		/// <param name="controller_number">Controller number.</param>
		/// <param name="controller_value">Controller value.</param>
		public ControllerEvent(int delta_time, byte midi_channel, byte controller_number, byte controller_value)
			: base(delta_time, 0XB0, midi_channel, controller_number, controller_value)
		{
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="Midi.Events.ChannelEvents.ControllerEvent"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="Midi.Events.ChannelEvents.ControllerEvent"/>.</returns>
		public override string ToString()
		{
			return "ControllerEvent(" + base.ToString() +
					", controller_number: " + controller_number +
					", controller_value: " + controller_value + ")";
		}
	}
}

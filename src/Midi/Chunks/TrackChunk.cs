using System.Linq;
using System.Collections.Generic;
using Midi.Events;

namespace Midi.Chunks
{
	/// <summary>
	/// `TrackChunk` - Describes an array of <see cref="Midi.Events.MidiEvent"/>s. All
	/// events that occur in a single track occur in sequential order, however, events
	/// in two different tracks have no relation to one other.
	/// </summary>
	public sealed class TrackChunk : Chunk
	{
		private IEnumerable<MidiEvent> _events;
		/// <summary>
		/// On the first read the events are copied into a ReadOnlyCollection and cached, so a lazy
		/// sequence is enumerated only once. Later reads return that same collection, and the
		/// setter ignores any value.
		/// </summary>
		public IEnumerable<MidiEvent> events
		{
			get{
				if(_events.GetType() == typeof(System.Collections.ObjectModel.ReadOnlyCollection<MidiEvent>)) return _events;
				return _events = _events.ToList().AsReadOnly();
			}
			private set{}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Midi.Chunks.TrackChunk"/> class.
		/// </summary>
		/// <param name="events">Events.</param>
		public TrackChunk(IEnumerable<MidiEvent> events)
			: base("MTrk")
		{
			_events = events;
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="Midi.Chunks.TrackChunk"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="Midi.Chunks.TrackChunk"/>.</returns>
		public override string ToString()
		{
			string event_string = events.Aggregate(string.Empty, (a, b) => a + b + ", ");
			// Strips the trailing ", " (none with no events).
			if (event_string.Length > 0)
				event_string = event_string.Remove(event_string.Length - 2);

			return "TrackChunk(" + base.ToString() + ", events: [" + event_string + "])";
		}
	}
}

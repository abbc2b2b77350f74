using System;

namespace Midi.Chunks
{
	/// <summary>
	/// Header chunk defines useful information about the file: the file format,
	/// the number of tracks, and the timing division.
	/// </summary>
	public sealed class HeaderChunk : Chunk
	{
		/// <summary>
		/// `format_type` - Defines the organization of the file - how many tracks there are,
		/// how they're related, etc. Possible values are:
		/// 0 - single-track file
		/// 1 - multiple track file
		/// 2 - multiple songs file (i.e., a series of type 0 files)
		/// </summary>
		public readonly UInt16 format_type;

		/// <summary>
		/// `time_division` - Interpretation of 
		/// this field depends on the value of the highest bit.
		/// When this bit is clear, the remaining bits specify
		/// the number of delta-time units per quarter note.
		/// </summary>
		public readonly UInt16 time_division;

		/// <summary>
		/// Initializes a new instance of the <see cref="Midi.Chunks.HeaderChunk"/> class.
		/// </summary>
		/// <param name="format_type">Format type.</param>
		/// <param name="time_division">`time_division` - Interpretation of this field depends on the value of the highest bit.
		/// When this bit is clear, the remaining bits specify
		/// the number of delta-time units per quarter note.</param>
		public HeaderChunk(UInt16 format_type, UInt16 time_division)
			: base("MThd")
		{
			// The chunk ID is always "MThd", and the track count is not kept. With the top bit
			// clear, a time_division of 480 makes a delta_time of 240 an eighth note. The
			// top-bit-set interpretation is not decoded here.
			this.format_type = format_type;
			this.time_division = time_division;
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="Midi.Chunks.HeaderChunk"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="Midi.Chunks.HeaderChunk"/>.</returns>
		public override string ToString()
		{
			return "HeaderChunk(" + base.ToString() +
					", format_type: " + format_type +
					", time_division: " + time_division + ")";
		}
	}
}

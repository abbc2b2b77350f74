namespace Midi.Chunks
{
	/// <summary>
	/// Represents a chunk of data in a Midi file. All Midi chunks have
	/// the same general structure, containing <see cref="chunk_ID"/>
	/// and <see cref="chunk_data"/>.
	/// </summary>
	public abstract class Chunk
	{
		/// <summary>
		/// `chunk_ID` - an ASCII 4-character string which identifies the type
		/// of `Chunk` this is. `chunk_ID` must always be 4 bytes in length.
		/// </summary>
		public readonly string chunk_ID; // 4 byte string

		///	<summary>
		/// Initializes a new instance of the <see cref="Midi.Chunks.Chunk"/> class.
		/// </summary>
		/// <param name="chunk_ID">A 4-character string identifying the chunk type.</param>
		public Chunk(string chunk_ID)
		{
			// The ID is stored as given. Nothing here checks the four-character rule, so that is
			// up to the caller.
			this.chunk_ID = chunk_ID;
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="Midi.Chunks.Chunk"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="Midi.Chunks.Chunk"/>.</returns>
		public override string ToString()
		{
			// Subclasses embed this text through base.ToString().
			return "Chunk(chunk_ID: " + chunk_ID + ")";
		}
	}
}

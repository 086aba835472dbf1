using System;

namespace Meldanix.Unity
{
	/// <summary>
	/// Text Search Options for text keyword searches
	/// </summary>
	/// <remarks>
	/// <para>The most restrictive set of options that are possible are the ones
	/// that restrict the hits to the sequence where the case is matched 
	/// AND and an additional flag is set to match on whole words.
	/// 
	/// So options where you only select match case will results in more
	/// returned rows.
	/// </para></remarks>
	[Flags]
	public enum TextSearchOptions
	{
		/// <summary>
		/// Do not use any text search options.  This should be used to determine whether
		/// the non-text search options for keyword search values should be ignored for a free
		/// text search.
		/// </summary>
		None = 0,
		/// <summary>
		/// Causes the case of the characters to matter based on the case given.
		/// For instance "AND" and "and" would not be the same thing with this flag set.
		/// </summary>
		CaseSensitive = 0x1,
		/// <summary>
		/// Causes the system to look for whole words only and not have the word at the start
		/// or end of any other word.
		/// </summary>
		WholeWordMatch = 0x2,
		/// <summary>
		/// Requires the use of * and ? characters in the supplied criteria to match 
		/// the inputs to the document properties.
		/// 
		/// Note: The searches cannot start with a wild card, due to performance reasons.  
		/// Searches such as "*Beef", will be searching for the word beef preceeded by any number
		/// of characters including a space.
		/// </summary>
		UseWildCards = 0x4
	}
}

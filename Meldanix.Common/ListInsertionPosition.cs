using System;

namespace Meldanix.Common
{
	/// <summary>
	/// Enum for Logical controls insertion usage a list position
	/// </summary>
    public enum ListInsertionPosition
    {
		/// <summary>
		/// At the end
		/// </summary>
        End = 0,
		/// <summary>
		/// At the beginning
		/// </summary>
        Beginning = 1,
		/// <summary>
		/// Before the current position
		/// </summary>
        Before = 2,
		/// <summary>
		/// After the current position
		/// </summary>
        After = 3,
        Append = End,
        InsertedAtEnd = End,
        InsertedAtBeginning = Beginning,
        InsertedBeforeSpecifiedItem = Before,
        InsertedAfterSpecifiedItem = After,
    }
}

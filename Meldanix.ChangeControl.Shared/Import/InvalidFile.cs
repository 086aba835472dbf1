/*
 * Names the instance, and the row within it, that carry an invalid file path.
 */
using System;

namespace Meldanix.ChangeControl.Shared.Import
{
	/// <summary>
	/// Represents an invalid filepath. 
	/// </summary>
	public class InvalidFile
	{
		public InvalidFile(Guid parentInstance, Guid parentRow)
		{
			ParentInstance = parentInstance;
			ParentRow = parentRow;
		}

		public Guid ParentInstance { get; }
		public Guid ParentRow { get; }
	}
}

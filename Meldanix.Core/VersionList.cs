using System;
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
	/// <summary>
	/// A collection of the versions of a document.
	/// </summary>
	public class VersionList : DataObjectListBase<Version>
	{
		protected override Version createObject(object tag)
		{
			// A version is made from a rendition, which the list cannot supply.
			throw new NotSupportedException("Versions cannot be created by the list.");
		}
	}
}

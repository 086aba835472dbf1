/*
 * Holds a provider's names and identifiers; FullName builds "Last, First Middle", and an empty
 * MiddleName leaves a trailing space.
 */
using System;

namespace Meldanix.Core.Data
{
	class Provider
	{
		#region Properties

		public string FirstName { get; set; }

		public string LastName { get; set; }

		public string LocationId { get; set; }

		public string LoginName { get; set; }

		public string MiddleName { get; set; }

		public string ProviderId { get; set; }

		public String FullName
		{
			get { return string.Format("{0}, {1} {2}", LastName, FirstName, MiddleName); }
		}

		#endregion
	}
}

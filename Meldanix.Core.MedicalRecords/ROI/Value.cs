/*
 * Defines a value identified only by its numeric ID, so two instances compare equal through
 * IEquatable whenever their IDs match.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;

namespace Meldanix.Core.MedicalRecords.ROI
{
	public class Value : IEquatable<Value>
	{
		public Value()
		{
		}

		public Value(long id)
		{
			ID = id;
		}

		/// <summary>
		/// Gets and Sets The ID.
		/// </summary>
		public long ID { get; set; }

		public bool Equals(Value other)
		{
			// A null argument is reported as not equal instead of throwing.
			if (other == null)
			{
				return false;
			}
			return other.ID == ID;
		}
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords.ROI
{
	/// <summary>
	/// A collection of <see cref="AdHocTemplate" />s.
	/// </summary>
	public class AdHocTemplateList : DataObjectList<AdHocTemplate>
	{
		#region Constructors

		/// <summary>
		/// Initializes a new <see cref="AdHocTemplateList" /> with default values.
		/// </summary>
		public AdHocTemplateList()
		{
		}
		#endregion
	}
}

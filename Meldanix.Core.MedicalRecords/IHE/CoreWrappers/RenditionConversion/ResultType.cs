/*
 * Declares a public enum, backed by long, for the outcome of a rendition conversion.
 */
using System;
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
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.CoreWrappers.RenditionConversion
{
	public enum ResultType : long
	{
		/// <summary>
		/// Unknown is set to zero, so a default-initialized ResultType reads as Unknown. The
		/// remaining members follow as Failure 1, Successful 2 and NotAnImage 3.
		/// </summary>
		Unknown = 0,
		Failure,
		Successful,
		NotAnImage
	}
}

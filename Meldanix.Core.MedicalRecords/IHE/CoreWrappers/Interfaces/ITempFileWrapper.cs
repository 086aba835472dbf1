/*
 * Declares a public handle on a temporary file that exposes its path and is IDisposable.
 * IConversionResult lends one of these out and keeps its disposal for itself.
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

namespace Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces
{
	public interface ITempFileWrapper : IDisposable
	{
		string FilePath { get; }
	}
}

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
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.CoreWrappers.RenditionConversion
{
	/// <summary>
	/// Owns the temporary file, so it must be disposed to release it.
	/// </summary>
	public interface IConversionResult : IDisposable
	{
		/// <summary>
		/// The Result of a Conversion Attempt
		/// </summary>
		ResultType Result { get; }

		/// <summary>
		/// The File that was generated as a result of the Conversion. If the Result is Successful then
		/// this will return a temp file. Do not Dispose of the returned TempFile, instead think of it
		/// as a resource being lent to you. When you are finished using it then call Dispose on the
		/// ConversionResult to properly release it from memory.
		/// </summary>
		ITempFileWrapper TempFile { get; }
	}
}

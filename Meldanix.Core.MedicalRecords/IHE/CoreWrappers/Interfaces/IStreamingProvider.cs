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
using System.IO;

namespace Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces
{
	/// <summary>
	/// Provides methods to set up files and access their locations on the network
	/// </summary>
	public interface IStreamingProvider
	{
		/// <summary>
		/// Streamed files are addressed by a GUID string returned from SetupStreamedFile.
		/// </summary>
		Common.Core.MedicalRecords.IHE.Model.Interfaces.IHashSize GetHashSizeFromStreamedFile(string guid);
		Stream GetStream(string guid);
		string SetupStreamedFile(Stream stream);
		/// <summary>
		/// Returns whether removal succeeded.
		/// </summary>
		bool RemoveFile(string guid);
	}
}

/*
 * Pairs a long file type ID with its name.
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
namespace Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces
{
	/// <summary>
	/// File type ID paired with its name.
	/// </summary>
	public interface IFileTypeWrapper
	{
		/// <summary>
		/// Same kind of long ID as the FileTypeID carried by ICoreRenditionWrapper and
		/// IStorageProperties.
		/// </summary>
		long ID { get; }
		string Name { get; }
	}
}

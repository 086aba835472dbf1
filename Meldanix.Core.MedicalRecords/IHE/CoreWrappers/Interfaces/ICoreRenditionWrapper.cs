/*
 * Declares a public, read-only view of one document rendition: its ID, file type, revision,
 * extensions and multi-file flag. It also hands out an IRenditionConverter for the rendition and
 * reports whether image page data has changed.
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
	public interface ICoreRenditionWrapper
	{
		long ID { get; }
		long FileTypeID { get; }
		bool HasMultipleFiles { get; }
		string FileExtension { get; }
		string FileTypeExtension { get; }
		long RevisionID { get; }
		IRenditionConverter GetRenditionConverter();
		bool HasImagePageDataChanged();
	}
}

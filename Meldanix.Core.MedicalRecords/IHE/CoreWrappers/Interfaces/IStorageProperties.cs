/*
 * Declares a public, read-only set of values used to store a document: keyword data, file type and
 * document type IDs, document date and file extension.
 */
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
using Meldanix.Common.Core.Keywords;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces
{
	public interface IStorageProperties
	{
		IEnumerable<IKeywordData> KeywordData { get; }
		long FileTypeID { get; }
		long DocumentTypeID { get; }
		DateTime DocumentDate { get; }
		string FileExtension { get; }
	}
}

/*
 * Declares a public facade over core services: license checks by product code, keyword creation,
 * customer number, legacy key generation, and loading documents and file types. Both load methods
 * take an IDataAccessRoot, so they run against whatever data access context the caller supplies.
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
	public interface ICoreWrapper
	{
		bool IsLicensed(Meldanix.ServerProductCode code);
		Common.Core.Keywords.Keyword CreateKeyword(IKeywordData keywordData);
		long GetCustomerNumber();
		long GenerateLegacyKey(FenteLor.LegacyKeys key);
		ICoreDocumentWrapper LoadDocument(Data.Interfaces.IDataAccessRoot root, long documentID);
		IFileTypeWrapper LoadFileType(Data.Interfaces.IDataAccessRoot root, long fileTypeID);
	}
}

/*
 * Declares public rendition conversion steps. ConvertImagesToMultiPageTiff produces an
 * IConversionResult, and OverwriteRendition or StoreConversionAsRevision takes that result and
 * returns a rendition wrapper.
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
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.RenditionConversion;

namespace Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces
{
	/// <summary>
	/// Provides methods to convert documents and manage revisions
	/// </summary>
	public interface IRenditionConverter
	{
		/// <summary>
		/// The returned IConversionResult is IDisposable and lends out its temp file. The caller
		/// should dispose it only after one of the store methods has used it.
		/// </summary>
		IConversionResult ConvertImagesToMultiPageTiff(Data.Interfaces.IDataAccessRoot root);
		ICoreRenditionWrapper OverwriteRendition(Data.Interfaces.IDataAccessRoot root, IConversionResult conversionResult);
		ICoreRenditionWrapper StoreConversionAsRevision(Data.Interfaces.IDataAccessRoot root, IConversionResult conversionResult);
	}
}

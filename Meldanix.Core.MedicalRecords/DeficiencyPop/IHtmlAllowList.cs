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

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
	/// <summary>
	/// Contains functions pertaining to HTML allow list insertion and retrieval.
	/// </summary>
	public interface IHtmlAllowList
	{
		/// <summary>
		/// Stores the HTML tags and attributes said in a converted document's stream.
		/// </summary>
		/// <param name="convertedDocumentStream">The converted stream in memory.</param>
		void SaveHtmlToAllowList(Stream convertedDocumentStream);
	}
}

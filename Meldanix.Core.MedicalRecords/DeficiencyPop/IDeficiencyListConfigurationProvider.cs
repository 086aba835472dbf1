/*
 * Declares a disposable internal provider of display and sort column settings for a deficiency
 * list. It has methods to update widths and sort columns and to sort deficiencies. Because it is
 * IDisposable, its owner must dispose it when done.
 */
using System.Linq;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.Core.Healthcare;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
	internal interface IDeficiencyListConfigurationProvider : IDisposable
	{
		DisplayColumnCollection DisplayColumns { get; }
		SortColumnList SortColumns { get; }

		/// <summary>
		/// Returns a DisplayColumnCollection, so the caller gets back the column set for the given
		/// UI context after the width update.
		/// </summary>
		DisplayColumnCollection UpdateColumnWidths(UIContextType uiContext, string columnWidths);
		void UpdateSortColumns(SortColumnList sortColumns);
		/// <summary>
		/// Returns an IReadOnlyCollection rather than an IEnumerable, so the caller gets a result
		/// with a known Count.
		/// </summary>
		IReadOnlyCollection<IDeficiencyPopDeficiency> SortDeficiencies(IEnumerable<IDeficiencyPopDeficiency> deficiencies);
	}
}

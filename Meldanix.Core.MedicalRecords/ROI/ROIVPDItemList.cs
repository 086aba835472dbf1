using System;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.Legacy;
using Meldanix.Common;
using Meldanix.Common.MedicalRecords.ROI;

namespace Meldanix.Core.MedicalRecords.ROI
{
	/// <summary>
	/// Filters the queue by chart authorization and document security.
	/// </summary>
	public class ROIVPDItemList : DataObjectList<ROIVPDItem>
	{
		// <summary>
		// Overrides the document security for chart documents.
		// </summary>
		// <param name="session">The <see cref="T:Meldanix.Core.MedicalRecords.ROI.Session" />.</param>
		internal void OverrideDocumentSecurityForChartDocuments(Session session)
		{
			// Each chart is loaded once even when many queued documents share it, and charts the
			// user is not authorized for are dropped before any override is granted.
			var charts = Chart.GetChartsNoMRControlSys(session, this.Select(d => d.ChartID).Distinct());
			charts.FilterROIAuthorizedCharts(session);
			foreach (var chart in charts)
			{
				// The UI preference is looked up lazily, once per chart, and only when the chart
				// has queued documents.
				UIPreference uiP = null;
				// Cleared types are tracked per chart, since the preference used depends on the
				// chart's facility.
				var clearedDocTypeIDs = new HashSet<long>();
				this.Where(i => i.ChartID == chart.ID)
				.Action(item =>
				{
					//first load the UI pref per chart
					if (uiP == null)
						uiP = UIPreference.GetUIPreferences(session.DataSourceName).FindForFacilityID(chart.FacilityNumber);
					//next check to see if the doc type has been cleared yet.  otherwise
					//check the UIP dependency's. 
					if (clearedDocTypeIDs.Contains(item.DocumentTypeID) ||
						UITabXDocumentType.IsDocumentTypeInaccessibleToUser(session, uiP, item.DocumentTypeID) == false)
					{
						// Later documents of a cleared type skip the inaccessibility check for
						// this chart.
						clearedDocTypeIDs.Add(item.DocumentTypeID);
						//override sdp for the doc
						var overridePrivForPage = session.Security.OverrideDocumentPrivilegeChecks(item.ID, DocumentPrivilege.View);
						//keep a refrence to the override
						session.Security.AddKeyToSecurityMapList(overridePrivForPage);
					}
				});
			}
		}

		// <summary>
		// Gets the authorized VPD items.
		// </summary>
		// <param name="session">The <see cref="T:Meldanix.Core.MedicalRecords.ROI.Session" />.</param>
		// <param name="documentsFiltered">if set to <c>true</c> [documents filtered].</param>
		internal ROIVPDItemList GetAuthorizedItems(Session session, out bool documentsFiltered)
		{
			// Set true whenever at least one queued document is dropped; false for an empty queue.
			documentsFiltered = false;
			var authItems = new ROIVPDItemList();
			if (this.HasItems())
			{
				var authorized = new HashSet<long>();
				// Only documents without an override need the document query; overridden ones are
				// accepted as they are.
				var docIDsVPSF = this.Where(d => session.Security.IsDocumentPrivilegeOverridden(d.ID, DocumentPrivilege.View) == false)
								.Select(d => d.ID);

				if (docIDsVPSF.HasItems())
				{
					var docQry = new DocumentQuery(session);
					docQry.AddIDList(docIDsVPSF);
					using (var docs = docQry.Execute())
					{
						// A document counts as authorized only if the query, run under this
						// session, returns it.
						authorized.AddRange(docs.Cast<Document>().Select(d => d.ID));
					}
				}
				// Items keep their original queue order in the result.
				foreach (var item in this)
				{
					if (session.Security.IsDocumentPrivilegeOverridden(item.ID, DocumentPrivilege.View) ||
						authorized.Contains(item.ID))
					{
						authItems.Add(item);
					}
					else
						documentsFiltered = true;
				}
			}
			return authItems;
		}
	}
}

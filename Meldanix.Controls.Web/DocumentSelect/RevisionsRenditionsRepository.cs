/*
 * Runs a revision or rendition query for one document through ApiServices and returns its grid
 * data. Any failure is logged, and an empty DataSource is returned instead.
 */
using Meldanix.Applications.Web.Controls.DataGrid;
using Meldanix.Common.Core;
using Meldanix.Logging;
using System;

namespace Meldanix.Controls.Web.DocumentSelect
{
	internal static class RevisionsRenditionsRepository
	{
		#region Internal Static Methods

		public static DataSource GetResults(long documentID, bool versionsOnly, string fullTextHitDetails)
		{
			DataSource dataSource = new DataSource();

			try
			{
				// IDs of zero or below skip the query, so the caller gets the empty data source
				// without a service call.
				if (documentID > 0)
				{
					var documentQueryExecuteContract = new RevisionRenditionDocQueryExecuteContract()
					{
						DocumentID = documentID,
						VersionOnly = versionsOnly,
						FullTextHitDetails = fullTextHitDetails
					};

					dataSource = ApiServices.RevisionsRenditions.RevisionRendition.Execute(documentQueryExecuteContract);
				}
			}
			catch (Exception ex)
			{
				ErrorViewerWriter.Write(ex); // default category
			}

			return dataSource;
		}
		#endregion
	}
}

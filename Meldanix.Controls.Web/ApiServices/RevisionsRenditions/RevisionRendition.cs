using System;
using System.Collections;
using System.Collections.Generic;

using Meldanix.Applications.Web;
using Meldanix.Applications.Web.Controls.DataGrid;
using Meldanix.Controls.Web.DocumentSelect;
using Meldanix.Public;
using Meldanix.Types;

namespace Meldanix.Controls.Web.ApiServices.RevisionsRenditions
{
    /// <summary>
    /// Lists a document's revisions and renditions, or only its versions, for the revisions and
    /// renditions grid, through the document services (Core\Document\GetRevisionsAndVersionsInfo
    /// and GetVersionInfo): the columns the server chose for the user's rights and one row a
    /// rendition or version, with every value the server sent for it.
    /// </summary>
    internal static class RevisionRendition
    {
        private const string RevisionsMethod = @"Core\Document\GetRevisionsAndVersionsInfo";
        private const string VersionsMethod = @"Core\Document\GetVersionInfo";

        // The services send these values as epoch numbers (null when a rendition has no date).
        private static readonly HashSet<string> DateKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "date", "releaseDate" };

        public static DataSource Execute(RevisionRenditionDocQueryExecuteContract contract)
        {
            IRequest request = MeldanixWebUtility.SoaAccessor.Instance.CreateRequest("CANVAS", contract.VersionOnly ? VersionsMethod : RevisionsMethod);
            request.AddParameter("DocumentId", contract.DocumentID);

            IResponse response = MeldanixWebUtility.SoaAccessor.Instance.ExecuteRequest(request);

            ElementList columns = response.Parameters.AccessList("displaycolumns") as ElementList;
            ElementList rows = response.Parameters.AccessList(contract.VersionOnly ? "versionList" : "revisionList") as ElementList;

            DataSource dataSource = new DataSource();
            if (columns != null)
            {
                foreach (Element displayColumn in columns)
                {
                    // The headings come localized from the server; widths are in pixels.
                    string key = displayColumn.GetRequestProperty("name", string.Empty);
                    Column column = new Column
                    {
                        key = key,
                        headerText = displayColumn.GetRequestProperty("label", string.Empty),
                        width = displayColumn.GetRequestProperty("width", 0L) + "px"
                    };
                    column.SetDataType(DateKeys.Contains(key) ? DataType.Date : DataType.String);
                    dataSource.columns.Add(column);
                }
            }

            if (rows != null)
            {
                foreach (Element item in rows)
                {
                    Dictionary<string, object> row = new Dictionary<string, object>();
                    foreach (DictionaryEntry value in item.Properties)
                    {
                        string key = Convert.ToString(value.Key);
                        row[key] = DateKeys.Contains(key) && value.Value != null
                            ? (object)Utility.EpochToDateTime(Convert.ToInt64(value.Value))
                            : value.Value;
                    }
                    dataSource.rows.Add(row);
                }
            }

            return dataSource;
        }
    }
}

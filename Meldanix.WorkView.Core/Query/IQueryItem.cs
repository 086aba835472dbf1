using System.Collections.Generic;
using Meldanix.Data.Legacy;
using Meldanix.Data;

namespace Meldanix.WorkView.Core.Query
{
    internal interface IQueryItem
    {
        /// <summary>
        /// Data addresses of the selected columns, one per queried column.
        /// </summary>
        List<string> ColumnDataAddresses { get; }
        Join MeldanixDataJoin { get; }
        /// <summary>
        /// True when the query spans more than the main table and the join must be used.
        /// </summary>
        bool IsJoin { get; }
        IQueryJoinTable QueryMainTable { get; }
        TableDefinition TableDef { get; set; }

       // A nested dictionary of:  Key = the OdbcExternalKey address being queried and
        //Value = a list of attribute ids that need to be checked to see if they are
        //related external attributes in the case of external object editor views. In the case of anything
        //except settings based editor views and mobile views, this dictionary will be blank, because
        //if a class that is a descendant in an odbcConnectionSetting based heirarchy (in other words doesn't
        //inherit fromm a normal class) is queried, then it should not return any related objects.  
        Dictionary<string, List<long>> MapOfEditorViewRelatedOdbcExternalAttributeIds { get; }
    }
}

using System.Collections.Generic;
using Meldanix.Common.Canvas;

namespace Meldanix.Workflow.Core.WorkItemQuery.Entity.CoreQuery
{
    /// <summary>
    /// Provides an interface for a Table object that contains information needed for the column search criteria
    /// </summary>
    public interface ITableInfo
    {
        /// <summary>
        /// The Alias by which the table being used is known.  
        /// Sometimes will be the same as TableName, othertimes it could be different
        /// </summary>
        string Alias { get; }

        /// <summary>
        /// The unaliased name of the table that is being used for the column information.
        /// </summary>
        string TableName { get; }

        /// <summary>
        /// DisplayColumns based on their column names
        /// </summary>
        IDictionary<string, DisplayColumn> ColumnNamesToDisplayColumns { get; }
    }
}

/*
 * Runs every template block in list order against the same source object; Execute is virtual so a
 * derived list can change that.
 */
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.WorkView.Core.Query;

namespace Meldanix.WorkView.Core.ReportProcessor
{
    #region Template/Variable Parsing

    internal class TemplateBlockList : List<TemplateBlock>
    {
        internal virtual void Execute(object sourceObject)
        {
            foreach (TemplateBlock block in this)
            {
                block.Execute(sourceObject);
            }
        }
    }
    #endregion
}

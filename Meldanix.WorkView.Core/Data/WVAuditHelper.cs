/*
 * Writes a success audit entry for an auditable item through an AuditLogger built on the WorkView
 * logger. The logger's callbacks copy the item's log data into the message and persist it by
 * calling the item's insert.
 */
using Meldanix.Common;
using Meldanix.Logging.Audit;
using Meldanix.WorkView.Data;
using System.Collections.Generic;

namespace Meldanix.WorkView.Core.Data;

#nullable enable
/// <summary>
/// Implementation of <see cref="IAuditHelper"/>
/// </summary>
internal class WVAuditHelper : IAuditHelper
{
    private readonly IWorkViewUtility _workViewUtility;
    public WVAuditHelper(IWorkViewUtility workViewUtility)
    {
        Guard.VerifyArgumentNotNull(workViewUtility, nameof(workViewUtility));
        _workViewUtility = workViewUtility;
    }
    public void Save(IAuditable auditable)
    {
        Guard.VerifyArgumentNotNull(auditable, nameof(auditable));
        AuditLogger logger = new(_workViewUtility.GetLogger())
        {
            SaveMessage = m =>
            {
                auditable.InsertData();
            },
            PopulateAuditMessage = (m, o) =>
            {
                // Each log data pair is assigned by key, so a repeated key keeps the last value.
                foreach(KeyValuePair<string, object?> kvp in auditable.GetLogData())
                {
                    m[kvp.Key] = kvp.Value;
                }
            }
        };
        logger.WriteSuccess(logger.CreateAuditMessage(null));
    }
}

/*
 * Reads and writes the folio data that Folio works through: folios by ID or user, the item numbers
 * and user groups of a folio or workflow queue, a queue's icon, and the user groups set on a
 * folio.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Common.Core.Briefcase {
    public interface IFolioDataAccess {
        FenteLor.folio GetFolioDataByID(long id);
        IEnumerable<FenteLor.folio> GetFolioDataByUser(long userID);
        IEnumerable<long> GetItemNumsForFolio(long folioID);
        IEnumerable<long> GetItemNumsForWorkflowQueue(long workflowQueueID);
        long GetWorkflowQueueIcon(long workflowQueueID);
        IEnumerable<IUserGroup> GetWorkflowQueueUserGroups(long workflowQueueID);
        IEnumerable<IUserGroup> GetUserGroupsForFolio(long id);
        void SetFolioUserGroups(long folionum, IEnumerable<IUserGroup> usergroups);
    }
}

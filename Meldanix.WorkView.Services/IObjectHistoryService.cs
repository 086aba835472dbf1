/*
 * Declares what callers need from the object history service: recording attribute changes on a
 * WorkView object as history entries, and reading an object's history back with or without a class
 * id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data;
using FenteLor;
using Meldanix.WorkView;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Core;

namespace Meldanix.WorkView.Services
{
    /// <summary>
    /// The members of ObjectHistoryService that its callers use.
    /// </summary>
    public interface IObjectHistoryService
    {
        /// <summary>
        /// Takes the attribute values from before and after the change; the last flag defaults to
        /// false.
        /// </summary>
        ICoreObjectList<IObjectHistory> SaveChangeHistory(ISession session, IAttributeValueList oldAttributesValues, IAttributeValueList newAttributesValues, IObject wvObject, bool forNotificationReferenceOnly = false);
        ICoreObjectList<IObjectHistory> GetHistoryFor(string dataSourceName, long objectId, long classId);
        ICoreObjectList<IObjectHistory> GetHistoryFor(string dataSourceName, long objectId);
    }
}

using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.WorkView;
using Meldanix.Configuration.Repository.Items.Interfaces;
using static Meldanix.Configuration.Repository.Items.User;
using Meldanix.Configuration.Repository.Items.WorkView.Components;
using FenteLor;
using Meldanix.WorkView;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using rmclass = FenteLor.rmclass;
using rmdisplayobjprops = FenteLor.rmdisplayobjprops;

namespace Meldanix.Configuration.Repository.Items
{
#region WVClass

public partial class WVClass : RepositoryItem<rmclass>,
    IUserGroupAccessWithRights<Meldanix.WorkView.AccessRight>,
    IWVApplicationScope,
    ISupportWorkViewEvents
{
    /// <summary>
    /// Sets the primary screen for the WVClass in a given context asynchronously on the client (see <see cref="GetPrimaryScreenAsync"/>)
    /// </summary>
    /// <param name="contextType">The <see cref="Meldanix.WorkView.ContextType"/> in which to determine the primary screen.</param>
    /// <param name="contextItemID">The <see cref="Meldanix.Common.Core.Configuration.ItemID"/> specific to the contextType</param>
    /// <param name="screenItemID">The <see cref="Meldanix.Common.Core.Configuration.ItemID"/> of the WVScreen to set as the primary screen.</param>
    /// <param name="relatedRepositoryItem">The assoicated repository item, for example a <see cref="WF.DataField"/>. If this is provided, it wll be asked to updated its modified time.</param>
    public async void SetPrimaryScreenAsync(ContextType contextType,
        ItemID contextItemID,
        ItemID screenItemID,
        RepositoryItem relatedRepositoryItem,
        CancellationToken cancellationToken = default(CancellationToken)) {

        List<rmdisplayobjprops> props = GetDataObjects<rmdisplayobjprops>().ToList();

        // At most one props row is expected per context type and context ID. If several match,
        // only the first one is updated.
        var dispObjWithContextProp = props.FirstOrDefault(rmdop => rmdop.contexttype == (long)contextType 
                                                          && rmdop.contextid == contextItemID.DatabaseID);
        
        // If the props don't exist yet, create them
        if (dispObjWithContextProp == null) {
            // The new row takes its class ID from this WVClass. Its screenid is filled in below,
            // so it is never stored half-initialised.
            dispObjWithContextProp = new rmdisplayobjprops {
                classid = this.ID.DatabaseID,
                contextid = contextItemID.DatabaseID,
                contexttype = (long)contextType
            };
            props.Add(dispObjWithContextProp);
        }

        // Determine whether setting screen reference otherwise we will just clear it out
        var screenRefItem = (await GetScreensAsync(cancellationToken).ConfigureAwait(false)).FirstOrDefault(wvscs => wvscs.RMScreenID == screenItemID);
        // A screenItemID that does not match any of this class's screens stores 0, which clears
        // the primary screen for this context and does not fail.
        dispObjWithContextProp.screenid = (screenRefItem?.RMScreenID != null) ? screenRefItem.RMScreenID.DatabaseID : 0;

        // Every rmdisplayobjprops row is removed and the whole list, including rows for other
        // contexts and any newly created row, is added back. The local list is the only copy until
        // AddDataObjects runs.
        RemoveDataObjectsOfType<rmdisplayobjprops>();
        AddDataObjects(props);

        if (relatedRepositoryItem != null) {
            // CancellationToken.None is passed so that once the props are replaced, the change
            // notifications run even if cancellation was requested. Because the method is async
            // void, callers cannot await it, and exceptions are not returned to them.
            await relatedRepositoryItem.OnModifiedAsync(ChangeType.Unknown, null, CancellationToken.None);
        }
        // Skipped while this class is being deleted or is already deleted, so no modified time is
        // recorded on an item that is going away. The related item above is still notified in that
        // case.
        if (!IsDeleted && !IsDeleting) {
            await OnModifiedAsync(ChangeType.Unknown, null, CancellationToken.None);
        }
    }
}
#endregion // WVClass

/// <summary>
/// Helper class for command checkbox info.
/// </summary>
/// <remarks>
/// CheckBox BoolRules are depricated they were to display a checked checkbox with text,
/// This feature is no longer needed in Unity onbase does not support a third state on checkboxes.
/// </remarks>
public class CheckBoxInfo {
    /// <summary>
    /// The label display in unity next to the checkbox
    /// </summary>
    public string Label { get; private set; }
    /// <summary>
    /// The name of the property that the checkbox reads and writes.
    /// </summary>
    public string PropertyName { get; private set; }
    /// <summary>
    /// a boolean switch to enable or disable the checkbox in Unity.
    /// </summary>
    public bool IsEnabled { get; private set; }

    /// <summary>
    /// The values are fixed at construction, since every setter is private.
    /// </summary>
    public CheckBoxInfo(string label, string propertyName, bool isEnabled) {
        Label = label;
        PropertyName = propertyName;
        IsEnabled = isEnabled;
    }
}
}

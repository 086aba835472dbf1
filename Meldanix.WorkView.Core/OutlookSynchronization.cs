using System;
using System.Collections.Generic;

namespace Meldanix.WorkView.Core
{
  /// <summary>
  /// WorkView's Outlook synchronization service manager is used for synchronizing an Outlook Contact with a WorkView Object.
  /// </summary>
  public class OutlookSynchronizationResult : IOutlookSynchronizationResult
  {
    /// <summary>
    /// Describes the action that must be performed to ensure an Outlook Contact and WorkView Object are synchronized.
    /// </summary>
    public OutlookSynchronizationAction Action { get; set; }

    /// <summary>
    /// The Class of the affected Object within WorkView.
    /// </summary>
    public IClass Class { get; set; }

    /// <summary>
    /// The Exception that occurred during the synchronization analysis.
    /// </summary>
    public Exception Exception { get; set; }

    /// <summary>
    /// The ID of the WorkView Object.
    /// </summary>
    public long ObjectID { get; set; }

    /// <summary>
    /// Indicates whether the Outlook Contact has been purged.
    /// </summary>
    public bool Purged { get; set; }

    /// <summary>
    /// Indicates whether the synchronization was successful.
    /// </summary>
    public bool Success { get; set; }

    /// <summary>
    /// Adds a synchronization conflict to the collection of conflicts.
    /// </summary>
    /// <param name="conflict">The conflict to be added.</param>
    public void AddConflict(ISynchronizationConflict conflict)
    {
      _conflicts.Add(conflict);
    }

    /// <summary>
    /// Gets the collection of synchronization conflicts.
    /// </summary>
    public List<ISynchronizationConflict> Conflicts
    {
      get
      {
        return _conflicts;
      }
    }

    private List<ISynchronizationConflict> _conflicts = new List<ISynchronizationConflict>();
  }

  /// <summary>
  /// Provides utilized mechanism to synchronize Outlook entries with WorkView Objects
  /// </summary>
  public class SynchronizationConflict : ISynchronizationConflict
  {
    /// <summary>
    /// Creates a synchronization conflict instance.
    /// </summary>
    /// <param name="type">The synchronization conflict type.</param>
    /// <param name="contact">The optional Outlook contact info.</param>
    /// <param name="obj">The optional WorkView object.</param>
    public SynchronizationConflict(OutlookSynchronizationConflictType type, IOutlookContactInfo contact, IObject obj)
    {
      this.Type = type;
      this.Contact = contact;
      this.Object = obj;
    }

    /// <summary>
    /// The OutlookContact in conflict. Use this Contact to resolve the conflict.
    /// </summary>
    public IOutlookContactInfo Contact { get; private set; }

    /// <summary>
    /// The WorkView Object in conflict. The conflicted Object can be resolved by re-synchronizing using the Outlook Contact.
    /// </summary>
    public IObject Object { get; private set; }

    /// <summary>
    /// Describes the conflict that occurred during synchronization.
    /// </summary>
    public OutlookSynchronizationConflictType Type { get; private set; }
  }
}

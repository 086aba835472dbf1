namespace Meldanix.WorkView
{
    /// <summary>
    /// Contact synchronization against a class: find matching objects for a contact, sync it with
    /// an option to create, verify a synced object, and record the final entry ID and modification
    /// time. Verify takes its revision date as a long, while finalizing takes a DateTime.
    /// </summary>
    public interface IOutlookSynchronizationManager
    {
        void FinalizeContactSynchronization(long objectID, string entryID, System.DateTime lastModificationTime);
        Meldanix.WorkView.IQueryResults GetMatchingContactObjects(Meldanix.WorkView.IClass cls, Meldanix.WorkView.IOutlookContactInfo contact);
        Meldanix.WorkView.IOutlookSynchronizationResult SynchronizeContact(Meldanix.WorkView.IClass cls, Meldanix.WorkView.IOutlookContactInfo contact, bool create);
        Meldanix.WorkView.IOutlookSynchronizationResult VerifyContactSynchronization(long objectID, long revisionDate, Meldanix.WorkView.IOutlookContactInfo verifiedContactValues);
    }
}

/*
 * Holds the document whose discussion threads are requested, plus a thread ID.
 */
namespace Meldanix.Core.Unity.Modules
{
    internal class DiscussionThreadOptions
    {
        internal Document Document { get; set; }

        internal long ThreadID { get; set; }
    }
}

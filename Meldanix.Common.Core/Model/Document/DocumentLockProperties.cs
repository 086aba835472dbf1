/*
 * Stores lock results as keyed values. The two enum properties cast to and from long, so the
 * element holds plain numbers.
 */
namespace Meldanix.Common.Core.Model.Document
{
    /// <summary>
    /// Whether the viewer got the document's lock, and if not who holds it and whether to say so.
    /// </summary>
    public class DocumentLockProperties : ModelBase
    {
        public DocumentLockProperties()
        {
        }
        public DocumentLockProperties(Meldanix.Types.Element e)
            : base(e)
        {
        }
        public bool LockAcquired
        {
            get { return GetValue<bool>("LockAcquired"); }
            set { SetValue("LockAcquired", value); }
        }
        public bool DisplayLockMessage
        {
            get { return GetValue<bool>("DisplayLockMessage"); }
            set { SetValue("DisplayLockMessage", value); }
        }
        public Meldanix.DocumentLock LockType
        {
            // LockType is stored as a long, and the getter casts the stored number to
            // Meldanix.DocumentLock, so a number outside the enum's named values still comes back
            // as that enum type.
            get { return (Meldanix.DocumentLock)GetValue<long>("LockType"); }
            set { SetValue("LockType", (long)value); }
        }
        public Meldanix.DocLockLockTypes DocLockLockType
        {
            // DocLockLockType makes the same long round trip, under its own key separate from
            // LockType.
            get { return (Meldanix.DocLockLockTypes)GetValue<long>("DocLockLockType"); }
            set { SetValue("DocLockLockType", (long)value); }
        }
        public string UserWithLock
        {
            get { return GetValue<string>("UserWithLock"); }
            set { SetValue("UserWithLock", value); }
        }
        /// <summary>
        /// CurrentUserHasLock is kept apart from LockAcquired, and neither is computed from the
        /// other.
        /// </summary>
        public bool CurrentUserHasLock
        {
            get { return GetValue<bool>("CurrentUserHasLock"); }
            set { SetValue("CurrentUserHasLock", value); }
        }
    }
}

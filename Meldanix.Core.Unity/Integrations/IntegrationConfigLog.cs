/*
 * Writes configuration audit entries for Integrations through the session's audit system: one
 * entry type for creation and one for each tracked property change. Each entry is saved
 * immediately and its id is returned as a LongId. LogChange compares an original Integration with
 * a result and writes one entry for each of the four tracked properties that differs. Description
 * and LastModifiedTime changes therefore produce no entries.
 */
using System;
using System.Collections.Generic;
using Meldanix.Core.Unity.Utilities;

namespace Meldanix.Core.Unity.Integrations
{
    internal class IntegrationConfigLog
    {
        private readonly Session _session;

        private Session Session =>
            _session;

        public IntegrationConfigLog(Session session)
        {
            _session = session;
        }

        public LongId LogCreated(Integration result)
        {
            // The entry is saved before its id is read, so the returned LongId refers to the
            // stored record.
            var entry = Core.Audit.AuditEntry.NewEntry<LogConfigItem.IntegrationCreated>(this.Session);
            entry.Integration = result;
            entry.Save();
            return new LongId(entry.Id);
        }

        public ICollection<LongId> LogChange(Integration original, Integration result)
        {
            // Entry ids are appended in a fixed order: name, status, owner, identity name. The
            // list is empty when none of these properties differ.
            var logged = new List<LongId>();

            // Name is compared with current-culture rules and IdentityName ordinally. Two names
            // that are culturally equal but differ in code units log no name change, while the
            // same difference in identity names does.
            if (!String.Equals(original.Name, result.Name, StringComparison.CurrentCulture))
            {
                logged.Add(LogDisplayNameChange(original, result));
            }

            if (original.Status != result.Status)
            {
                logged.Add(LogStatusChange(original, result));
            }

            // object.Equals treats two null owners as equal and a null and non-null owner as
            // different; otherwise UserInfo's own Equals decides.
            if (!Equals(original.Owner, result.Owner))
            {
                logged.Add(LogOwnerChange(original, result));
            }

            if (!String.Equals(original.IdentityName, result.IdentityName, StringComparison.Ordinal))
            {
                logged.Add(LogIdentityNameChange(original, result));
            }

            return logged;
        }

        /// <summary>
        /// Only the old value is stored on the entry; the new value is carried by the result
        /// Integration attached to it.
        /// </summary>
        public LongId LogDisplayNameChange(Integration original, Integration result)
        {
            var entry = Core.Audit.AuditEntry.NewEntry<LogConfigItem.IntegrationNameChanged>(this.Session);
            entry.Integration = result;
            entry.OldName = original.Name;
            entry.Save();
            return new LongId(entry.Id);
        }

        public LongId LogStatusChange(Integration original, Integration result)
        {
            var entry = Core.Audit.AuditEntry.NewEntry<LogConfigItem.IntegrationStatusChanged>(this.Session);
            entry.Integration = result;
            entry.OldStatus = original.Status;
            entry.Save();
            return new LongId(entry.Id);
        }

        public LongId LogOwnerChange(Integration original, Integration result)
        {
            var entry = Core.Audit.AuditEntry.NewEntry<LogConfigItem.IntegrationOwnerChanged>(this.Session);
            entry.Integration = result;
            entry.OldOwner = original.Owner;
            entry.Save();
            return new LongId(entry.Id);
        }

        public LongId LogIdentityNameChange(Integration original, Integration result)
        {
            var entry = Core.Audit.AuditEntry.NewEntry<LogConfigItem.IntegrationIdentityNameChanged>(this.Session);
            entry.Integration = result;
            entry.OldIdentityName = original.IdentityName;
            entry.Save();
            return new LongId(entry.Id);
        }
    }
}

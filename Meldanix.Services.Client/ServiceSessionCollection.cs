using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Services.Client
{
    /// <summary>
    /// The sessions shared by the client processes of one logon. Session IDs are compared without
    /// case.
    /// </summary>
    public class ServiceSessionCollection : List<ServiceSession>
    {
        public ServiceSession FindSessionBySessionId(string sessionId)
        {
            return this.FirstOrDefault(s => string.Equals(s.SessionID, sessionId, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Finds the session the process uses, counting a COM host's child (the negative ID) too.
        /// </summary>
        public ServiceSession FindSessionByPid(int pid)
        {
            return this.FirstOrDefault(s => s.PidList.Contains(pid) || s.PidList.Contains(-pid));
        }

        /// <summary>
        /// Replaces the entry with the same session ID by the given session; false when there is
        /// none.
        /// </summary>
        public bool FindSessionAndUpdate(ServiceSession session)
        {
            int index = FindIndex(s => string.Equals(s.SessionID, session.SessionID, StringComparison.OrdinalIgnoreCase));
            if (index < 0)
            {
                return false;
            }
            foreach (int pid in this[index].PidList)
            {
                if (!session.PidList.Contains(pid))
                {
                    session.PidList.Add(pid);
                }
            }
            this[index] = session;
            return true;
        }

        /// <summary>Removes every entry with the session ID; true when one was removed.</summary>
        public bool RemoveBySession(string sessionId)
        {
            return RemoveAll(s => string.Equals(s.SessionID, sessionId, StringComparison.OrdinalIgnoreCase)) > 0;
        }

        /// <summary>
        /// Takes the process off every session, and drops the sessions no process uses any more.
        /// </summary>
        public void CleanUpSessions(int pid)
        {
            foreach (ServiceSession session in this)
            {
                session.PidList.RemoveAll(p => p == pid || p == -pid);
            }
            RemoveAll(s => s.PidList.Count == 0);
        }
    }
}

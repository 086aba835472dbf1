/*
 * Script hooks are unavailable in Briefcase, and the constructor throws NotImplementedException.
 * Every constructor, including one in a derived class, chains to it, so no instance can exist and
 * the virtual getters below are never reached at run time.
 */
using System;

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// Placeholder for script hooks, which are not supported in Briefcase.
    /// </summary>
    public class ScriptHook
    {
        public ScriptHook()
        {
            throw new NotImplementedException( "Script Hooks are not supported in Briefcase." );
        }

        public virtual long UnityOperatorID
        {
            get
            {
                // Each getter throws the same message as the constructor.
                throw new NotImplementedException( "Script Hooks are not supported in Briefcase." );
            }
        }

        public virtual long KeyKeyType
        {
            get
            {
                throw new NotImplementedException( "Script Hooks are not supported in Briefcase." );
            }
        }

        public virtual long SequenceNumber
        {
            get
            {
                throw new NotImplementedException( "Script Hooks are not supported in Briefcase." );
            }
        }
    }
}

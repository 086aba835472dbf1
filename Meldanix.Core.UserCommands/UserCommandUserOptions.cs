using System;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.UserCommands
{
    /// <summary>
    /// Represents a set of user options for a given UserCommand.
    /// </summary>
    public class UserCommandUserOptions : DataObjectContainer<usercmduseroptions>
    {
        /// <summary>
        /// Bit 0x01 of the flags column is the shortcut flag; other bits are left unchanged when it
        /// is set or cleared.
        /// </summary>
        [Flags]
        private enum Flags
        {
            DisplayShortcut = 0x01
        }
        public UserCommandUserOptions()
            : base()
        {
        }

        public UserCommandUserOptions(usercmduseroptions dbobj)
            : base(dbobj)
        {
        }

        /// <summary>
        /// The ID of the user for whom we are applying these optiones.
        /// </summary>
        public long UserID 
        {
            get { return this.dataObject.usernum; }
            set { this.dataObject.usernum = value; }
        }

        /// <summary>
        /// The type of command for which this option has been defined.
        /// </summary>
        public Common.Core.Enumerations.UserCommandType CommandType
        {
            // The stored long is cast straight to the enum; unknown numbers pass through
            // unchanged.
            get { return (Common.Core.Enumerations.UserCommandType)this.dataObject.usercmdtype; }
            set { this.dataObject.usercmdtype = (long)value; }
        }

        /// <summary>
        /// The unique task ID for this task.
        /// </summary>
        public long TaskID
        {
            get { return this.dataObject.usercmdnum; }
            set { this.dataObject.usercmdnum = value; }
        }

        /// <summary>
        /// The sequence number for the display of this set of options.
        /// </summary>
        public long SequenceNum
        {
            get { return this.dataObject.seqnum; }
            set { this.dataObject.seqnum = value; }
        }

        /// <summary>
        /// The ID of the context for which we are applying this option.
        /// </summary>
        public long ContextID
        {
            get { return this.dataObject.contextid; }
            set { this.dataObject.contextid = value; }
        }

        /// <summary>
        /// The context type for which we are applying this option.
        /// </summary>
        public Common.Core.Enumerations.UserCommandContextType ContextType
        {
            get { return (Common.Core.Enumerations.UserCommandContextType)this.dataObject.contexttype; }
            set { this.dataObject.contexttype = (long)value; }
        }

        /// <summary>
        /// Indicates whether or not this task should be displayed as a shortcut on the opening window in the client.
        /// </summary>
        public bool IsShortcut
        {
            get { return Meldanix.Common.FlagUtility.IsFlagSet(this.dataObject.flags, Flags.DisplayShortcut); }
            set { this.dataObject.flags = Meldanix.Common.FlagUtility.SetFlag(this.dataObject.flags, Flags.DisplayShortcut, value); }
        }
    }

    /// <summary>
    /// The list of options that SaveCommandOptions stamps and saves together for one context.
    /// </summary>
    public class UserCommandUserOptionsList : DataObjectList<UserCommandUserOptions>
    {
        public UserCommandUserOptionsList()
            : base()
        {
        }
    }
}

/*
 * Wraps one keyword-type link row that is either an actionxkeytype or a rulexkeytype and gives
 * both the same read-only shape. Each property checks the row's exact runtime type on every read
 * and takes the action branch only for actionxkeytype; any other type is read as rulexkeytype. The
 * keyword type itself is looked up by ID in the list for the container's data source, and the raw
 * flags are decoded through Options.
 */
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using FenteLor;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using System;

namespace Meldanix.Workflow.Core
{
    public class ActionOrRulexKeywordType<T> : CoreDataObjectContainerDataSourceBased<T>, IActionOrRulexKeywordType where T : DataObject, IDataLoadable, IDataState, new()
    {
        public ActionOrRulexKeywordType()
        {
        }

        /// <summary>
        /// Stores the given row as the data object that every property reads.
        /// </summary>
        public ActionOrRulexKeywordType(T dbobj)
        {
            Guard.DoNotVerify(dbobj);
            base.dataObject = dbobj;
        }

        public long ID
        {
            get
            {
                // This is an exact type match, so a subclass of actionxkeytype would take the
                // rulexkeytype branch.
                if (dataObject.GetType() == typeof(actionxkeytype))
                {
                    return (dataObject as actionxkeytype).actionnum;
                }
                return (dataObject as rulexkeytype).rulenum;
            }
        }

        public long KeywordTypeID
        {
            get
            {
                if (dataObject.GetType() == typeof(actionxkeytype))
                {
                    return (dataObject as actionxkeytype).keytypenum;
                }
                return (dataObject as rulexkeytype).keytypenum;
            }
        }

        /// <summary>
        /// Looked up on each read rather than cached.
        /// </summary>
        public KeywordType KeywordType => KeywordType.GetKeywordTypes(base.DataSourceName).Find(KeywordTypeID);

        IKeywordType IActionOrRulexKeywordType.KeywordType => KeywordType.GetKeywordTypes(base.DataSourceName).Find(KeywordTypeID);

        public string KeyValueChar
        {
            get
            {
                if (dataObject.GetType() == typeof(actionxkeytype))
                {
                    return (dataObject as actionxkeytype).keyvaluechar;
                }
                return (dataObject as rulexkeytype).keyvaluechar;
            }
        }

        public bool UseOr => (Flags & Options.UseOr) != 0;

        /// <summary>
        /// Actions keep this as a flag bit, while rules encode it as notblank equal to 2.
        /// </summary>
        public bool SecondSet
        {
            get
            {
                if (dataObject.GetType() == typeof(actionxkeytype))
                {
                    return (Flags & Options.SecondSet) != 0;
                }
                return (dataObject as rulexkeytype).notblank == 2;
            }
        }

        public long NotBlank => (dataObject as rulexkeytype).notblank;

        private Options Flags
        {
            get
            {
                if (dataObject.GetType() == typeof(actionxkeytype))
                {
                    return (Options)(dataObject as actionxkeytype).flags;
                }
                return (Options)(dataObject as rulexkeytype).flags;
            }
        }

        [Flags]
        public enum Options : long
        {
            UseOr = 1L,
            /// <summary>
            /// int.MinValue widens to the long -2147483648, so this mask covers bit 31 and every
            /// higher bit; any flags value with one of those bits set reads as SecondSet.
            /// </summary>
            SecondSet = int.MinValue
        }
    }
}

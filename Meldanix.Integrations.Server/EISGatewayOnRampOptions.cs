/*
 * Wraps one on-ramp options row for a gateway operation, exposing its columns and flag bits as
 * read-only properties and adding a link back to an operation. GetEISWebprojectDetails attaches at
 * most one of these to each operation, matched by OperationNum. MessageItemTypeID is the one
 * derived value: it uses the linked operation's object id only when the row names an operation and
 * an operation has been set, and otherwise falls back to the row's default item type.
 */
using System;

using Meldanix.Configuration.Repository;
using Meldanix.Core.ERS;
using Meldanix.Core;
using Meldanix.Common;

using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using FenteLor;

namespace Meldanix.Integrations.Server
{
    #region EISGatewayOnRampOptions

    public class EISGatewayOnRampOptions : DataObjectContainer<eisgwonrampoptions>, IDataIndexedById, ICoreObjectIndexedById
    {
        #region constructors
        public EISGatewayOnRampOptions() : base() { }

        public EISGatewayOnRampOptions(eisgwonrampoptions onrampOptionsDataObject) : base(onrampOptionsDataObject){}

        #endregion
        #region public properties

        public long ID
        {
            get { return base.dataObject.eisonrampoptnsnum; }
        }

        public string Name
        {
            get { return base.dataObject.onrampname; }
        }

        public long OperationNum
        {
            get { return base.dataObject.eisgwoperationnum; }
        }

        public bool IsSystemEvent
        {
            // Each flag property tests one bit of the same flags column, so any combination of
            // them can be true at once.
            get { return base.dataObject.flags.IsFlagSet(EISGWOnRampFlags.OnRampIsSystemEvent); }
        }

        public bool IsMsgPropertiesSupported
        {
            get { return base.dataObject.flags.IsFlagSet(EISGWOnRampFlags.MsgPropertiesSupported); }
        }

        public bool UseAutoTransform
        {
            get { return this.dataObject.flags.IsFlagSet(EISGWOnRampFlags.UsesAutoTransform); }
        }

        public AutoConverterType ConverterType
        {
            // A plain enum cast: a stored number with no matching AutoConverterType member passes
            // through unchanged.
            get { return (AutoConverterType)base.dataObject.convertertype; }
        }

        public long MessageLifeCycleID
        {
            get { return base.dataObject.lcnum; }
        }

        public long NormalizeScriptID
        {
            get { return base.dataObject.normalizescriptid; }
        }

        public long NonXmlMessageItemTypeID
        {
            get { return base.dataObject.nonxmlmsgitemtypenum; }
        }
        public long DefaultMessageItemTypeID
        {
            get { return base.dataObject.defaultmsgitemtypenum; }
        }

        public long ObjectID
        {
            get { return base.dataObject.objectid; }
        }

        public EISCategory ObjectType
        {
            get { return (EISCategory)base.dataObject.objecttype; }
        }
        #endregion

        #region public
        public void SetOperation(EISGatewayOperation operation)
        {
            // Set-once: the first non-null operation sticks and later calls are ignored, while a
            // null argument leaves the field open for a later call.
            if (_operation == null)
            {
                _operation = operation;
            }
        }

        ////This will return the Operation defined Message Item Type if the Onramp is tied to an operation
        ////Otherwise, it will return the Default Message Item Type 
        public long MessageItemTypeID
        {
            get
            {
                // For example, OperationNum 12 with a set operation whose ObjectID is 40 gives 40;
                // OperationNum 0, or no operation set yet, gives DefaultMessageItemTypeID.
                return (OperationNum > 0 && _operation != null) ? _operation.ObjectID : DefaultMessageItemTypeID;
            }
        }

        #endregion

        #region private member vars
        private EISGatewayOperation _operation = null;
        #endregion
    }
    
    public class EISGatewayOnRampOptionsList : DataObjectList<EISGatewayOnRampOptions> { }
	#endregion
}

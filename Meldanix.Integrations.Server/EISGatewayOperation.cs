/*
 * Wraps one gateway operation row and carries what GetEISWebprojectDetails attaches to it: its
 * field items, its on-ramp options and the web service it was linked to. These are plain fields
 * filled by setters, so they stay null on an operation loaded any other way, such as through
 * GetEISOperations. GetOpItems(Session), by contrast, queries the fields again on every call.
 */
using Meldanix.Configuration.Repository;
using Meldanix.WorkView;
using Meldanix.Core;
using Meldanix.Core.ERS;
using Meldanix.Logging.Legacy;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using FenteLor;

namespace Meldanix.Integrations.Server
{
    #region EISGatewayOperation class definition

    public class EISGatewayOperation : DataObjectContainer<eisgwoperation>, IDataIndexed
    {
        /// <summary>
        /// Null until SetOpItems is called; it is not filled on demand.
        /// </summary>
        private EISGatewayOpItemList _opItemsList = null;
        private EISGatewayOnRampOptions _onrampOptions = null;

        #region public properties
        public EISGatewayOpItemList OpItems
        {
            get { return _opItemsList; }
        }

        public void SetOpItems(EISGatewayOpItemList opItemsList)
        {
            _opItemsList = opItemsList;
        }

        public EISGatewayOnRampOptions OnRampOptions
        {
            get { return _onrampOptions; }
        }

        public void SetOnRampOptions(EISGatewayOnRampOptions onrampOptions)
        {
            _onrampOptions = onrampOptions;
        }
        #endregion

        #region IDataIndexed Members
        public long ID
        {
            get { return base.dataObject.eisgwoperationnum; }
        }

        public string Name
        {
            get { return base.dataObject.weboperationname; }
        }

        public string CanonicalName
        {
            get { return base.dataObject.canonicalname; }
        }

        public EISCategory ObjectType
        {
            get { return (EISCategory)base.dataObject.objecttype; }
        }

        public long ObjectID
        {
            get { return base.dataObject.objectid; }
        }

        public long SubObjectID
        {
            get { return base.dataObject.subobjectid; }
        }

        public EISActionType ActionType
        {
            get { return (EISActionType)base.dataObject.operationtypenum; }
        }

        /// <summary>
        /// Stays null for an operation that no web service cross-reference reaches.
        /// </summary>
        public EISGatewayWebService WebService { get; internal set; }
        #endregion

        public EISGatewayOpItemList GetOpItems(Session session)
        {
            // Builds a new DataAccess for each call and neither reads nor updates the OpItems
            // list.
            DataAccess dt = new DataAccess(session);
            return dt.GetOpItems(this.ID);
        }
    }
    #endregion

    #region EISGatewayOperationList
    public class EISGatewayOperationList : DataObjectList<EISGatewayOperation> { }
    #endregion
}

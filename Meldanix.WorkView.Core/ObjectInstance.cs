/*
 * Holds one object instance's identity, revision data, status and attribute values in memory,
 * built either from explicit values or from a row of view data. The view-data constructor reads
 * the instance and revision fields from the columns keyed "_51" to "_54" and copies the row's
 * attribute values into a fresh list for its class. The revision user's real name is looked up
 * through the legacy WorkView user lookup on each read.
 */
using System;
using Meldanix.Logging;

namespace Meldanix.WorkView.Core
{
    public class ObjectInstance : IObjectInstance
    {
        private long _objectId;
        private long _instanceId;
        private long _revisionId;
        private string _revisionBy;
        private DateTime _revisionDate;
        private ObjectStatus _activeStatus;
        private long _institution;
        private IAttributeValueList _attributeValues;
        private ISession _session;
        private readonly ILegacyWorkView _legacyWorkView;

        public ObjectInstance(ISession session, long objectId, long objectInstanceId, long revisionId,
            string revisionBy, DateTime revisionDate, ObjectStatus activeStatus,
            IAttributeValueList attributeValues, ILegacyWorkView legacyWorkView)
        {
            _objectId = objectId;
            _instanceId = objectInstanceId;
            _revisionId = revisionId;
            _revisionBy = revisionBy;
            _revisionDate = revisionDate;
            _activeStatus = activeStatus;
            _attributeValues = attributeValues;
            _session = session;
            _legacyWorkView = legacyWorkView;
        }

        public ObjectInstance(IViewData viewData, ILegacyWorkView legacyWorkView)
        {
            _objectId = viewData.ID;
            _session = viewData.Session;
            _legacyWorkView = legacyWorkView;
            ActiveStatus = ObjectStatus.Active;
            // ID must be set before InstanceID, because the ID setter also overwrites the instance
            // ID and the reverse order would lose the value from "_51"; missing columns fall back
            // to 0, an empty name or the current time.
            ID = viewData.ID;
            InstanceID = viewData.GetValue("_51", 0L);
            RevisionBy = viewData.GetValue("_54", "");
            RevisionDate = viewData.GetValue("_53", DateTime.Now);
            RevisionID = viewData.GetValue("_52", 0L);
            //Create a value list for this instance. We will be placing the atribute values found in the View Data into it.
            _attributeValues = viewData.GetClass().CreateAttributeValueList(_session);
            viewData.CopyValuesTo(_attributeValues);
        }

        #region IObjectInstance Members
        /// <summary>
        /// ID (Integer)
        /// This for backwards compatibility.
        /// </summary>
        public Int64 ID
        {
            get
            {
                // The ObjectID is returned.
                return _objectId;
            }

            // Setting ID also resets InstanceID to the same value; assign InstanceID afterwards if
            // it must differ.
            set
            {
                // The ObjectID is set.
                _objectId = value;
                _instanceId = value;
                return;
            }
        }

        /// <summary>
        /// ObjectInstanceID (Integer)
        /// </summary>
        public Int64 InstanceID
        {
            get { return _instanceId; }
            set { _instanceId = value; }
        }

        /// <summary>
        /// ActiveStatus (wvObjectStatus)
        /// The object status.
        /// </summary>
        public ObjectStatus ActiveStatus
        {
            get { return _activeStatus; }
            set { _activeStatus = value; }
        }

        /// <summary>
        /// RevisionID (Integer)
        /// </summary>
        public Int64 RevisionID
        {
            get { return _revisionId; }
            set { _revisionId = value; }
        }

        /// <summary>
        /// RevisionDate (date)
        /// </summary>
        public DateTime RevisionDate
        {
            get { return _revisionDate; }
            set { _revisionDate = value; }
        }

        /// <summary>
        /// RevisionBy (Username)
        /// </summary>
        public string RevisionBy
        {
            get { return _revisionBy; }
            set { _revisionBy = value; }
        }

        /// <summary>
        /// Neither constructor sets Institution, so it reads 0 until assigned.
        /// </summary>
        public long Institution
        {
            get { return _institution; }
            set { _institution = value; }
        }

        public string RevisionByRealName
        {
            get
            {
                // A user that can't be found gives a null real name, and a null or empty real name
                // falls back to the user name itself.
                var real = _legacyWorkView.GetUser(_session.DataSourceName, RevisionBy)?.RealName;

                if (Meldanix.StringUtils.IsNullOrEmpty(real))
                {
                    return RevisionBy;
                }
                return real;
            }
        }

        /// <summary>
        /// AttributeValues (IAttributeValueList)
        /// </summary>
        public IAttributeValueList AttributeValues
        {
            get
            {
                // Throws rather than returning null, so an instance built with a null list fails
                // on the first read of its values.
                if (_attributeValues == null)
                {
                    throw new Exception("No values associated to this Object could be found!");
                }
                return _attributeValues;
            }

            set
            {
                _attributeValues = value;
            }
        }



        #endregion
    }
}

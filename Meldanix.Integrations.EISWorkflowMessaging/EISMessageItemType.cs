using Meldanix.Common;
using Meldanix.Configuration.Repository;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Integrations.Server;
using Meldanix.Types;
using Meldanix.Workflow;
using LegacyKeys = FenteLor.LegacyKeys;

namespace Meldanix.Integrations.EISWorkflowMessaging
{
    /// <summary>
    /// Message item type with its schema, retention settings, and cached child transformations,
    /// XPaths and mappings.
    /// </summary>
    public class EISMessageItemType :
        CoreDataObjectContainerDataSourceBased<eismsgitemtype>,
        IDataIndexedById,
        IDataIndexedByName,
        IWorkItemTypeClass, 
        INameLocalized
    {
        /// <summary>
        /// Children are added through the Add methods, and duplicates by ID are ignored.
        /// </summary>
        /// <summary>
        /// What becomes of a response message item, as the check-published-message rule's
        /// LifeCycleType setting stores it (the same numbers as its configuration's LifeCycleType:
        /// 1 the current life cycle, 2 a chosen one, 3 none).
        /// </summary>
        public enum MessageItemLifeCycleType : long
        {
            UseCurrent = 1,
            CreateNew = 2,
            DoNotCreate = 3,
        }

        private EISMessageItemTransformationList _transformations = new EISMessageItemTransformationList();
        private EISMessageItemXPathList _xpaths = new EISMessageItemXPathList();
        private EISMessageItemMappingList _mappings = new EISMessageItemMappingList();

        private MessagingUtilities.XsdInfo _xsdInfo;

        private object _lockObject = new object();
        /// <summary>
        /// Sixty second floors for archiving and deleting, exposed by the Min properties.
        /// </summary>
        private const long MIN_ARCHIVEAFTER_NUMSECONDS = 60; 
        private const long MIN_DELETEAFTER_NUMSECONDS = 60;

        #region properties

        public long ID
        {
            get { return this.dataObject.eismsgitemtypenum; }
        }

        public string AutoNameString
        {
            get 
            {
                return this.dataObject.autonamestring;
            }
        }

        /// <summary>
        /// The XSD blob id.
        /// </summary>
        public long XsdBlobID
        {
            get
            {
                return dataObject.xsdblobnum;
            }
        }

        /// <summary>
        /// Gets the number of seconds after which if a message item has no activity, it is
        /// deleted by the EIS service
        /// </summary>
        public long DeleteAfterNumSecs
        {
            get
            {
                return dataObject.deleteafternumsecs;
            }
        }

        /// <summary>
        /// Gets the number of seconds after which the EIS moves message items to the Archive database
        /// </summary>
        public long ArchiveAfterNumSecs
        {
            get
            {
                return dataObject.archiveafternumsecs;
            }
        }

        /// <summary>
        /// Gets the number of seconds after which the EIS moves message items from the Archive Database
        /// to the Purged State (no payload data is available).
        /// </summary>
        public long PurgeAfterNumSecs
        {
            get
            {
                return dataObject.purgeafternumsecs;
            }
        }

        /// <summary>
        /// Gets the number of seconds after a message is processed to initiate archiving.
        /// </summary>
        /// <value>
        /// The minimum number of seconds message can sit before it is archived.
        /// </value>
        public long MinArchiveAfterNumSecs
        {
            get
            {
                return MIN_ARCHIVEAFTER_NUMSECONDS;
            }
        }

        /// <summary>
        /// Gets the min number of seconds after a message is processed to initiate deleting.
        /// </summary>
        /// <value>
        /// The minimum number of seconds message can sit before it is deleted.
        /// </value>
        public long MinDeleteAfterNumSecs
        {
            get
            {
                return MIN_DELETEAFTER_NUMSECONDS;
            }
        }

        /// <summary>
        /// Gets the type of format: XML, JSON, OTHER
        /// </summary>
        public EISMessageItemTypeFormat FormatType
        {
            get 
            { 
                // Converted through int, so stored values must fit in int range.
                return (EISMessageItemTypeFormat)(int)dataObject.formattype;
            }
        }

        /// <summary>
        /// If this Message is driven off of a SerializationRule, this returns the Serialization Rule ID
        /// Otherwise, 0 is returned
        /// </summary>
        public long SerializationRuleID
        {
            get
            {
                return dataObject.eisserliznrulenum;
            }
        }

        /// <summary>
        /// If this Message has an XSD, this method returns the XSDNamespace
        /// Otherwise, an empty string is returned
        /// </summary>
        public string XSDName
        {
            get
            {
                return dataObject.xsdname;
            }
        }

        /// <summary>
        /// If this XML Message Type has an Off-Ramp attached, this returns the Off-Ramp ID
        /// Otherwise, 0 is returned
        /// </summary>
        public long OffRampID
        {
            get
            {
                return dataObject.eisofframpnum;
            }
        }

        /// <summary>
        /// If this Message is driven off of a SerializationRule, this returns the Schema for the compiled Message Type Generator
        /// Otherwise, the XSD blob converted to a string is returned.
        /// </summary>
        /// <param name="session">The session of the Persistent Object</param>
        /// <returns>the compiled schema for the message type</returns>
        public string GetSchemaBlob(Session session)
        {
            string MessageSchema = string.Empty;
            // A serialization rule takes precedence over the XSD blob when both are set.
            if (SerializationRuleID > 0)
            {
                // Find can return null for an unknown rule id, which would fail on the next call.
                EISSerializationRule eisSerliznRule = EISSerializationRule.GetEISSerializationRules(session.DataSourceName).Find(SerializationRuleID);
                IMessageGeneratorType generatorType = eisSerliznRule;

                MessageSchema = OnBaseObjectFactory.GetOnBaseType(session, generatorType).GetMessageSchema();
            }
            else
            {
                EISMessageItemDataAccess eisMsgItemTypeData = new EISMessageItemDataAccess(session);
                MessageSchema = eisMsgItemTypeData.GetConfigBlobDataAsString(XsdBlobID);
            }

            return MessageSchema;
        }

        /// <summary>
        /// Gets the schema for the defined message item type.
        /// </summary>
        /// <remarks>
        /// Creates a schema object such that the XSD is not reloaded for each message item.
        /// </remarks>
        public MessagingUtilities.XsdInfo GetXsdInfo(Session session)
        {
            // Double-checked lock; the schema is parsed once per type instance, with the first
            // caller's session.
            if(_xsdInfo == null)
            {
                lock(_lockObject)
                {
                    if(_xsdInfo == null)
                    {
                        // Types with an off-ramp count as request types; the parser gets the
                        // opposite flag.
                        var isRequest = (OffRampID > 0);
                        _xsdInfo = MessagingUtilities.ParseXSD(this.GetSchemaBlob(session), !isRequest);
                    }
                }
            }
            return _xsdInfo;
        }

        /// <summary>
        /// This field is not used for the IEIS but is used for the platform. and a result is based on the Icon Definition as opposed to the Message Data Type.
        /// </summary>
        public long IconID
        {
            // Always zero.
            get { return 0; }
        }

        /// <summary>
        /// Describes the defined name of the message item type.
        /// </summary>
        public string Name
        {
            get { return this.dataObject.eismsgitemtypename; }
        }

        /// <summary>
        /// Describes the defined name of the message item type.
        /// </summary>
        public string NameLocalized
        {
            get { return this.Name; }
        }

        /// <summary>
        /// The the xml XSD root node defined for the message schema
        /// </summary>
        public string XsdRootName
        {
            get { return this.dataObject.xsdrootname; }
        }

        /// <summary>
        /// Returns EIS Message Item type classification: it is used by WorkItemHandler to modify Workflow items
        /// </summary>
        public WorkItemType WorkItemType
        {
            get
            {
                return WorkItemType.EISMessageItemType;
            }
        }
        #endregion

        #region constructor

        public EISMessageItemType()
            : base()
        {
        }
        #endregion

        #region public methods

        /// <summary>
        /// Gets a Transformation with the specified id.
        /// </summary>
        /// <param name="transformID">The id of the transformation to return.</param>
        public EISMessageItemTransformation GetTransformation(long transformID)
        {
            return _transformations.Find(transformID);
        }

        /// <summary>
        /// Creates a message item for the current message item type
        /// </summary>
        /// <param name="session"></param>
        /// <param name="transformSourceMessageItemID">0 by defualt; The message item number of the item from which the item will be created. </param>
        public EISMessageItem CreateMessageItem(Session session, long transformSourceMessageItemID = 0)
        {
            EISMessageItemDataAccess eisMessageItemDataAccess = new EISMessageItemDataAccess(session);
            return new EISMessageItem(eisMessageItemDataAccess.CreateMessageItemDBObject(this.ID,
                session.User.ID,
                transformSourceMessageItemID),
                session);
        }

        /// <summary>
        /// Gets a XPath using the specified XPath ID.
        /// </summary>
        /// <param name="xpathID">The XPath ID.</param>
        public EISMessageItemXPath GetXPath(long xpathID)
        {
            return _xpaths.Find(xpathID);
        }

        /// <summary>
        /// Gets the mapping.
        /// </summary>
        /// <param name="mappingID">The mapping ID.</param>
        public EISMessageItemMapping GetMapping(long mappingID)
        {
            return _mappings.Find(mappingID);
        }
        #endregion

        #region internal methods
        /// <summary>
        /// Adds the specified transformation to the collection.
        /// </summary>
        /// <param name="transform">The transformation.</param>
        internal void AddTransformation(EISMessageItemTransformation transform)
        {
            // Adding the same ID again is ignored, so the first instance wins.
            if (GetTransformation(transform.ID) == null)
                _transformations.Add(transform);
        }

        /// <summary>
        /// Adds the specified XPath.
        /// </summary>
        /// <param name="xpath"></param>
        internal void AddXPath(EISMessageItemXPath xpath)
        {
            if (GetXPath(xpath.ID) == null)
                _xpaths.Add(xpath);
        }

        /// <summary>
        /// Adds the specified mapping.
        /// </summary>
        /// <param name="mapping">The mapping.</param>
        internal void AddMapping(EISMessageItemMapping mapping)
        {
            if (GetMapping(mapping.ID) == null)
                _mappings.Add(mapping);
        }
        #endregion

        /// <summary>
        /// Caches all types per data source; the list is sorted by name when loaded.
        /// </summary>
        private static DatasourceLoader<EISMessageItemTypeList> _dataSourceLoader = new DatasourceLoader<EISMessageItemTypeList>(loadAllMessageDataTypes);
       
        #region static method
        public static EISMessageItemType FromID(string dsname, long messageItemTypeId)
        {
            // Unfiltered lookup; unlike the session overload, ignores the user's type permissions.
            return GetMessageItemTypes(dsname).Find(messageItemTypeId);
        }

        public static EISMessageItemType FromID(Session session, long messageItemTypeId)
        {
            // Returns null when the session user cannot see the type.
            return GetMessageItemTypes(session).Find(messageItemTypeId);
        }

        public static EISMessageItemTypeList GetMessageItemTypes(string dsname)
        {
            return CoreUtility.GetDatasourceCollection<EISMessageItemTypeList>(dsname, _dataSourceLoader, CacheKey.EISMessageItemTypes);
        }

        public static EISMessageItemTypeList GetMessageItemTypes(Session session)
        {
            return session.GetSessionCollection(_sessionloader, CacheKey.EISMessageItemTypes);
        }

        private static EISMessageItemTypeList loadAllMessageDataTypes(string dsname)
        {
            EISMessageItemDataAccess eisMessageDataDataAccess = new EISMessageItemDataAccess(dsname);

            EISMessageItemTypeList tList = eisMessageDataDataAccess.GetMessageItemTypes();
            tList.SortByName();
            return tList;
        }

        private static EISMessageItemTypeList loadMessageDataTypesForUser(Session session)
        {
            EISMessageItemTypeList allMDTlist = GetMessageItemTypes(session.DataSourceName);
            EISMessageItemTypeList userMDTlist = new EISMessageItemTypeList();

            // Service accounts get every type without group filtering.
            if (session.User.IsServiceAccount)
            {
                userMDTlist = allMDTlist;
                return userMDTlist;
            }

            EISMessageItemDataAccess eisMessageDataDataAccess = new EISMessageItemDataAccess(session.DataSourceName);
            var aggregates = eisMessageDataDataAccess.GetMessageDataTypesForUser(session.User.ID);

            // Keeps types that appear in at least one of the user's group assignments, in name
            // order, with each added once thanks to the break.
            foreach (EISMessageItemType messageDataType in allMDTlist)
            {
                foreach (var x in aggregates)
                {
                    if (messageDataType?.ID == (x.GetDataObject<eismsgitemtypexusergrp>(null).eismsgitemtypenum))
                    {
                        userMDTlist.Add(messageDataType);
                        break;
                    }
                }
            }
            return userMDTlist;
        }

        /// <summary>
        /// Declared after the static loader above; static fields initialize in textual order, and
        /// this one is used only when GetMessageItemTypes(Session) is called.
        /// </summary>
        private static SessionLoader<EISMessageItemTypeList> _sessionloader = new SessionLoader<EISMessageItemTypeList>(loadMessageDataTypesForUser);
        #endregion

    }

    public class EISMessageItemTypeList : DataObjectList<EISMessageItemType>
    {
        public EISMessageItemTypeList()
        {

        
        }

        public EISMessageItemTypeList(IEnumerable<EISMessageItemType> range) : base (range)
        {
        }

        /// <summary>
        /// Builds a new filtered list on every read.
        /// </summary>
        public EISMessageItemTypeList GetXMLMessageItemTypes
        {
            get
            {
                return new EISMessageItemTypeList(from msgitemtype in this
                                                  where msgitemtype.FormatType == EISMessageItemTypeFormat.XML
                                                  select msgitemtype);
            }
        }


        public IEnumerable<EISMessageItemTypeXsdInfo> GetAllMsgItemTypeXsdInfo(Session session)
        {
            List<EISMessageItemTypeXsdInfo> xsdInfos = new List<EISMessageItemTypeXsdInfo>();

            // Types driven by a serialization rule without an XSD blob are skipped, even though
            // GetXsdInfo could serve them.
            foreach (var msgItemType in this.Where(mit => mit.XsdBlobID > 0))
            {
                var xsd = msgItemType.GetXsdInfo(session);
                if (xsd != null)
                {
                    xsdInfos.Add(new EISMessageItemTypeXsdInfo(xsd, msgItemType));
                }
            }

            return xsdInfos;
        }
    }

    /// <summary>
    /// Adds some additional information to the monitor messages dialog, view data
    /// option so that we have access to the item type id.
    /// </summary>
    public class EISMessageItemTypeXsdInfo : MessagingUtilities.XsdInfo
    {
        private static List<string> ToStringList(string str)
        {
            return new List<string> { str };
        }

        public EISMessageItemTypeXsdInfo(MessagingUtilities.XsdInfo xsdInfo, EISMessageItemType msgItemType) 
            : base(xsdInfo.TargetNamespace, string.IsNullOrWhiteSpace(msgItemType.XsdRootName) ? xsdInfo.SchemaRoots : ToStringList(msgItemType.XsdRootName))
        {
            EISMessageItemTypeID = msgItemType.ID;
        }

        public long EISMessageItemTypeID { get; private set; }
    }
}

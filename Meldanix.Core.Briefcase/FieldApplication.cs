/*
 * Wraps a fieldapp data row so its columns read as typed properties, and loads or stores related
 * document types, import types, queues, keysets, mappings, settings and user groups. Each of these
 * calls creates a new BriefcaseDataAccess from the session's data source name. Getters build their
 * results from the store, and Set methods write straight to the store keyed by this instance's ID,
 * so ID must be right before they run. The static loader filters rows by ID validity and
 * licensing, and FromId searches only that filtered list. Equality and hashing both go by ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Data.SqlClient;
using FenteLor;
using Meldanix.Core.Briefcase.Data;
using Meldanix.Core.License;
using Meldanix.Data.Legacy;
using Meldanix.Common;
using Meldanix.Common.Core.Briefcase;
using Meldanix;
using Meldanix.Core;
using Meldanix.Core.Unity;

namespace Meldanix.Core.Briefcase
{
	public class FieldApplication
	  : DataObjectContainer<FenteLor.fieldapp>
          , IDataIndexedById
          , IEquatable<FieldApplication>
	{
		/// <summary>
		/// None and Standard share the value 0, so a flags value with no bits set reads as either;
		/// only Workflow occupies a bit.
		/// </summary>
		[Flags]
		private enum FieldApplicationTypeFlags : int
		{
			None = 0,
			Standard = 0,
			Workflow = 1,
		}

		public FieldApplication()
			: base()
		{
		}

		internal FieldApplication(fieldapp dataObject)
			: base(dataObject)
		{
		}

		public string Name
		{
			get { return this.dataObject.fieldappname; }
			set { this.dataObject.fieldappname = value; }
		}

		public Int64 ID
		{
			get { return this.dataObject.fieldappnum; }
			// Both the number and id columns receive the same value, so a row set through this
			// property keeps them equal.
			set
			{
				this.dataObject.fieldappnum = value;
				this.dataObject.fieldappid = value;
			}
		}

		public Int64 Flags
		{
			get { return this.dataObject.flags; }
			set { this.dataObject.flags = value; }
		}

		public Int64 IconID
		{
			get { return this.dataObject.iconnum; }
			set { this.dataObject.iconnum = value; }
		}

        public bool IsUserGroupSecure
        {
            // Any nonzero stored value reads as true; the setter stores 1 for true and 0 for
            // false.
            get { return Convert.ToBoolean(this.dataObject.issecure); }
            set { this.dataObject.issecure = Convert.ToInt64(value); }
        }

		#region Public Methods
		/// <summary>
		/// Copies into a new list only the entries whose DocumentType resolved, so callers can
		/// dereference DocumentType without a null check.
		/// </summary>
		public FieldDocumentTypeList GetDocumentTypes(Session session)
		{
			BriefcaseDataAccess dao = new BriefcaseDataAccess(session.DataSourceName);
			FieldDocumentTypeList source = dao.GetDocumentTypes(session, this.ID);
			
		    FieldDocumentTypeList returned = new FieldDocumentTypeList();
		    foreach (FieldDocumentType item in source.FindAll(fdt => fdt.DocumentType != null))
		        returned.Add(item);

		    return returned;
		}

		public FieldApplicationQueueList GetQueues(Session session)
		{
			BriefcaseDataAccess dao = new BriefcaseDataAccess(session.DataSourceName);
			return dao.GetQueuesAssociatedToFieldApplication(session, this.ID);
		}

		/// <summary>
		/// Loads the document types for this field application's ID and keeps only those whose
		/// DocumentType is not null.
		/// </summary>
		public FieldDocumentTypeList GetDocumentsFromQueue(Session session, Int64 queueId)
		{
			BriefcaseDataAccess dao = new BriefcaseDataAccess(session.DataSourceName);
			FieldDocumentTypeList source = dao.GetDocumentTypes(session, this.ID);

			FieldDocumentTypeList returned = new FieldDocumentTypeList();
			foreach (FieldDocumentType item in source.FindAll(fdt => fdt.DocumentType != null))
				returned.Add(item);

			return returned;
		}

		public FieldApplicationImportTypeList GetImportTypes(Session session)
		{
			FieldApplicationImportTypeList list = new FieldApplicationImportTypeList();
			BriefcaseDataAccess dao = new BriefcaseDataAccess(session.DataSourceName);
			// Entries without a DocumentType are dropped before sorting, because the ordering key
			// reads DocumentType.Name.
			foreach (FieldApplicationImportType doctype in dao.GetImportTypes(session, this.ID).Where(fait => fait.DocumentType != null).OrderBy(fait => fait.DocumentType.Name))
				list.Add(doctype);

		    return list;
		}

		public FieldApplicationKeywordSet GetKeyset(Session session)
		{
			BriefcaseDataAccess dao = new BriefcaseDataAccess(session.DataSourceName); 
			FieldApplicationKeywordSet keyset = dao.GetKeyset(session, this.ID);
			// When nothing is stored, a keyset for this ID with every other ID field set to 0 is
			// returned instead of null.
			if (keyset == null)
				keyset = new FieldApplicationKeywordSet { FieldAppID = this.ID, KeysetID = 0L, DisplayTypeID = 0L, QueryTypeID = 0L };
			return keyset;
		}


		public FieldApplicationMappingList GetMappings(Session session)
		{
			BriefcaseDataAccess dao = new BriefcaseDataAccess(session.DataSourceName); 
            return dao.GetMappings(session, this.ID);
		}

		public FieldApplicationUserMappingList GetUserMappings(Session session)
		{
			BriefcaseDataAccess dao = new BriefcaseDataAccess(session.DataSourceName); 
			return dao.GetUserMappings(session, this.ID);
		}

		public FieldApplicationSettingList GetSettings(Session session)
		{
			return FieldApplicationSetting.GetSettings(session, this.ID, true);
		}

        public IEnumerable<FieldApplicationSetting> GetSettingsForMiscConfiguration(Session session)
        {
            // Starts from the same list as GetSettings and leaves out settings that
            // IsAClientOnlyFieldApplicationSetting flags.
            return this.GetSettings(session).Where(setting => !FieldApplicationSetting.IsAClientOnlyFieldApplicationSetting(setting));
        }

        public FieldApplicationSettingList GetAllSettings(Session session)
        {
            // Differs from GetSettings only in passing false as the last argument.
            return FieldApplicationSetting.GetSettings(session, this.ID, false);
        }

		public UserGroupList GetUserGroups(Session session)
		{
			BriefcaseDataAccess dao = new BriefcaseDataAccess(session.DataSourceName); 
			FieldAppByUserGroupList list = dao.GetUserGroups(session, ID);

			// Every user group of the data source is loaded once, and each association is resolved
			// against that list instead of querying per group.
			UserGroupList allUserGroups = UserGroup.GetUserGroups(session.DataSourceName);

			UserGroupList returned = new UserGroupList();
			// The result follows the order of the stored associations, one entry per association.
			foreach (FielpAppByUserGroup fug in list)
			{
				UserGroup group = allUserGroups.Find(fug.UserGroupId);
				returned.Add(group);
			}
			return returned;
		}

		public FieldApplicationKeySetSyncList GetSyncKeySets(Session session)
		{
			return FieldApplicationKeySetSync.GetSyncKeySets(session, this.ID);			
		}

		#endregion Public Methods

		/// <summary>
		/// Searches the license-filtered list, so an ID that GetFieldApplications hides is not
		/// found here either.
		/// </summary>
		public static FieldApplication FromId(Session session, long id)
		{
			return GetFieldApplications(session).Find(id);
		}

		public static FieldApplicationList GetFieldApplications(Session session)
		{
			BriefcaseDataAccess dao = new BriefcaseDataAccess(session.DataSourceName);
			FieldApplicationList source = dao.GetFieldApplications();
			FieldApplicationList destination = new FieldApplicationList();

			foreach(FieldApplication fa in source)
			{
				bool showfa = false;

				// A row is shown only if its ID is valid, and ID 1 also needs the Integration
				// product licensed. For example, IDs 1 and 2 that are both valid give [1, 2] when
				// licensed and [2] when not.
				if(FieldApplicationIds.IsValid(fa.ID))
				{
					if(fa.ID == 1L)
					{
						if(LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicensed(ProductType.Integration))
							showfa = true;
					}
					else
						showfa = true;
				}
				
				if(showfa)
					destination.Add(fa);
			}
			
			return destination;
		}

        #region IDataIndexedById Members

        /// <summary>
        /// The explicit interface ID reads the number column directly, so it matches the public ID
        /// getter.
        /// </summary>
        long ICoreObjectIndexedById.ID
        {
            get { return this.dataObject.fieldappnum; }
        }

        #endregion

		/// <summary>
		/// Writes through the data access layer by ID; IconID on this instance is not changed here.
		/// </summary>
		public void SetIcon(Session session, long iconid)
		{
			BriefcaseDataAccess dao = new BriefcaseDataAccess(session.DataSourceName);
			dao.SetFieldApplicationIcon(session, ID, iconid);
		}

		/// <summary>
		/// Writes by ID only; the Name property of this instance is not updated by this call.
		/// </summary>
		public void SetName(Session session, string name)
		{
			BriefcaseDataAccess dao = new BriefcaseDataAccess(session.DataSourceName);
			dao.SetFieldApplicationName(session, ID, name);
		}

		public void SetIsSecure(Session session, bool isSecure)
		{
			BriefcaseDataAccess dao = new BriefcaseDataAccess(session.DataSourceName);
			dao.SetFieldApplicationIsSecured(session, ID, isSecure);
		}


		/// <summary>
		/// Hands the whole collection to the data access layer for this ID; what is replaced or
		/// merged is decided there.
		/// </summary>
		public void SetDocumentTypes(Session session, IEnumerable<FieldDocumentType> doctypes)
		{
			BriefcaseDataAccess dao = new BriefcaseDataAccess(session.DataSourceName);
			dao.SetDocumentTypes(session, ID, doctypes);
		}

		public void SetImportTypes(Session session, IEnumerable<FieldApplicationImportType> importtypes)
		{
			BriefcaseDataAccess dao = new BriefcaseDataAccess(session.DataSourceName);
			dao.SetImportTypes(session, ID, importtypes);
		}

		public void SetKeyset(Session session, FieldApplicationKeywordSet keyset)
		{
			BriefcaseDataAccess dao = new BriefcaseDataAccess(session.DataSourceName);
			dao.SetKeyset(session, ID, keyset);
		}

		public void SetUserMappings(Session session, IEnumerable<FieldApplicationUserMapping> userMappings)
		{
			BriefcaseDataAccess dao = new BriefcaseDataAccess(session.DataSourceName);
			dao.SetUserMappings(session, ID, userMappings);
		}

		public void SetSyncKeySets(Session session, IEnumerable<FieldApplicationKeySetSync> syncKeySets)
		{
			BriefcaseDataAccess dao = new BriefcaseDataAccess(session.DataSourceName);
			dao.SetSyncKeySets(session, ID, syncKeySets);
		}

		public void SetUserGroups(Session session, IEnumerable<FielpAppByUserGroup> fielpAppByUserGroups)
		{
			BriefcaseDataAccess dao = new BriefcaseDataAccess(session.DataSourceName);
			dao.SetUserGroups(session, ID, fielpAppByUserGroups);
		}

		public void SetWorkflowQueues(Session session, IEnumerable<FieldApplicationQueue> fieldApplicationQueues)
		{
			BriefcaseDataAccess dao = new BriefcaseDataAccess(session.DataSourceName);
			dao.SetWorkflowQueues(session, ID, fieldApplicationQueues);
		}
		 

		public override int GetHashCode()
		{
			// Hashes the runtime type together with ID, which agrees with ID-based equality.
			object[] hashProperties = { this.GetType(), this.ID };

			return CompareUtils.GetHashCode(hashProperties);
		}

		#region IEquatable<FieldApplication> Members

		/// <summary>
		/// Equality looks only at ID, so two instances with different names but the same ID are
		/// equal.
		/// </summary>
		bool IEquatable<FieldApplication>.Equals(FieldApplication other)
		{
			return this.ID == other.ID;
		}

		#endregion

		public override bool Equals(object other)
		{
			return CompareUtils.CompareEquals(this, other);
		}

		/// <summary>
		/// This overload is the only one that assigns ID before inserting; the other overloads
		/// leave ID as the new instance's default.
		/// </summary>
		public static FieldApplication Create(Session session, Int64 id, string name, Int64 iconid)
		{
			FieldApplication instance = new FieldApplication();
			instance.ID = id;
			instance.Name = name;
			instance.IconID = iconid;
			
			BriefcaseDataAccess dao = new BriefcaseDataAccess(session.DataSourceName);
			dao.InsertFieldApplication(instance);

			return instance;
		}

		public static FieldApplication Create(Session session, string name)
		{
			FieldApplication instance = new FieldApplication();
			instance.Name = name;

			BriefcaseDataAccess dao = new BriefcaseDataAccess(session.DataSourceName);
			dao.InsertFieldApplication(instance);
			return instance;
		}

        public static FieldApplication Create(Session session, string name, bool usesWorkflowQueues)
        {
            FieldApplication instance = new FieldApplication();
            instance.Name = name;
            // Stores 1 when workflow queues are used and 0 otherwise, which UsesWorkflowQueues
            // later reads back.
            instance.Flags = usesWorkflowQueues ? (long)FieldApplicationTypeFlags.Workflow : (long)FieldApplicationTypeFlags.None;

            BriefcaseDataAccess dao = new BriefcaseDataAccess(session.DataSourceName);
            dao.InsertFieldApplication(instance);
            return instance;
        }

        public FieldApplicationSetting GetSetting(Session session, FieldApplicationSettingType setting)
        {
            // The setting is keyed by the enum member's name, as produced by ToString.
            return FieldApplicationSetting.GetSetting(session, this.ID, setting.ToString());
        }

        public void SetSetting(Session session, FieldApplicationSettingType setting, object value)
        {
            // The value is stored as its ToString text, so a null value throws before anything is
            // written.
            FieldApplicationSetting.SetSetting(session, this.ID, setting.ToString(), value.ToString());
        }

        public bool Save(Session session)
        {
            // Returns whatever the data access Save reports.
            return new BriefcaseDataAccess(session.DataSourceName).Save(this);
        }

        public bool UsesWorkflowQueues
        {
            get
            {
                // Reads the Workflow bit of the stored flags, which the Create overload with
                // usesWorkflowQueues sets.
                return this.dataObject.flags.IsFlagSet(FieldApplicationTypeFlags.Workflow);
            }
        }

        /// <summary>
        /// Runs lazily: nothing is loaded until enumeration starts, and each queue's documents are
        /// fetched as that queue is reached. It yields nothing when workflow queues are off, and
        /// otherwise one query per document in each queue.
        /// </summary>
        internal IEnumerable<FieldApplicationDocumentQuery> GetAssignedFieldApplicationDocumentQueries(Session session)
        {
            if (this.UsesWorkflowQueues)
            {
                foreach (var queue in this.GetQueues(session))
                {
                    foreach (var document in queue.GetDocuments(session))
                    {
                        var query = FieldApplicationDocumentQuery.CreateUsingFieldApplicationQueryType(session, this.ID, document);
                        yield return query;
                    }
                }
            }
        }

        /// <summary>
        /// Always false for every instance.
        /// </summary>
        internal bool UsesDocumentToBuildQuery
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Always false for every instance.
        /// </summary>
        internal bool UseDocumentForQueryValues
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Always false for every instance.
        /// </summary>
        internal bool DocumentBasedQueryShouldAlsoFindsKeysets
        {
            get
            {
                return false;
            }
        }

        public bool IsFolios
        {
            get
            {
                // True only when ID is exactly 4.
                return 4 == this.ID;
            }
        }
	}
}

using Schema = FenteLor;
using System;
using System.Linq;
using Meldanix.Common;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Providers;

namespace Meldanix.WorkView.Core
{
	/// <summary>
	/// Object sets OutlookTaskPaneSections values and structure in the database. 
	/// </summary>
	public class OutlookTaskPaneSection : BasicDataObjectContainer<Schema.rmotpsection>,
		IOutlookTaskPaneSection, ICoreObjectIndexedById
	{
		// used to construct other objects when needed from constructor 
		private readonly IDataObjectHelper _dataObjectHelper;
		
		// used to construct Title
		private readonly ICoreAbsStrings _coreAbsStrings;

		/// <summary>
		/// Object Constructor 
		/// </summary>
		/// <param name="dataSourceName">Database this object gets its information from</param>
		/// <param name="dataObject">Database table category for this object</param>
		/// <param name="dataObjectHelper">Helper class for object constructors</param>
		/// <param name="coreAbsStrings">Constructs section title</param>
		public OutlookTaskPaneSection(string dataSourceName, Schema.rmotpsection dataObject,
		                              IDataObjectHelper dataObjectHelper, ICoreAbsStrings coreAbsStrings)
            : base(dataObject)
		{
			// The data source name is checked before anything is stored, so a blank name fails
			// here rather than later in a provider lookup.
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			Guard.VerifyArgumentNotNull(dataObjectHelper, "dataObjectHelper");
			Guard.VerifyArgumentNotNull(coreAbsStrings, "coreAbsStrings");
			// Every provider call in this class passes DataSourceName, so it is set once here and
			// has a private setter.
			DataSourceName = dataSourceName;
			_dataObjectHelper = dataObjectHelper;
			_coreAbsStrings = coreAbsStrings;
		}

		/// <summary>
		/// Gets the name of the data source this object belongs to.
		/// </summary>
		public string DataSourceName { get; private set; }
		
		/// <summary>
		/// Outlook object that lets us load information from other Outlook related databases  
		/// </summary>
		private IOutlookMetadataProvider OutlookMetadataProvider
		{
			get
			{
				// This is resolved through the helper on each access rather than cached, so it
				// always reflects the helper's current provider access.
				return _dataObjectHelper.ProviderAccess.OutlookMetadataProvider;
			}
		}
		/// <summary>
		/// Gets or sets the section identifier.
		/// </summary>
		/// <value>
		/// The section identifier.
		/// </value>
		public long ID
		{
			get
			{
				return DataObject.sectionid;
			}
			set
			{
				DataObject.sectionid = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the application identifier.
		/// </summary>
		/// <value>
		/// The application identifier.
		/// </value>
		public long ApplicationID
		{
			get
			{
				return DataObject.applicationid;
			}
			set
			{
				DataObject.applicationid = value;
			}

		}

		/// <summary>
		/// Gets or sets the title.
		/// </summary>
		/// <value>
		/// The title.
		/// </value>
		public string Title
		{
			get
			{
				return DataObject.rmtitle;
			}
			set
			{
				DataObject.rmtitle = value;
			}

		}

		
		/// <summary>
		/// Gets or sets the sequence.
		/// </summary>
		/// <value>
		/// The sequence.
		/// </value>
		public long Sequence
		{
			get
			{
				return DataObject.sequenceid;
			}
			set
			{
				DataObject.sequenceid = value;
			}

		}

		/// <summary>
		/// Gets or sets the filter identifier.
		/// </summary>
		/// <value>
		/// The filter identifier.
		/// </value>
		public long FilterID
		{
			get
			{
				return DataObject.filterid;
			}
			set
			{
				DataObject.filterid = value;
			}

		}

		/// <summary>
		/// Gets or sets the usernum.
		/// </summary>
		/// <value>
		/// The usernum.
		/// </value>
		public long Usernum
		{
			get
			{
				return DataObject.usernum;
			}
			set
			{
				DataObject.usernum = value;
			}

		}//end property

		/// <summary>
		/// Gets or sets the type of the section.
		/// </summary>
		/// <value>
		/// The type of the section.
		/// </value>
		public OutlookTaskPaneSectionType SectionType
		{
			get
			{
				// The stored integer is cast straight to the enum, so a value with no named member
				// still comes back as that raw number.
				return (OutlookTaskPaneSectionType)DataObject.sectiontype;
			}
			set
			{
				DataObject.sectiontype = (int)value;
			}

		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="IOutlookTaskPaneSection"/> is enabled.
		/// </summary>
		/// <value>
		///    <c>true</c> if enabled; otherwise, <c>false</c>.
		/// </value>
		public bool Enabled
		{
			get
			{
				// Only a stored 1 reads as enabled. Any other value, including 2 or -1, reads as
				// disabled.
				if (DataObject.enabled == 1)
				{
					return true;
				}
				return false;
			}
			set
			{
				// The setter writes only 0 or 1, so values written through this property always
				// read back unchanged.
				DataObject.enabled = value ? 1 : 0;
			}

		}

		/// <summary>
		/// Gets or sets the created from identifier.
		/// </summary>
		/// <value>
		/// The created from identifier.
		/// </value>
		public long CreatedFromID
		{
			get
			{
				return DataObject.createdfromid;
			}
			set
			{
				DataObject.createdfromid = value;
			}

		}
		
		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="IOutlookTaskPaneSection"/> skips synch checks.
		/// </summary>
		/// <value>
		///    <c>true</c> if <see cref="IOutlookTaskPaneSection"/> skips synch checks; otherwise, <c>false</c>.
		/// </value>
		public bool NoSynchChecks
		{
			get
			{
				// Unlike Enabled, this test is inverted: only 0 reads as false, and any nonzero
				// value reads as true.
				if (DataObject.nosynchchecks == 0)
				{
					return false;
				}

				return true;
			}
			set
			{
				DataObject.nosynchchecks = value ? 1 : 0;
			}

		}

		/// <summary>
		/// Gets or sets the changed flags.
		/// </summary>
		/// <value>
		/// The changed flags.
		/// </value>
		public long ChangedFlags
		{
			get
			{
				return DataObject.changedflags;
			}
			set
			{
				DataObject.changedflags = value;
			}

		}

		/// <summary>
		/// Gets or sets the flags.
		/// </summary>
		/// <value>
		/// The flags.
		/// </value>
		public long Flags
		{
			get
			{
				return DataObject.flags;
			}
			set
			{
				DataObject.flags = value;
			}

		}

		/// <summary>
		/// Gets or sets the last updated.
		/// </summary>
		/// <value>
		/// The last updated.
		/// </value>
		public DateTime LastUpdated
		{
			get
			{
				return DataObject.lastupdated;
			}
			set
			{
				DataObject.lastupdated = value;
			}

		}

		/// <summary>
		/// Gets or sets the last synch.
		/// </summary>
		/// <value>
		/// The last synch.
		/// </value>
		public DateTime LastSynch
		{
			get
			{
				return DataObject.lastsynch;
			}
			set
			{
				DataObject.lastsynch = value;
			}
		}

		/// <summary>
		/// Gets the last updated LIT.
		/// </summary>
		/// <value>
		/// The last updated LIT.
		/// </value>
		public string LastUpdatedLit
		{
			// This uses the current culture's default date format, so the text differs between
			// machines with different regional settings.
			get { return DataObject.lastupdated.ToString(); }
		}

		/// <summary>
		/// Gets the last synchronize LIT.
		/// </summary>
		/// <value>
		/// The last synchronize LIT.
		/// </value>
		public string LastSynchLit
		{
			get { return DataObject.lastsynch.ToString(); }
		}
		/// <summary>
		/// Gets the Title localized.
		/// </summary>
		/// <value>
		/// The title localized.
		/// </value>
		public string TitleLocalized
		{
			get
			{
				// The lookup is keyed by this section's ID under the OutlookTaskPaneSection item
				// type. It runs on every read and is never cached.
				ILocalizedConfigItem titleLocalized = _dataObjectHelper.LocalizedConfigItemProvider
				                                                       .GetLocalizedName(DataSourceName,
				                                                                         ConfigurationItemType.OutlookTaskPaneSection,
				                                                                         ID);
				
				// If no translation exists for this section, the stored Title is returned
				// unchanged.
				if (titleLocalized == null)
				{
					return Title;
				}
				else
				{
					return titleLocalized.TranslatedValue;
				}
			}
		}

		/// <summary>
		/// Gets this task pane section's Application.
		/// </summary>
		/// <returns>Returns the Application this task pane section belongs to.</returns>
		public IApplication Application
		{
			get
			{
				// Each read queries the application provider by ApplicationID, so callers that
				// need the application repeatedly should keep the result.
				return _dataObjectHelper.ProviderAccess.ApplicationProvider.FromID(DataSourceName,
				                                                                   ApplicationID);
			}
		}

		/// <summary>
		/// Gets the filter.
		/// </summary>
		/// <param name="session">The session to use to query the database.</param>
		/// <returns></returns>
		public IFilter GetFilter(Meldanix.ISession session)
		{
			// The third argument is passed as false. The session decides which database and user
			// context the filter is read from.
			return _dataObjectHelper.ProviderAccess.FilterProvider.FromID(session, FilterID, false);
		}

		/// <summary>
		/// Gets the sub sections.
		/// </summary>
		/// <returns></returns>
		public ICoreObjectList<IOutlookTaskPaneSubSection> GetSubSections()
		{
			// Subsections are fetched again on each call, so changes made elsewhere to the
			// returned list are not visible here.
			return OutlookMetadataProvider.GetOutlookTaskPaneSubSectionsForSection(DataSourceName, ID);			
		}

		/// <summary>
		/// Gets the constraints.
		/// </summary>
		/// <returns></returns>
		public ICoreObjectList<IOutlookTaskPaneSectionConstraint> GetConstraints()
		{
			return OutlookMetadataProvider.GetConstraintsForTaskPaneSection(DataSourceName, ID);			
		}
		
		/// <summary>
		/// Creates a user's copy of this section, applying the user's override if one exists.
		/// </summary>
		/// <returns>
		/// The section copy for the session's user.
		/// </returns>
		public IOutlookTaskPaneSection CreateUserCloneOfGlobalSection(ISession session)
        {
			// Only the first override whose Usernum matches the session's user is used. If there
			// are several, any later ones are ignored. If none match, the result is null and the
			// section's own values apply below.
			ITaskPaneSectionUserOverride sectionOverride = OutlookMetadataProvider.GetOutlookTaskPaneSectionOverridesForSection(session.DataSourceName, ID).FirstOrDefault(so => so.Usernum == session.UserID);
			
			var sectionClone = new OutlookTaskPaneSection(
				DataSourceName,
				new Schema.rmotpsection(),
				_dataObjectHelper,
				_coreAbsStrings);

			sectionClone.ApplicationID = ApplicationID;
			// An override with an empty SectionName is treated as if it had no name, and the title
			// falls back to the localized section title.
			if(sectionOverride != null && sectionOverride.SectionName.Length > 0)
			{
				// The copy-title resource is used as a format string with the name as argument
				// {0}. For example, a resource of "Copy of {0}" with the override name "Mine"
				// gives "Copy of Mine".
				sectionClone.Title = String.Format(_coreAbsStrings.GetString("STR_RC_WV_OUTLOOKSECTIONCOPYTITLE"), sectionOverride.SectionName);
			}
			else
			{
				sectionClone.Title = String.Format(_coreAbsStrings.GetString("STR_RC_WV_OUTLOOKSECTIONCOPYTITLE"), TitleLocalized);
			}

			// Sequence and Enabled come from the override when one exists, even if its SectionName
			// was empty.
			sectionClone.Sequence = (sectionOverride == null) ? Sequence : sectionOverride.Sequence;
			sectionClone.FilterID = FilterID;
			sectionClone.SectionType = SectionType;
			sectionClone.Enabled = (sectionOverride == null) ? Enabled : sectionOverride.Enabled;
			// The last-synch time is set to the local clock at the moment of copying, while
			// LastUpdated keeps the source section's value.
			sectionClone.LastSynch = DateTime.Now;
			sectionClone.LastUpdated = LastUpdated;
			// CreatedFromID records the source section's ID, which links the user copy back to the
			// shared section.
			sectionClone.CreatedFromID = ID;
			sectionClone.NoSynchChecks = NoSynchChecks;
			// Change flags start at zero so the copy begins with no pending changes recorded.
			sectionClone.ChangedFlags = 0;
			sectionClone.Flags = Flags;
			// The copy is owned by the session's user.
			sectionClone.Usernum = session.User.ID;

			 return sectionClone;
		}

	} //end class




}

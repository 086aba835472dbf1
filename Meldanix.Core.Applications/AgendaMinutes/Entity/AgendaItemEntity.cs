using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Types;
using System.Collections.Generic;
using Meldanix.Entity;
using System.Linq;
using Meldanix.Core.Applications.AgendaMinutes.UnityForms;
using Meldanix.Common;
using Meldanix.Common.Canvas;
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Entity.Common;

namespace Meldanix.Core.Applications.AgendaMinutes.Entity
{
	/// <summary>EntityItem for the <see cref="AgendaItem"/> business object.</summary>
	public class AgendaItemEntity : AmEntityItem<AgendaItem>, ITreeItemEntity
	{
		#region Properties

		/// <summary>Represents the validations that must be performed when saving the <see cref="AgendaItem"/>.</summary>
		public override IEnumerable<DataValidator> Validations
		{
			get
			{
				yield return new DataValidator("Title", 255, true, string.Format(Localization.Strings.GetString("STR_AM_NAMERANGE"), "255"));
				yield return new DataValidator("AgendaItemTypeNum", true, Localization.Strings.GetString("STR_AM_AGENDAITEMTYPEREQUIRED"));
			}
		}

		/// <summary>Gets/sets the parentId.</summary>
		public long ParentId
		{
			get { return Model.SectionId; }
			set
			{
				// Writes both the joined column and the model so that the two stay in step; Save
				// links by Model.SectionId.
				SetValue("ammeetxagendaitem.agendasectionnum", value);
				Model.SectionId = value;
			}
		}

		#endregion

		#region Methods

		#region Public

		/// <summary>Loads additional properties.</summary>
		/// <param name="properties">The properties to load.</param>
		public override void LoadAdditionalItems(Element properties)
		{
			SetValue("AgendaTextList", new AgendaTextCollection(getAgendaTextList()).BackingElementList);
			SetValue("AssociatedMeeting", getMeeting(GetLongValue(":ammeetxagendaitem.ammeetingnum")));

			long itemTypeID = GetLongValue("agendaitemtypenum");
			// SingleOrDefault throws if the cached types hold two entries with the same id, and
			// gives an empty name when none match.
			AgendaItemType item = AllAgendaItemTypes.SingleOrDefault(match => match.Id == itemTypeID);
			SetValue("agendaitemtypenum.agendaitemtypname", item != null ? item.Name : string.Empty);

			EntityItem section = getSectionAssociation();
			if (section != null)
			{
				SetValue("MeetingId", section["ammeetingnum"]);
				SetValue("SectionId", section["agendasectionnum"]);
				SetValue("SequenceNumber", section["seqnum"]);

				// If no outline is found, getOutlineType returns 0, which is stored as the outline
				// type.
				OutlineType outline = getOutlineType(System.Convert.ToInt64(section["agendasectionnum"]));
				SetValue("OutlineType", System.Convert.ToInt64(outline));
			}

			SetValue("motions", new MotionCollection(getMotionCollection()).BackingElementList);
			SetValue("minutes", new MinuteCollection(getMinuteCollection()).BackingElementList);
			if (Model.UserGroupID > 0)
			{
				UserGroup submitterGroup = this.GetUserOwnerGroup(Model.UserGroupID);
				if (submitterGroup != null)
				{
					SetValue("usergroupnum.usergroupname", submitterGroup.Name);
				}
			}

			object statusId = GetValue("status");
			if (statusId != null)
			{
				object statusTypeFlags = null;
				// A status of 0 or less is treated as unset, and no status type is looked up for
				// it.
				if (System.Convert.ToInt64(statusId) > 0)
				{
					Query statusTypeQuery = CreateUnnamedQuery("amaistatustype");
					statusTypeQuery.AddConstraint("amaistatustypenum", System.Convert.ToInt64(statusId));
					EntityItem statusType = statusTypeQuery.ExecuteForSingleResult();
					if ((statusType != null) && statusType.TryGetValue("flags", out statusTypeFlags) && statusTypeFlags != null)
					{
						SetValue("isstatustypereadonly", FlagUtility.IsFlagSet<AgendaItemStatus>(System.Convert.ToInt64(statusTypeFlags), AgendaItemStatus.ReadOnly));
					}
				}
			}
		}

		/// <summary>Called after the <see cref="EntityItem"/> is initialized.</summary>
		/// <returns></returns>
		public override bool OnItemInitialized()
		{
			if (ID > 0)
			{
				bool submitter = Session.User.ID == GetLongValue("submitter");
				SetValue("issubmitter", submitter);

				// An item with no owning group, UserGroupID 0, is owned by everyone; otherwise the
				// user must belong to that group.
				bool itemOwner = Model.UserGroupID == 0;
				if (itemOwner == false)
				{
					foreach (UserGroup userGroup in Session.User.GetUserGroups())
					{

						if (userGroup.ID == Model.UserGroupID)
						{
							itemOwner = true;
							break;
						}
					}
				}
				SetValue("isitemowner", itemOwner);
			}
			else
			{
				// A new unsaved item always counts as owned, so its creator is able to edit it.
				SetValue("isitemowner", true);
			}

			return base.OnItemInitialized();
		}

		/// <summary>Saves the item.</summary>
		/// <returns>Always true.</returns>
		public override bool Save()
		{
			// On first save the submitter and default status are stamped; the first status type
			// flagged IsDefault wins, and if none is flagged the status stays unset.
			if (ID <= 0)
			{
				SetValue("submitter", Session.User.ID);
				base.IsReadyForWorkflow = Model.IsReadyForWorkflow;

				// set the default status
				Query getDefaultStatus = CreateUnnamedQuery("amaistatustype");
				foreach (Element statusItem in getDefaultStatus.Execute().ToElementList(-1, 0))
				{
					AgendaItemStatusType statusType = new AgendaItemStatusType(statusItem);
					if (statusType.IsDefault == true)
					{
						SetValue("status", statusType.Id);
						break;
					}
				}
			}

			if (GetValue("ameventtime") == null)
			{
				SetValue("ameventtime", BelviZaEmptyTime.Value);
			}

			// The base save must run first, because the link and text rows below need the item's
			// ID.
			if (!base.Save())
			{
				return false;
			}

			// Link the agenda item to the section
			if ((Model.MeetingId != 0) && (Model.SectionId != 0))
			{
				// The argument is ignored; the number comes from Model.SequenceNumber, where -1
				// means append after the highest number in the section.
				long seqNum = this.GetNextSequenceNumber(Model.SequenceNumber);

				LinkMeetingToAgendaItem link = new LinkMeetingToAgendaItem
				{
					AgendaItemId = Model.Id,
					AgendaSectionId = Model.SectionId,
					MeetingId = Model.MeetingId,
					SequenceNumber = seqNum,
					IsNew = Model.IsNewToTree
				};
				if(link.IsNew)
				{
					// A new-to-tree item first drops its existing meeting links, so it ends up
					// linked to one section only.
					DeleteLink(link.AgendaItemId);
				}
				SaveItem(link);
			}

			// Process text if any
			if (Model.AgendaTextList.Count > 0)
			{
				foreach (AgendaText item in Model.AgendaTextList)
				{
					item.AgendaItemId = base.ID;
					SaveItem(item);
				}
			}
			return true;
		}

		/// <summary>Deletes the item.</summary>
		/// <returns>Whether the item was deleted.</returns>
		public override bool Delete()
		{
			Query selectAttachments = CreateUnnamedQuery("amagendaitemxid");
			selectAttachments.AddConstraint("agendaitemnum", base.ID);

			// Delete supporting documents only if setting is enabled
			if (!Model.DeleteSupportingDocuments)
			{
				//Delete junction table rows using the query we just made
				selectAttachments.ExecuteForDelete();
			}
			else
			{
				foreach (EntityItem foundItemLink in selectAttachments.Execute())
				{
					long attachmentDocID;
					// Rows whose itemnum does not parse as a number still have their link deleted,
					// but no document is touched.
					if (long.TryParse(foundItemLink["itemnum"].ToString(), out attachmentDocID) == true)
					{
						Document existingDoc = Document.FromID(Session, attachmentDocID);
						var storageProvider = new StorageProvider(Session);
						storageProvider.DeleteDocument(existingDoc);
					}
					foundItemLink.Delete();
				}
			}

			// Delete the motions
			Query selectMotions = CreateUnnamedQuery("ammotion");
			selectMotions.AddConstraint("agendaitemnum", base.ID);
			selectMotions.ExecuteForDelete();

			// Delete all the text
			Query selectText = CreateUnnamedQuery("amagendatext");
			selectText.AddConstraint("agendaitemnum", base.ID);
			selectText.ExecuteForDelete();

			// Delete all the linkages
			DeleteLink(base.ID);

			// Delete all Unity Form data if there was any data
			if (Model.UnityFormDocumentId > 0)
			{
				AgendaUnityFormsDataAccess unityFormItemDataAccess = new AgendaUnityFormsDataAccess(Session);
				unityFormItemDataAccess.DeleteAgendaItemUnityForm(Model.UnityFormDocumentId);
			}

			// Dependent rows are removed before the item itself, so the item is never deleted
			// while related data still points at it.
			return base.Delete();
		}

		#endregion

		#region Private

		/// <summary>Gets the <see cref="UserGroup"/> that is owner of this item.</summary>
		/// <param name="userGroupID">ID of the UserGroup.</param>
		/// <returns>The <see cref="UserGroup"/> who is the owner of the item.</returns>
		private UserGroup GetUserOwnerGroup(long userGroupID)
		{
			return UserGroup.FromID(Session.DataSourceName, userGroupID);
		}

		/// <summary>Deletes the meeting links of an agenda item.</summary>
		/// <param name="agendaItemID">The agenda item ID.</param>
		private void DeleteLink(long agendaItemID)
		{
			Query selectLink = CreateUnnamedQuery("ammeetxagendaitem");
			selectLink.AddConstraint("agendaitemnum", agendaItemID);
			selectLink.ExecuteForDelete();
		}

		/// <summary>Retrieves the list of text for the agenda item.</summary>
		/// <returns>List of <see cref="AgendaText"/>.</returns>
		private ElementList getAgendaTextList()
		{
			Query getText = CreateQuery("AM - Agenda Text");
			// An unsaved item queries with -1 so that it gets an empty result instead of unrelated
			// rows.
			getText.AddConstraint("agendaitemnum", base.ID > 0 ? base.ID : -1);

			return getText.Execute().ToElementList();
		}

		/// <summary>Retrieves the Motion collection.</summary>
		/// <returns>List of <see cref="Motion"/>.</returns>
		private ElementList getMotionCollection()
		{
			Query getMotionCollection = CreateUnnamedQuery("ammotion");
			getMotionCollection.AddConstraint("agendaitemnum", base.ID > 0 ? base.ID : -1);
			getMotionCollection.AddColumn("amaieventordernum.seqnum");

			return getMotionCollection.Execute().ToElementList();
		}

		/// <summary>Retrieves the Minutes collection.</summary>
		/// <returns>List of <see cref="Minute"/>.</returns>
		private ElementList getMinuteCollection()
		{
			Query getMotionCollection = CreateUnnamedQuery("amminute");
			getMotionCollection.AddConstraint("agendaitemnum", base.ID > 0 ? base.ID : -1);
			getMotionCollection.AddColumn("amaieventordernum.seqnum");

			return getMotionCollection.Execute().ToElementList();
		}

		/// <summary>Gets the section association record for the current agenda item.</summary>
		/// <returns><see cref="EntityItem"/> that represents the section that the agenda link belong to, and the sequence number.</returns>
		private EntityItem getSectionAssociation()
		{
			Query getSequenceNumber = CreateUnnamedQuery("ammeetxagendaitem");
			getSequenceNumber.AddConstraint("agendaitemnum", base.ID > 0 ? base.ID : -1);
			return getSequenceNumber.ExecuteForSingleResult();
		}

		/// <summary>Gets the meeting for the agenda item.</summary>
		/// <param name="meetingId">ID of the meeting.</param>
		/// <returns>The associated agenda meeting.</returns>
		private Element getMeeting(long meetingId)
		{
			Query queryMeeting = CreateUnnamedQuery("ammeeting");
			queryMeeting.AddConstraint("ammeetingnum", meetingId);
			EntityItem meetingItem = queryMeeting.ExecuteForSingleResult();
			if (meetingItem != null)
			{
				return meetingItem.ToElement(2)["item"] as Element;
			}
			// When there is no meeting, an empty Meeting element is returned instead of null.
			return new Element("Meeting");
		}
		
		/// <summary>Gets the type of the outline.</summary>
		/// <param name="sectionId">The section id</param>
		/// <returns>The <see cref="OutlineType"/></returns>
		private OutlineType getOutlineType(long sectionId)
		{
			OutlineType outLineType = 0;
			Query selectOutlineType = CreateUnnamedQuery("amagendaoutline");
			selectOutlineType.AddConstraint(":amagendasection.agendaoutlinenum", -1, QueryOperator.NotEqual);
			selectOutlineType.AddConstraint(":amagendasection.agendasectionnum", sectionId);
			EntityItem section = selectOutlineType.ExecuteForSingleResult();
			if (section != null && section is AgendaOutlineEntity)
			{
				outLineType = (section as AgendaOutlineEntity).Model.OutlineType;
			}

			return outLineType;
		}

		/// <summary>Gets the sequence number for the agenda item.</summary>
		/// <param name="currentNumber">Sequence Number.</param>
		/// <returns>The sequence number.</returns>
		private long GetNextSequenceNumber(long currentNumber)
		{
			long seqNum = Model.SequenceNumber;
			if (seqNum == -1)
			{
				Query selectLinkages = CreateUnnamedQuery("ammeetxagendaitem");
				selectLinkages.AddConstraint("agendasectionnum", Model.SectionId);
				Results links = selectLinkages.Execute();
				// With no links the number is 1; otherwise it is one past the highest, so with
				// links at 3 and 5 the result is 6.
				if (links.Count() > 0)
				{
					ElementList elems = links.ToElementList();
					LinkMeetingToAgendaItemCollection meetAgendaCollect = new LinkMeetingToAgendaItemCollection(elems);
					LinkMeetingToAgendaItem maxLink = meetAgendaCollect.FindMax(item => item.SequenceNumber);
					seqNum = maxLink.SequenceNumber + 1;
				}
				else
				{
					seqNum = 1;
				}
			}
			return seqNum;
		}

		#endregion

		#endregion
	}
}

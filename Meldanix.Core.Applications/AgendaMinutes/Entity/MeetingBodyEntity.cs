/*
 * Keeps a meeting body's member links in step with the shared member list and with future
 * meetings. On load, an existing body with no positive sequence numbers first has its links
 * numbered by surname, then the links are read in sequence order to build the assigned list, with
 * role and sequence taken from each link. On save, every link row for the body is deleted and
 * rebuilt from the model's selected members. When the model asks for it, the member rows of future
 * meetings are also deleted and recreated. On delete, the body's link rows go with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Applications.Web.Security;
using Meldanix.Entity;
using Meldanix.Entity.Common;
using Meldanix.Localization;
using Meldanix.Types;

namespace Meldanix.Core.Applications.AgendaMinutes.Entity
{
	public class MeetingBodyEntity : AmEntityItem<MeetingBody>
	{
		public override IEnumerable<Meldanix.Common.Canvas.DataValidator> Validations
		{
			get 
			{
				// Each limit is also put into the localized message, so Name is checked against
				// 100 and its message gets "100".
				yield return new Meldanix.Common.Canvas.DataValidator("Name", 100, true, string.Format(Strings.GetString("STR_AM_FIELDRANGE"), "100"));
				yield return new Meldanix.Common.Canvas.DataValidator("Type", 50, true, string.Format(Strings.GetString("STR_AM_FIELDRANGE"), "50"));
				yield return new Meldanix.Common.Canvas.DataValidator("Description", 255, true, string.Format(Strings.GetString("STR_AM_FIELDRANGE"), "255"));
			}
		}

		/// <summary>
		/// Copies each member's name parts from AllMembers onto its link, then numbers the links
		/// 1..n by last, first and middle name and saves each one. For example, links for Baker and
		/// Adams become Adams 1 and Baker 2. A link with no matching member keeps the names it
		/// already had.
		/// </summary>
		public void SetSequenceForUninitializedMeetingBodyLinks(LinkMeetingBodyToMemberCollection memberLinks)
		{
			foreach (var linkMember in memberLinks)
			{
				var matchingMember = AllMembers.FirstOrDefault(member => member.Id == linkMember.MemberId);
				if (matchingMember != null)
				{
                    linkMember.FirstName = matchingMember.FirstName;
                    linkMember.MiddleName = matchingMember.MiddleName;
                    linkMember.LastName = matchingMember.LastName;
				}
			}

			// The names must be copied before this sort, because the sort keys are the name parts.
			var sortedList = memberLinks.OrderBy(x => x.LastName).ThenBy(x => x.FirstName).ThenBy(x => x.MiddleName);
			long sequenceNumber = 0;
			foreach (var linkMemberReference in sortedList)
			{
				sequenceNumber++;
				linkMemberReference.SequenceNumber = sequenceNumber;
				SaveItem(linkMemberReference);
			}

		}

		/// <summary>
		/// Renumbers only when no link of this body has a positive sequence number. If even one is
		/// positive, nothing is changed. An empty result leads to a renumbering pass that saves
		/// nothing.
		/// </summary>
		public void CheckForMissingSequenceNumbers(long meetingBodyID)
		{
			var entityQuery = CreateQuery("AM - MeetingBody By Members");
			entityQuery.AddColumn("seqnum");
			// When ID is not positive, -1 is used in place of the ID.
			entityQuery.AddConstraint("amorgannum", this.ID > 0 ? ID : -1);

			var resultSet = new LinkMeetingBodyToMemberCollection(entityQuery.Execute().ToElementList(-1, 0));
			var anySequencenumbersExist = false;
			foreach (var meetingBodyMemberLink in resultSet)
			{
				if (meetingBodyMemberLink.SequenceNumber > 0)
				{
					anySequencenumbersExist = true;
					break;
				}
			}

			if (!anySequencenumbersExist)
			{
                SetSequenceForUninitializedMeetingBodyLinks(resultSet);
			}
        }

        /// <summary>
        /// For load.
        /// <para>Sets the AvailableMembers and AssignedMembers properties.</para>
        /// </summary>
        /// <param name="properties">The backing elementlist</param>
        public override void LoadAdditionalItems(Element properties)
        {
            // Backfilling comes before GetLinks so the seqnum sort below sees the new numbers.
            if (!this.IsNew)
            {
                CheckForMissingSequenceNumbers(base.ID);
            }

            // A new body has no stored links, so it starts with an empty collection.
            LinkMeetingBodyToMemberCollection memberLinks = IsNew ? new LinkMeetingBodyToMemberCollection() : new LinkMeetingBodyToMemberCollection(GetLinks());

            var memberIds = memberLinks.Select(link => link.MemberId); 
            var membersSelected = new MeetingBodyMemberCollection(false);

            foreach (var currentLink in memberLinks)
            {
                // Links whose member is not found in AllMembers are left out of AssignedMembers.
                var associatedMember = AllMembers.FirstOrDefault(member => member.Id == currentLink.MemberId);

                if (associatedMember != null)
                {
                    //This gets the actual link data such as RoleId and SequenceNumber
                    MeetingBodyMember selectedMember = new MeetingBodyMember(associatedMember.BackingElement.Clone() as Element)
                    {
                        RoleId = currentLink.RoleId,
                        RoleName = currentLink.RoleName,
                        SequenceNumber = currentLink.SequenceNumber
                    };
                    // The role and sequence values are set on the Clone rather than on the element
                    // held by AllMembers.
                    membersSelected.Add(selectedMember);
                }
            }

            //Gets data of MeetingMines MeetingBodyMembers not related to a MeetingBody.
            IEnumerable<MeetingBodyMember> membersAvailable = GetAssociatedModels<MeetingBodyMember>(memberIds, AllMembers, false);

            SetValue("AvailableMembers", new MeetingBodyMemberCollection(membersAvailable, false).BackingElementList);
            SetValue("AssignedMembers", membersSelected.BackingElementList);
        }

        public override bool Save()
        {
            // Link rows are only touched after the body itself has saved. A failed save leaves the
            // existing links as they were.
            var returnVal = base.Save();
            if (returnVal == true)
            {
                var resultQuery = CreateUnnamedQuery("amorganxmember");
                resultQuery.AddConstraint("amorgannum", ID);

                // Clearing every link row first makes the save a full replacement: members removed
                // from the selection vanish, and re-inserting the rest cannot create duplicates.
                resultQuery.ExecuteForDelete();

                var linkRelationships = Model.SelectedMembers.Select(member => new LinkMeetingBodyToMember()
                {
                    MeetingBodyId = ID,
                    MemberId = member.Id,
                    RoleId = member.RoleId,
                    SequenceNumber = member.SequenceNumber
                });

                SaveNewItems(linkRelationships);

                // The future-meeting rows are deleted before they are added, so each selected
                // member ends up with a single row per future meeting.
                if (Model.AreAppliedToFutureMeetings)
                {
                    DeleteFutureMeetingXMemberReferences(this.ID);
                    AddFutureMeetingXMemberReferences(this.ID, Model.SelectedMembers);
                }
            }
            return returnVal;
        }

        public override bool Delete()
        {
            bool returnVal = false;
            if (base.Delete())
            {
                // The link rows are removed only after the body row itself was deleted.
                Meldanix.Entity.Query entityQuery = this.CreateQuery("AM - MeetingBody By Members");
                entityQuery.AddConstraint("amorgannum", this.ID);

                entityQuery.ExecuteForDelete();
                returnVal = true;
            }
            return returnVal;
        }

        public override Meldanix.Entity.ValidationIssueList ValidateDelete()
        {
            object pKValue;
            // Returns null when the primary key value is not present.
            if (this.TryGetValue(this.Type.PrimaryKey.ColumnName, out pKValue))
            {
                return DataValidation.ValidateDelete(Convert.ToInt64(pKValue), "ammeetingtype", "ammeetingtypenum", "ammeetingtype", Type, this.Repository, this.Session);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Creates one link for each pair of future meeting and member. For example, 3 meetings and
        /// 4 members give 12 new rows.
        /// </summary>
        private void AddFutureMeetingXMemberReferences(long organizationID, MeetingBodyMemberCollection membersToAdd)
        {

            var resultQuery = CreateUnnamedQuery("ammeeting");
            // Meetings are matched through their meeting type's amorgannum and must lie after
            // "~today".
            resultQuery.AddConstraint("ammeetingtypenum.amorgannum", organizationID);
            resultQuery.AddConstraint("ammeetingtime", "~today", QueryOperator.GreaterThan);
            //End of Query clause 

            var resultSet = new MeetingCollection(resultQuery.Execute().ToElementList());
            var linkRelationships = new List<LinkMeetingToMember>();
            foreach (Meeting meeting in resultSet)
            {
                foreach (MeetingBodyMember member in membersToAdd)
                {
                    var linkXMember = new LinkMeetingToMember()
                    {
                        FirstName = member.FirstName,
                        MiddleName = member.MiddleName,
                        LastName = member.LastName,
                        MemberId = member.Id,
                        RoleId = member.RoleId,
                        Title = member.Title,
                        MeetingId = meeting.Id,
                        SequenceNumber = member.SequenceNumber,
                        IsNew = true
                    };

                    linkRelationships.Add(linkXMember);
                }
            }

            // The save is skipped when there are no future meetings or no members.
            if (linkRelationships.LongCount() > 0)
            {
                SaveNewItems(linkRelationships);
            }
        }

        /// <summary>
        /// Returns the IDs of the meeting types whose amorgannum equals the given value. The list
        /// is empty when none match.
        /// </summary>
        private IList<long> GetMeetingTypesAssociatedWithOrganization(long organizationNum)
        {
            var retList = new List<long>();

            var query = CreateUnnamedQuery("ammeetingtype");
            query.AddConstraint("amorgannum", organizationNum);

            foreach (MeetingType type in new MeetingTypeCollection(query.Execute().ToElementList()))
            {
                retList.Add(type.Id);
            }
            return retList;
        }

        /// <summary>
        /// Adds one constraint per item and marks the first as opening a group and the last as
        /// closing it. Items inside the group are joined by innerConnector, and the last one uses
        /// trailingConnector. For example, types [3, 7] give "3" with groupStart 1 joined by Or,
        /// then "7" with groupEnd 1 joined by trailingConnector. A single item both opens and
        /// closes the group. An empty list adds nothing.
        /// </summary>
        public void AddIsolatedWhereElement(IList<long> sourceCollection, ref Query targetQuery, string itemDataAddress, QueryOperator itemOperator, QueryConnector innerConnector, QueryConnector trailingConnector = 0)
        {
            long index = 0;
            long groupStart = 0;
            long groupEnd = 0;
            QueryConnector connector = innerConnector;

            foreach (long item in sourceCollection)
            {
                //if this is the first element in a collection set group start to 1 and set group end to 0          
                groupStart = (index == 0) ? 1 : 0;
                // Reset on every item, so only the last item can close the group.
                groupEnd = 0;

                //if this is the last element in the collection set the group end to 1 and ensure correct qaeryconnector
                if (index == sourceCollection.LongCount() - 1)
                {
                    connector = trailingConnector;
                    groupEnd = 1;
                }

                targetQuery.AddConstraint(itemDataAddress, item.ToString(), itemOperator, connector, groupStart, groupEnd);

                index++;
            }

        }

        /// <summary>
        /// This method deletes the member references of future meetings whose meeting type belongs to the organization
        /// </summary>
        /// <param name="organizationID">the id of the organization to check on</param>
        private void DeleteFutureMeetingXMemberReferences(long organizationID)
        {
            // Returns early when there are no meeting types, since an empty list would add no type
            // constraints to the meeting query below.
            IList<long> meetingTypes = GetMeetingTypesAssociatedWithOrganization(organizationID);
            if (meetingTypes.Count == 0)
            {
                return;
            }

            var resultQuery = CreateUnnamedQuery("ammeeting");
            // The column list is cleared so that this query, used as a subquery, yields only
            // ammeetingnum.
            resultQuery.Columns.Clear();
            resultQuery.AddColumn("ammeetingnum");
            resultQuery.AddConstraint("ammeetingtime", "~today", QueryOperator.GreaterThan, QueryConnector.And, 0, 0);
            // Taken together this selects meetings after today whose type is any of the body's
            // types.
            AddIsolatedWhereElement(meetingTypes, ref resultQuery, "ammeetingtypenum", QueryOperator.Equal, QueryConnector.Or);

            var deleteQuery = CreateUnnamedQuery("ammeetingxmember");
            // Deletes the member rows of every meeting returned by the subquery.
            deleteQuery.AddSubQueryConstraint("ammeetingnum", QueryOperator.WithIn, resultQuery, QueryConnector.And, 0, 0);

            deleteQuery.ExecuteForDelete(true);
        }

        private ElementList GetLinks()
        {
            var entityQuery = this.CreateQuery("AM - MeetingBody By Members");
            entityQuery.AddColumn("seqnum");
            entityQuery.AddConstraint("amorgannum", this.ID > 0 ? ID : -1);
            // The ascending seqnum sort sets the order of AssignedMembers in LoadAdditionalItems.
            entityQuery.AddSort(new Sort { Ascending = true, DataAddress = "seqnum" });

            return entityQuery.Execute().ToElementList();
        }
    }
}

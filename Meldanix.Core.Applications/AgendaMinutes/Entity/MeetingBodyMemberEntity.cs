/*
 * Handles one member record and keeps the shared AllMembers list up to date as members are added,
 * changed or deleted. A delete is first checked against the body-member link table, and only if
 * that check returns null against the meeting-member table. Loading an existing member also loads
 * its contacts. Deleting a member removes its contact rows and its body links.
 */
using System.Collections.Generic;
using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Localization;
using Meldanix.Types;
using Meldanix.Entity;
using System;
using Meldanix.Common.Canvas;

namespace Meldanix.Core.Applications.AgendaMinutes.Entity
{
    public class MeetingBodyMemberEntity : AmEntityItem<MeetingBodyMember>
    {
        #region Properties

        public override IEnumerable<DataValidator> Validations
        {
            get
            {
                yield return new DataValidator("FirstName", 50, true, string.Format(Strings.GetString("STR_AM_FIELDRANGE"), "50"));
                yield return new DataValidator("LastName", 50, true, string.Format(Strings.GetString("STR_AM_FIELDRANGE"), "50"));
                yield return new DataValidator("MiddleName", 50, false, string.Format(Strings.GetString("STR_AM_FIELDRANGE"), "50"));
                yield return new DataValidator("Title", 50, true, string.Format(Strings.GetString("STR_AM_FIELDRANGE"), "50"));
            }
        }

        #endregion

        #region Methods

        public override Meldanix.Entity.ValidationIssueList ValidateDelete()
        {
            // Stays null when the primary key value is not present.
            Meldanix.Entity.ValidationIssueList returnVal = null;
            object pKValue;
            if (this.TryGetValue(this.Type.PrimaryKey.ColumnName, out pKValue))
            {
                returnVal = DataValidation.ValidateDelete(Convert.ToInt64(pKValue), "amorganxmember", "amorgannum", "amorganization", Type, this.Repository, this.Session);
                // The second check runs only when the first one returned null.
                if (returnVal == null)
                {
                    returnVal = DataValidation.ValidateDelete(Convert.ToInt64(pKValue), "ammeetingxmember", "ammeetingnum", "ammeeting", Type, this.Repository, this.Session);
                }
            }
            return returnVal;
        }

        public override void LoadAdditionalItems(Element properties)
        {
            // New members, whose ID is not positive, get no contact collection.
            if (ID > 0)
            {
                var entityQuery = CreateQuery("AM - Contacts List");
                entityQuery.AddConstraint("ammembernum", ID);

                var collection = new ContactInfoCollection(entityQuery.Execute().ToElementList(100));
                SetValue("ContactCollection", collection.BackingElementList);
            }
        }

        public override bool Save()
        {
            // Both AllMembers and IsNew are read before base.Save, so the branch below reflects
            // the state before saving.
            var firstAdd = AllMembers;
            bool isNew = IsNew;
            var returnVal = base.Save();

            if (returnVal && isNew == true)
                firstAdd.TryAdd(Model);
            else if (returnVal)
            {
                // For an existing member, the old entry is swapped for the saved model so
                // AllMembers holds the current values.
                var old = firstAdd.Find(m => m.Id == ID);
                firstAdd.Remove(old);
                firstAdd.TryAdd(Model);
            }

            return returnVal;
        }

        public override bool Delete()
        {
            bool returnVal = false;
            // AllMembers is read before base.Delete runs, and the member is taken out of it only
            // if that delete succeeds.
            var members = AllMembers;
            if (base.Delete())
            {
                var entityQuery = this.CreateQuery("AM - Contacts List");
                entityQuery.AddConstraint("ammembernum", ID);

                entityQuery.ExecuteForDelete();

                // Removes this member's links to every meeting body, matched on ammembernum.
                var linkQuery = this.CreateQuery("AM - MeetingBody By Members");
                linkQuery.AddConstraint("ammembernum", ID);

                linkQuery.ExecuteForDelete();


                var old = members.Find(m => m.Id == ID);
                members.Remove(old);
                returnVal = true;
            }
            return returnVal;
        }

        #endregion
    }
}

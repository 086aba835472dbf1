namespace Meldanix.Core.Applications.AgendaMinutes.Entity
{
    using Meldanix.Common.Canvas;
    using Meldanix.Entity;
    using Meldanix.Entity.Common;

    using Meldanix.Logging; 
    using Meldanix.Localization;

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// Share class for validating deletion of related items.
    /// </summary>
    public static class DataValidation
    {
        /// <summary>
        /// Validate that deleting the selected item is valid.
        /// </summary>
        /// <param name="itemBeingDeletedID">The selected item to delete.</param>
        /// <param name="crossItemTable">The cross item table name to check in the database.</param>
        /// <param name="crossItemKeyColumn">The underlying column in the cross item table that holds the ID 
        /// of the instance items.</param>
        /// <param name="instanceItemTable">The table name of the items that reference the item being deleted.</param>
        /// <param name="type">The type of the item to check.</param>
        /// <param name="repository">The entity type repository.</param>
        /// <param name="session">The session in which to do the deleting.</param>
        /// <returns>Returns the validation issue list.</returns>
        public static ValidationIssueList ValidateDelete(
            long itemBeingDeletedID,
            string crossItemTable,
            string crossItemKeyColumn,
            string instanceItemTable,
            EntityType type,
            TypeRepository repository,
            Session session)
        {
            // Overload that uses the deleted type's own primary key column name as the column to
            // match in the cross table.
            return ValidateDelete(itemBeingDeletedID, crossItemTable, type.PrimaryKey.ColumnName, crossItemKeyColumn, instanceItemTable, type, repository, session);
        }

        /// <summary>
        /// Validate that deleting the selected item is valid.
        /// </summary>
        /// <param name="itemBeingDeletedID">The selected item to delete.</param>
        /// <param name="crossItemTable">The cross item table name to check in the database.</param>
        /// <param name="pkColumnName">The primary key column name within the cross-item table.</param>
        /// <param name="crossItemKeyColumn">The underlying column in the cross item table that holds the ID of the instance items.</param>
        /// <param name="instanceItemTable">The table name of the items that reference the item being deleted.</param>
        /// <param name="type">The type of the item to check.</param>
        /// <param name="repository">The entity type repository.</param>
        /// <param name="session">The session in which to do the deleting.</param>
        /// <returns>Returns the validation issue list.</returns>
        public static ValidationIssueList ValidateDelete(
            long itemBeingDeletedID,
            string crossItemTable,
            string pkColumnName,
            string crossItemKeyColumn,
            string instanceItemTable,
            EntityType type,
            TypeRepository repository,
            Session session)
        {
            // Returns null when nothing references the item; otherwise it returns one user-visible
            // issue listing the referencing items.
            EntityType crossItemType = repository.Types.Find(crossItemTable);
            var query = repository.CreateQuery(session, crossItemType);
            query.AddColumn(pkColumnName);
            // Turns off user security so that references the current user cannot see still block
            // the delete.
            query.UserSecureQuery = false;
            query.AddConstraint(pkColumnName, itemBeingDeletedID);
            if (!string.IsNullOrEmpty(crossItemKeyColumn))
            {
                // Without a key column, the referencing ID is read from pkColumnName itself; see
                // the check in the loop below.
                query.AddColumn(crossItemKeyColumn);
            }

            Results results = query.Execute();
            var retVal = new ValidationIssueList();
            EntityType instanceItemType = repository.Types.Find(instanceItemTable);
            string errorString = string.Format(
                Strings.GetString("STR_AM_CANNOTDELETEFIELD"),
                type.GetInstanceNameValue(session, itemBeingDeletedID));
            // The message body starts with a blank line, then the localized error naming the item,
            // then another blank line before the list.
            StringBuilder msgBuilder = new StringBuilder("\r\n" + errorString + "\r\n\r\n");
            var displayedIds = new List<long>();
            foreach (EntityItem item in results)
            {
                long displayItemId = item.GetLongValue(
                    string.IsNullOrEmpty(crossItemKeyColumn) ? pkColumnName : crossItemKeyColumn);
                // Several cross rows can point to the same instance, so each ID is listed once.
                if (!displayedIds.Contains(displayItemId))
                {
                    try
                    {
                        msgBuilder.AppendLine("-" + instanceItemType.GetInstanceNameValue(session, displayItemId));
                    }
                    catch (Exception e) 
                    {
                        // A name that cannot be resolved is logged and shown as a "cannot find"
                        // line, so the delete is still blocked.
                        ErrorViewerWriter.Write(e);
                        string s = string.Format(Strings.GetString("STR_AM_CANNOTFINDREF"), instanceItemType.Name, displayItemId);
                        msgBuilder.AppendLine("-" + s);
                    }
                    displayedIds.Add(displayItemId);
                }

                // The listing stops at 10 distinct names and then adds a note that the list was
                // cut short.
                if (displayedIds.Count > 9)
                {
                    msgBuilder.AppendLine("-- " + Strings.GetString("STR_AM_WARNLISTLIMITED") + " --");
                    break;
                }
            }

            if (displayedIds.Count > 0)
            {
                var validationIssue = new ValidationIssue(ValidationIssueType.UserVisible, msgBuilder.ToString());
                retVal.Add(validationIssue);
                return retVal;
            }

            return null;
        }
    }
}

/*
 * Gives roles a required name rule and a delete check keyed on the role's own primary key value.
 */
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Common.Canvas;
using Meldanix.Entity;
using Meldanix.Localization;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Applications.AgendaMinutes.Entity
{
    /// <summary>
    /// Role with a name of at most 255 characters.
    /// </summary>
    public class RoleEntity: AmEntityItem<Meldanix.Applications.AgendaMinutes.Common.Model.Role>
    {
        #region AmEntityItem Overrides

        public override IEnumerable<DataValidator> Validations
        {
            get
            {
                // The 255 appears both as the length check and as text in the message, so changing
                // one means changing the other.
                yield return new DataValidator("Name", 255, true, string.Format(Strings.GetString("STR_AM_FIELDRANGE"), "255"));
            }
        }

        public override ValidationIssueList ValidateDelete()
        {
            object value;
            // When the item has no primary key value, no check runs and null is returned instead
            // of an issue list.
            if (TryGetValue(Type.PrimaryKey.ColumnName, out value))
            {
                // Deleting is checked against organisation member rows before it is allowed.
                return DataValidation.ValidateDelete(Convert.ToInt64(value), "amorganxmember", "amorgannum", "amorganization", Type, Repository, Session);
            }
            return null;
        }

        #endregion

    }
}

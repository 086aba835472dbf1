/*
 * Describes a folio to user group link by both IDs. For example, FolioID 5 and UserGroupID 2 give
 * "Folio: 5, UserGroup: 2".
 */
using System.Globalization;

namespace Meldanix.Disconnected.Core.Data
{
    sealed class FolioUserGroupConverter : GenericConverter<FolioUserGroup>
    {
        protected override string GenerateFormattedDescriptionString(FolioUserGroup value, CultureInfo culture)
        {
            return string.Format(culture, "Folio: {0}, UserGroup: {1}", value.FolioID, value.UserGroupID);
        }
    }
}

/*
 * Shows a user as data source and name joined by a backslash. For example, DataSource Main and
 * Name clerk give "Main\clerk".
 */
using System.Globalization;

namespace Meldanix.Disconnected.Core.Data
{
    sealed class UserInfoTypeConverter : GenericConverter<UserInfoDataObject>
    {
        protected override string GenerateFormattedDescriptionString(UserInfoDataObject user, CultureInfo culture)
        {
            return user.DataSource + "\\" + user.Name;
        }
    }
}

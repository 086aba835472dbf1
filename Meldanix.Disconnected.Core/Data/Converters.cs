/*
 * Supplies a description string for each of seven data types by overriding
 * GenerateFormattedDescriptionString of a shared generic converter base. Each override builds the
 * string only from the value's own properties. Some overrides format with the supplied culture,
 * and the rest return a single property and ignore the culture.
 */
using System;
using System.Globalization;
using Meldanix.Disconnected;

namespace Meldanix.Disconnected.Core.Data
{
    internal sealed class KeySetConverter : GenericConverter<KeySet>
    {
        /// <summary>
        /// Returns the key set's name unchanged, and the culture argument is not used.
        /// </summary>
        protected override string GenerateFormattedDescriptionString( KeySet value, CultureInfo culture )
        {
            return value.Name;
        }
    }

    internal sealed class CurrencyFormatConverter : GenericConverter<CurrencyFormat>
    {
        protected override string GenerateFormattedDescriptionString( CurrencyFormat value, CultureInfo culture )
        {
            return value.CurrencyName;
        }
    }

    internal sealed class CrossReferenceConverter : GenericConverter<CrossReference>
    {
        protected override string GenerateFormattedDescriptionString( CrossReference value, CultureInfo culture )
        {
            // The culture is passed to the format call, so source 5 and target 9 give "Cross
            // Reference: 5 → 9".
            return String.Format( culture, "Cross Reference: {0} → {1}", value.SourceDocumentID, value.TargetDocumentID );
        }
    }

    internal sealed class UserInfoUserGroupConverter : GenericConverter<UserInfoUserGroup>
    {
        protected override string GenerateFormattedDescriptionString(UserInfoUserGroup value, CultureInfo culture)
        {
            // Names both identifiers, so a link between user 7 and group 2 reads "UserInfo: 7,
            // UserGroup: 2".
            return String.Format( culture, "UserInfo: {0}, UserGroup: {1}", value.UserID, value.UserGroupID );
        }
    }

    internal sealed class ProductTypeConverter : GenericConverter<ProductType>
    {
        protected override string GenerateFormattedDescriptionString(ProductType value, CultureInfo culture)
        {
            // A product type named "Size" with value 3 is shown as "Size: 3".
            return String.Format( culture, "{0}: {1}", value.Name, value.Value );
        }
    }

    internal sealed class InstallationConverter : GenericConverter<Installation>
    {
        protected override string GenerateFormattedDescriptionString(Installation value, CultureInfo culture)
        {
            // Describes an installation by its data source string alone.
            return value.DataSource;
        }
    }

    internal sealed class UserOptionConverter : GenericConverter<UserOption>
    {
        protected override string GenerateFormattedDescriptionString(UserOption value, CultureInfo culture)
        {
            // User 4 with option "Theme" set to "Dark" gives "4: Theme = Dark".
            return String.Format( culture, "{0}: {1} = {2}", value.UserNum, value.OptionName, value.Value );
        }
    }
}

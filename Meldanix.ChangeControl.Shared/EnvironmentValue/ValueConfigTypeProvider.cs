/*
 * Builds the list of configuration types offered for environment values: each migration type that
 * has at least one value definition and a type definition licensed for export, followed by one
 * General entry for global values.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Models;
using Meldanix.ChangeControl.Shared.TypeDefinitionHelpers;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Data;
using Meldanix.Localization;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue
{
    public class ValueConfigTypeProvider
    {
        private readonly IValueDefinitionIndex _valueIndex;
        private readonly ITypeDefinitionIndex _typeIndex;
        private readonly ILicenseHelper _licensing;

        public ValueConfigTypeProvider(IValueDefinitionIndex valueIndex, ITypeDefinitionIndex typeIndex, ILicenseHelper licenseHelper)
        {
            _valueIndex = valueIndex;
            _typeIndex = typeIndex;
            _licensing = licenseHelper;
        }

        public IEnumerable<EnvironmentValueConfigType> GetSupportedMigrationTypes()
        {
            // SelectMany pairs each type with each of its type definitions, so every licensed one
            // adds an entry; names use the current UI culture, and the Unknown entry labelled
            // STR_RC_GENERAL is always appended last, regardless of licensing.
            return _valueIndex.GetMigrationItemsForDefinitions()
                .SelectMany(possibleType => _typeIndex.GetTypeDefinition(possibleType), (MigrationItemType possibleType, IETypeDefinitionBase typeDef) => new { possibleType, typeDef })
                .Where(a => a.typeDef.IsLicensedForExport(_licensing))
                .Select(a => new EnvironmentValueConfigType(a.possibleType.GetTranslatedString(System.Globalization.CultureInfo.CurrentUICulture), a.possibleType))
                .Append(new EnvironmentValueConfigType(Strings.GetString("STR_RC_GENERAL"), MigrationItemType.Unknown));
        }
    }
}

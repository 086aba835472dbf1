/*
 * Declares two internal IEncryptedValue definitions. UnityConnectionInfo covers the
 * UNITYCONNSTRING column of unityconninfo for ApplicationServer items. UnityConfigurationInfo
 * covers UNITYCONFIGVALUE of unityconfigitem for UnityConfiguration items. Both name
 * CryptoContext.UnityConnectionInfo, each with its own table's CRYPTOTYPE column.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    /// <summary>
    /// Unity Connection info. 
    /// </summary>
    internal class UnityConnectionInfo : StaticColumnValueDefinition, IEncryptedValue
    {
        public UnityConnectionInfo() : base(
            EnvironmentValueType.UnityConnectionInfo,
            MigrationItemType.ApplicationServer, 
            unityconninfo.TableName,
            unityconninfo.Columns.UNITYCONNSTRING)
        {
        }

        /// <inheritdoc />
        public override bool IsSensitiveValue => true;

        /// <summary>
        /// TypeColumn points at CRYPTOTYPE in unityconninfo, the table bound by the constructor.
        /// </summary>
        public CryptoContext Context => CryptoContext.UnityConnectionInfo;

        /// <inheritdoc />
        public Data.DatabaseColumn TypeColumn => unityconninfo.Columns.CRYPTOTYPE;
    }
    
    /// <summary>
    /// Unity Configuration. 
    /// </summary>
    internal class UnityConfigurationInfo : StaticColumnValueDefinition, IEncryptedValue
    {
        /// <summary>
        /// Unlike UnityConnectionInfo, this class leaves IsSensitiveValue at the base default. Its
        /// ClearIfNoDestinationValue is a get-only auto-property with no initializer or assignment,
        /// so it always reads false.
        /// </summary>
        public UnityConfigurationInfo() : base(
            EnvironmentValueType.UnityConfigurationInfo,
            MigrationItemType.UnityConfiguration,
            unityconfigitem.TableName,
            unityconfigitem.Columns.UNITYCONFIGVALUE)
        {
        }

        /// <inheritdoc />
        public override bool ClearIfNoDestinationValue { get; }

        /// <summary>
        /// Returns the same UnityConnectionInfo context as the connection definition, so both
        /// columns share one context value.
        /// </summary>
        public CryptoContext Context => CryptoContext.UnityConnectionInfo;

        /// <inheritdoc />
        public Data.DatabaseColumn TypeColumn => unityconfigitem.Columns.CRYPTOTYPE;
    }
}

/*
 * Turns an Epic authentication model into the core authentication properties. The data source name
 * is read from the provider on every call. The Epic user ID and environment ID travel as
 * additional properties under fixed keys. The signed properties turn off query metering and
 * license consumption.
 */
using Meldanix.Common;
using Meldanix.Core;

namespace Meldanix.Epic.ROI.Services
{
    internal sealed class EpicStatelessAuthenticationPropertiesProvider : IAuthenticationPropertiesProvider
    {
        private readonly IDataSourceProvider _dataSourceProvider;

        public EpicStatelessAuthenticationPropertiesProvider(IDataSourceProvider dataSourceProvider)
        {
            Guard.VerifyArgumentNotNull(dataSourceProvider, nameof(dataSourceProvider));

            _dataSourceProvider = dataSourceProvider;
        }

        public AuthenticationProperties GetProperties(IEpicAuthenticationModel authModel)
        {
            Guard.VerifyArgumentNotNull(authModel, nameof(authModel));

            return new AuthenticationProperties
            {
                Datasource = _dataSourceProvider.DataSourceName,
                Username = authModel.Username,
                Password = authModel.Password,
                AdditionalProperties =
                {
                    {"EpicUsername", authModel.UserID},
                    {"EpicEnvironmentID", authModel.EnvironmentID}
                },
                SignedProperties =
                {
                    QueryMetering = false,
                    ConsumeLicense = false
                }
            };
        }
    }
}

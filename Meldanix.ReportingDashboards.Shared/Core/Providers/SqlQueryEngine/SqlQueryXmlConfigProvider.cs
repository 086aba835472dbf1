/*
 * Builds SQL query XML configs from either an XML string or an XmlDocument, handing each new
 * config the same four services this provider received at construction. The services are
 * null-checked once in the constructor and then shared by every config created afterwards, so the
 * provider holds no other state and the two factory methods can be called in any order.
 */
namespace Meldanix.ReportingDashboards.Shared.Core.Providers.SqlQueryEngine
{
    using System.Xml;

    using Meldanix.Common;
    using Meldanix.ReportingDashboards.Shared.Core.SqlQueryEngine;
    using Meldanix.ReportingDashboards.Shared.CoreAbstractions;
    using Meldanix.ReportingDashboards.Shared.Providers.SqlQueryEngine;
    using Meldanix.ReportingDashboards.Shared.Services;
    using Meldanix.ReportingDashboards.Shared.Services.Data;
    using Meldanix.ReportingDashboards.Shared.SqlQueryEngine;

    class SqlQueryXmlConfigProvider : ISqlQueryXmlConfigProvider
    {
        private ICoreAbsStrings _coreAbsStrings;
        private IRDColumnService _rdColumnService;
        private IOperatorService _operatorService;
        private IInputDataTypeService _idtService;

        /// <summary>
        /// Checking here means a missing service fails when the provider is built rather than later
        /// inside a config that tries to use it.
        /// </summary>
        public SqlQueryXmlConfigProvider(ICoreAbsStrings coreAbsStrings, IRDColumnService rdColumnService, IOperatorService operatorService, IInputDataTypeService idtService)
        {
            Guard.VerifyArgumentNotNull(coreAbsStrings, nameof(coreAbsStrings));
            Guard.VerifyArgumentNotNull(rdColumnService, nameof(rdColumnService));
            Guard.VerifyArgumentNotNull(operatorService, nameof(operatorService));
            Guard.VerifyArgumentNotNull(idtService, nameof(idtService));

            _coreAbsStrings = coreAbsStrings;
            _rdColumnService = rdColumnService;
            _operatorService = operatorService;
            _idtService = idtService;
        }

        /// <summary>
        /// The string overload passes the XML last while the XmlDocument overload passes it first;
        /// they reach different SqlQueryXmlConfig constructors, so keep each argument order as it
        /// is.
        /// </summary>
        public ISqlQueryXmlConfig CreateSqlQueryXmlConfig(string xmlDoc)
        {
            return new SqlQueryXmlConfig(_coreAbsStrings, _rdColumnService, _operatorService, _idtService, xmlDoc);
        }

        public ISqlQueryXmlConfig CreateSqlQueryXmlConfig(XmlDocument xmlDoc)
        {
            return new SqlQueryXmlConfig(xmlDoc, _coreAbsStrings, _rdColumnService, _operatorService, _idtService);
        }
    }
}

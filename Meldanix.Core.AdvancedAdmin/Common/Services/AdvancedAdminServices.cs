/*
 * Holds the string names of admin service calls and the keys of their input and output values.
 * Each operation class pairs a Name with Input and Output key sets, and ComponentElement lists the
 * field keys of a component description.
 */
namespace Meldanix.Core.AdvancedAdmin.Common.Services
{
    /// <summary>
    /// Every member is a const string, so its value is copied into each assembly that uses it, and
    /// changing one needs those assemblies rebuilt.
    /// </summary>
    public static class AdvancedAdminServices
    {
        /// <summary>
        /// Input keys name a data source, a tenant name and an environment type; Output keys name
        /// the two statuses and the tenant.
        /// </summary>
        public static class CreateTenant
        {
            public const string Name = "CreateTenant";

            public static class Input
            {
                /// <summary>
                /// DatasourceName is spelled with a lower-case s in every input here, unlike the
                /// DataSourceName properties on the interfaces.
                /// </summary>
                public const string DatasourceName = "DatasourceName";
                public const string TenantName = "TenantName";
                public const string EnvironmentType = "EnvironmentType";
            }

            public static class Output
            {
                /// <summary>
                /// These two keys equal the property names of IAdminOperation, and every Output
                /// class here repeats them with the same text.
                /// </summary>
                public const string ActualOperationStatus = "ActualOperationStatus";
                public const string ExpectedOperationStatus = "ExpectedOperationStatus";
                public const string Tenant = "Tenant";
            }
        }

        /// <summary>
        /// Field keys of a component description; all but ComponentCategoryType match an
        /// IComponentRawInfo property, whose category property is ComponentCategory.
        /// </summary>
        public static class ComponentElement
        {
            public const string ComponentType = "ComponentType";
            public const string ComponentCategoryType = "ComponentCategoryType";
            public const string ComponentVersion = "ComponentVersion";
            public const string ComponentHostName = "ComponentHostName";
            public const string ComponentDomainName = "ComponentDomainName";
            public const string ComponentLocation = "ComponentLocation";
            public const string ComponentLocationType = "ComponentLocationType";
            public const string ComponentPrimaryConfigFileLocation = "ComponentPrimaryConfigFileLocation";
            public const string ComponentSecondaryConfigFileLocation = "ComponentSecondaryConfigFileLocation";
        }

        /// <summary>
        /// Takes the whole component description under one key rather than separate fields, and
        /// returns the component under Component.
        /// </summary>
        public static class DeleteComponent
        {
            public const string Name = "DeleteComponent";

            public static class Input
            {
                public const string ComponentRawInfo = "ComponentRawInfo";
            }

            public static class Output
            {
                public const string ActualOperationStatus = "ActualOperationStatus";
                public const string ExpectedOperationStatus = "ExpectedOperationStatus";
                public const string Component = "Component";
            }
        }

        /// <summary>
        /// Takes the same inputs as GetExistingTenant, a data source and a tenant name, with no
        /// environment type.
        /// </summary>
        public static class DeleteTenant
        {
            public const string Name = "DeleteTenant";

            public static class Input
            {
                public const string DatasourceName = "DatasourceName";
                public const string TenantName = "TenantName";
            }

            public static class Output
            {
                public const string ActualOperationStatus = "ActualOperationStatus";
                public const string ExpectedOperationStatus = "ExpectedOperationStatus";
                public const string Tenant = "Tenant";
            }
        }

        public static class GetExistingTenant
        {
            public const string Name = "GetExistingTenant";

            public static class Input
            {
                public const string DatasourceName = "DatasourceName";
                public const string TenantName = "TenantName";
            }

            public static class Output
            {
                public const string ActualOperationStatus = "ActualOperationStatus";
                public const string ExpectedOperationStatus = "ExpectedOperationStatus";
                public const string Tenant = "Tenant";
            }
        }

        /// <summary>
        /// Declares no Input keys, only the two status keys, so its inputs are not named here.
        /// </summary>
        public static class GetNewOrExistingComponent
        {
            public const string Name = "GetNewOrExistingComponent";

            public static class Output
            {
                public const string ActualOperationStatus = "ActualOperationStatus";
                public const string ExpectedOperationStatus = "ExpectedOperationStatus";
            }
        }

        /// <summary>
        /// Uses the same input keys as CreateTenant, EnvironmentType included.
        /// </summary>
        public static class GetNewOrExistingTenant
        {
            public const string Name = "GetNewOrExistingTenant";

            public static class Input
            {
                public const string DatasourceName = "DatasourceName";
                public const string TenantName = "TenantName";
                public const string EnvironmentType = "EnvironmentType";
            }

            public static class Output
            {
                public const string ActualOperationStatus = "ActualOperationStatus";
                public const string ExpectedOperationStatus = "ExpectedOperationStatus";
                public const string Tenant = "Tenant";
            }
        }

        /// <summary>
        /// Names the tenant twice, with OldName and NewName, in place of the TenantName key the
        /// other tenant calls use.
        /// </summary>
        public static class UpdateTenant
        {
            public const string Name = "UpdateTenant";

            public static class Input
            {
                public const string DatasourceName = "DatasourceName";
                public const string OldName = "OldName";
                public const string NewName = "NewName";
                public const string EnvironmentType = "EnvironmentType";
            }

            public static class Output
            {
                public const string ActualOperationStatus = "ActualOperationStatus";
                public const string ExpectedOperationStatus = "ExpectedOperationStatus";
                public const string Tenant = "Tenant";
            }
        }
    }
}

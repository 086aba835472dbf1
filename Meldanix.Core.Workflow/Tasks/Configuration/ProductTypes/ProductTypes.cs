namespace Meldanix.Core.Workflow.Tasks.Configuration.ProductTypes
{
    /// <summary>
    /// The licensing SDK's names for the products the workflow task configuration checks by
    /// sdkProductType. Each stands for the <see cref="Meldanix.ProductType"/> code of the same product.
    /// </summary>
    public enum ProductTypes : long
    {
        SMS_SERVER = global::Meldanix.ProductType.SmsServer,
        SIGNATURE_INTEGRATIONS = global::Meldanix.ProductType.SignatureIntegrations,
    }
}

/*
 * Input keys for the e-commerce script: Documents in the base group, plus one extra key each for
 * the handling charge variant and the custom data variant.
 */
namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.ECommerce
{
    public static class ParameterNames
    {
        public static class IECommerceScript
        {
            public const string Documents = "Documents";
        }

        public static class IECommerceScript_CalculateHandlingCharges
        {
            public const string SubTotal = "SubTotal";
        }

        public static class IECommerceScript_GenerateCustomDataElement
        {
            public const string TransactionID = "TransactionID";
        }
    }
}

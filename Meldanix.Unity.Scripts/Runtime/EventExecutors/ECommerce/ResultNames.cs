/*
 * Result keys for the two e-commerce variants: a convenience charge and a handling charge from the
 * charge calculation, and custom data from generation. There is no base group here.
 */
namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.ECommerce
{
    public static class ResultNames
    {
        public static class IECommerceScript_CalculateHandlingCharges
        {
            public const string ConvenienceCharge = "ConvenienceCharge";
            public const string HandlingCharge = "HandlingCharge";
        }

        public static class IECommerceScript_GenerateCustomDataElement
        {
            public const string CustomData = "CustomData";
        }
    }
}

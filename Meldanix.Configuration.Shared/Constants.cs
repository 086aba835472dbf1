namespace Meldanix.Configuration.Shared
{
    /// <summary>
    /// Names that the configuration client and the server's repository item handlers share: the
    /// key and name columns of the EIS tables, and the tags under which an item's data objects
    /// travel in its repository item data (the client adds the main object under the empty tag
    /// and an on-ramp operation's items under "OPITEMS").
    /// </summary>
    public static class Constants
    {
        public static class EisOffRamp
        {
            public const string EisOffRampNum = "eisofframpnum";
            public const string OffRampName = "offrampname";
            public const string EisOffRamp_Binding = "";
        }

        public static class EisOnRampOperation
        {
            public const string EisOnRampOperation_Binding = "";
        }

        public static class EisOpItem
        {
            public const string EisOpItem_Bindings = "OPITEMS";
        }

        public static class EISMbMsgTypeMapping
        {
            public const string EISMbMsgTypMapNum = "eismbmsgtypmapnum";
            public const string EISMsgTypeNum = "eismsgtypenum";
            public const string EisMbMsgTypeMapping_Binding = "";
        }

        public static class EisSerializationType
        {
            public const string EisSerialRuleNum = "eisserliznrulenum";
            public const string EisSerializationType_Binding = "";
        }
    }
}

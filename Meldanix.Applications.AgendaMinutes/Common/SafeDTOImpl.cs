namespace Meldanix.Applications.AgendaMinutes.Common {
    /// <summary>The numbers the legacy document data transfer objects give.</summary>
    public static class SafeDTOImpl {
        public static class DocDTO {
            /// <summary>The kind of a form instance (ufforminstance.ufinstancetype): a form held
            /// by a document is 0 (Meldanix.Common.Forms.FormInstanceType.Document).</summary>
            public enum DD_ENUM_INSTANCETYPE : long {
                DD_ENUM_INSTANCE_DOCTYPE = 0,
            }
        }
    }
}

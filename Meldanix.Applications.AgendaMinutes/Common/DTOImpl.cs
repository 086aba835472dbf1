namespace Meldanix.Applications.AgendaMinutes.Common {
    /// <summary>The numbers the legacy data transfer objects give the kinds of items.</summary>
    public static class DTOImpl {
        public static class Workflow {
            /// <summary>The kind of item a form instance belongs to (ufforminstance.ufitemtype):
            /// the numbers the forms data access stores for a document and an agenda item.</summary>
            public enum DD_ENUM_ITEMTYPE : long {
                DD_ENUM_ITEM_DOCUMENT = 0,
                DD_ENUM_ITEM_AGENDA_ITEM = 3,
            }
        }
    }
}

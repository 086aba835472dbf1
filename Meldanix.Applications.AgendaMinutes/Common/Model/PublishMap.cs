namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    /// <summary>A meeting type's publish map (ampublishmap): documents of one item type are published as another.
    /// The values are kept in the backing element under the table's column names.</summary>
    public class PublishMap : AmModelBase {
        /// <summary>The flag bit of the map used for item types that have no map of their own.</summary>
        public const long DefaultMapFlag = 0x1;

        public override string TableName {
            get { return "ampublishmap"; }
        }

        protected override string IdColumn {
            get { return "ampublishmapnum"; }
        }

        public long MeetingTypeId {
            get { return BackingElement.GetRequestProperty("ammeetingtypenum", 0L); }
            set { BackingElement.SetProperty("ammeetingtypenum", value); }
        }
        public long ItemTypeId {
            get { return BackingElement.GetRequestProperty("itemtypenum", 0L); }
            set { BackingElement.SetProperty("itemtypenum", value); }
        }
        public long PublishedItemTypeId {
            get { return BackingElement.GetRequestProperty("publishitemtypenum", 0L); }
            set { BackingElement.SetProperty("publishitemtypenum", value); }
        }
        public long Flags {
            get { return BackingElement.GetRequestProperty("flags", 0L); }
            set { BackingElement.SetProperty("flags", value); }
        }
        public bool IsDefault {
            get { return (Flags & DefaultMapFlag) != 0; }
        }
    }
}

namespace Meldanix.Applications.Minutes.Common {
    /// <summary>A text field of an item or section.</summary>
    public class ItemField {
        public ItemField() {
            IsNew = true;
        }

        /// <summary>A field loaded from its stored row.</summary>
        public ItemField(long id) {
            ID = id;
        }

        public long ID { get; set; }
        public string Name { get; set; }
        public string Text { get; set; }
        public long TextTypeId { get; set; }
        public long Flags { get; set; }
        public long Sequence { get; set; }
        public bool IsNew { get; set; }

        /// <summary>Gives the object the ID of its stored row; it is no longer new.</summary>
        public void SetId(long id) {
            ID = id;
            IsNew = false;
        }
    }
}

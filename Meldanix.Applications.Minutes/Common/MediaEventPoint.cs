namespace Meldanix.Applications.Minutes.Common {
    /// <summary>
    /// The point in the meeting's media where an item starts, as an offset in seconds.
    /// </summary>
    public class MediaEventPoint {
        public MediaEventPoint() {
            IsNew = true;
        }

        /// <summary>An event point loaded from its stored row.</summary>
        public MediaEventPoint(long id) {
            ID = id;
        }

        public long ID { get; set; }
        /// <summary>The offset in the media, in seconds.</summary>
        public long Offset { get; set; }
        public bool IsNew { get; set; }
        public bool IsAltered { get; set; }

        /// <summary>Gives the object the ID of its stored row; it is no longer new.</summary>
        public void SetId(long id) {
            ID = id;
            IsNew = false;
        }

        /// <summary>Marks the object as saved: not altered since.</summary>
        public void Clean() {
            IsAltered = false;
        }
    }
}

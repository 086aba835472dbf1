/*
 * Holds one audio track's attributes as strings in public fields with a getter for each, returned
 * unchanged; the fields are public, so values are assigned directly.
 */
namespace Meldanix.Core.Media.Twistage
{
    public class TrackInfo
    {
        public string track_id;
        public string created_at;
        public string description;
        public string publisher_name;
        public string title;
        public string status;
        public string contributor;
        /// <summary>
        /// Duration and the counts are strings, so callers must parse them before doing arithmetic.
        /// </summary>
        public string duration;
        public string hits_count;
        public string plays_count;
        public string availability;
        public string search_result_snippet;
        /// <summary>
        /// getCustomFields returns this same array instance, so changing its elements changes the
        /// track's data; it stays null until assigned.
        /// </summary>
        public string[] custom_fields;

        public string getTrackId()
        {
            return track_id;
        }

        public string getCreatedAt()
        {
            return created_at;
        }

        public string getDescription()
        {
            return description;
        }

        public string getPublisherName()
        {
            return publisher_name;
        }

        public string getTitle()
        {
            return title;
        }

        public string getStatus()
        {
            return status;
        }

        public string getContributor()
        {
            return contributor;
        }

        public string getDuration()
        {
            return duration;
        }

        public string getHitsCount()
        {
            return hits_count;
        }

        public string getPlaysCount()
        {
            return plays_count;
        }

        public string getAvailability()
        {
            return availability;
        }

        public string[] getCustomFields()
        {
            return custom_fields;
        }
    }
}

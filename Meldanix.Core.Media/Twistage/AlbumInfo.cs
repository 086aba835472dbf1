/*
 * Holds one album's attributes as strings in public fields, each read back unchanged by its own
 * getter; dates and ids are kept as raw text, not parsed. Because the fields are public, callers
 * can set them directly, and the getters add no checks.
 */
namespace Meldanix.Core.Media.Twistage
{
    public class AlbumInfo
    {
        public string guid;
        public string id;
        public string created_at;
        public string company_id;
        public string description;
        public string image_profile_id;
        public string publisher_name;
        public string site_id;
        public string title;
        public string updated_at;

        /// <summary>
        /// Returns the guid field, not id; getId returns id.
        /// </summary>
        public string getAlbumId()
        {
            return guid;
        }

        public string getId()
        {
            return id;
        }

        public string getCreatedAt()
        {
            return created_at;
        }

        public string getCompanyId()
        {
            return company_id;
        }

        public string getDescription()
        {
            return description;
        }

        public string getImageProfileId()
        {
            return image_profile_id;
        }

        public string getPublisherName()
        {
            return publisher_name;
        }

        public string getSiteId()
        {
            return site_id;
        }

        public string getTitle()
        {
            return title;
        }

        public string getUpdatedAt()
        {
            return updated_at;
        }
    }
}

/*
 * Holds one image's attributes as strings in public fields, each returned unchanged by its getter
 * method. The fields are public, so values are set directly, and the getters add no conversion or
 * checks.
 */
namespace Meldanix.Core.Media.Twistage
{
    public class ImageInfo
    {
        public string image_id;
        public string created_at;
        public string description;
        /// <summary>
        /// Horizontal and vertical resolutions are kept as text; callers parse them if they need
        /// numbers.
        /// </summary>
        public string hresolution;
        public string vresolution;
        public string original_content_type;
        public string original_file_name;
        public string original_url;
        public string thumb_url;
        public string album_title;
        /// <summary>
        /// Unlike AlbumInfo, getAlbumId here reads album_id rather than a guid field.
        /// </summary>
        public string album_id;

        public string getImageId()
        {
            return image_id;
        }

        public string getCreatedAt()
        {
            return created_at;
        }

        public string getDescription()
        {
            return description;
        }

        public string getHResolution()
        {
            return hresolution;
        }

        public string getVResolution()
        {
            return vresolution;
        }

        public string getOriginalContentType()
        {
            return original_content_type;
        }

        public string getOriginalFileName()
        {
            return original_file_name;
        }

        public string getOriginalUrl()
        {
            return original_url;
        }

        public string getThumbUrl()
        {
            return thumb_url;
        }

        public string getAlbumTitle()
        {
            return album_title;
        }

        public string getAlbumId()
        {
            return album_id;
        }
    }
}

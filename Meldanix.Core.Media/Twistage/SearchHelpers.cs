/*
 * Plain data classes for search result pages. Each page type pairs a SearchPageInfo with a list of
 * one kind of item. Every getter returns its public field unchanged, so a field that was never set
 * comes back as null or zero. SearchHelpers itself has no members.
 */
using System.Collections.Generic;

namespace Meldanix.Core.Media.Twistage
{  
    public class SearchHelpers
    {
       
    }

    /// <summary>
    /// No constructor fills the fields, so page_info and videos stay null until something assigns
    /// them.
    /// </summary>
    public class VideoSearchPage
    {
        public SearchPageInfo page_info;
        public List<VideoInfo> videos;

        public SearchPageInfo getPageInfo()
        {
            return page_info;
        }
        public List<VideoInfo> getVideos()
        {
            return videos;
        }
    }
    /// <summary>
    /// Same shape as the video page, with the list holding tracks.
    /// </summary>
    public class TrackSearchPage
    {
        public SearchPageInfo page_info;
        public List<TrackInfo> tracks;
        public SearchPageInfo getPageInfo()
        {
            return page_info;
        }
        public List<TrackInfo> getTracks()
        {
            return tracks;
        }
    }

    /// <summary>
    /// Same shape again, with the list holding images.
    /// </summary>
    public class ImageSearchPage
    {
        public SearchPageInfo page_info;
        public List<ImageInfo> images;
        public SearchPageInfo getPageInfo()
        {
            return page_info;
        }
        public List<ImageInfo> getImages()
        {
            return images;
        }
    }

    /// <summary>
    /// Same shape again, with the list holding albums.
    /// </summary>
    public class AlbumSearchPage
    {
        public SearchPageInfo page_info;
        public List<AlbumInfo> albums;
        public SearchPageInfo getPageInfo()
        {
            return page_info;
        }
        public List<AlbumInfo> getAlbums()
        {
            return albums;
        }
    }

    /// <summary>
    /// Holds the paging counters plus the entry range of the current page. Nothing here keeps the
    /// values consistent with one another, such as page_number staying within page_count.
    /// </summary>
    public class SearchPageInfo
    {
        public bool is_first_page;
        public int page_count;
        public int page_number;
        public bool is_last_page;
        public int entries_per_page;
        public string type;
        public int last_entry_num;
        public int first_entry_num;
        public int total_entries;

        public bool getIsFirstPage()
        {
            return is_first_page;
        }
        public int getPageCount()
        {
            return page_count;
        }
        public int getPageNumber()
        {
            return page_number;
        }
        public bool getIsLastPage()
        {
            return is_last_page;
        }
        public int getEntriesPerPage()
        {
            return entries_per_page;
        }
        public string getType()
        {
            return type;
        }
        public int getLastEntryNum()
        {
            return last_entry_num;
        }
        public int getFirstEntryNum()
        {
            return first_entry_num;
        }
        public int getTotalEntries()
        {
            return total_entries;
        }
    }

    /// <summary>
    /// The counts and the duration are held as strings, so callers must parse them before doing
    /// arithmetic.
    /// </summary>
    public class VideoInfo
    {
        public string video_id;
        public string created_at;
        public string description;
        public string publisher_name;
        public string title;
        public string status;
        public string contributor;
        public string duration;
        public string hits_count;
        public string plays_count;
        public string availability;
        /// <summary>
        /// custom_fields is a plain string array with no keys attached, and it may be null when
        /// unset.
        /// </summary>
        public string[] custom_fields;

        public string getVideoId()
        {
            return video_id;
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

using System;
using System.Security.Cryptography;
using System.Text;
using System.Web;

using Meldanix.Common;
using Meldanix.Security.Cryptography;

namespace Meldanix.Controls.Web.Viewer
{
  /// <summary>
  /// <para>
  /// Handles the serialization and de-serialization of an image's id. 
  /// An image id is used to retrieve the image from cache and to 
  /// display the image on a page.
  /// </para>
  /// <para>
  /// This class supposedly represents all the necessary attributes to 
  /// identify an OnBase document and to manipulate its displayed image.
  /// This class should be able to create the name assigned to a new 
  /// image in the cache, 
  /// to retrieve a cache-item's id created by this class, 
  /// and to construct the properties needed to retrieve a new image from 
  /// the cache.
  /// </para>
  /// <para>
  /// The class is used through the imageHandler handler to retrieve images
  /// for viewing.
  /// </para>
  /// </summary>
  /// <seealso cref="ImageHandler">ImageHandler</seealso>
  public class CacheIdHandler
  {
    #region private members
    /// <summary>
    /// The prefix is not used in the keys this class builds or parses; GetCacheId starts the key
    /// with the session id.
    /// </summary>
    private const string IMAGECACHEIDPREFIX = "ImageCacheIDKey_";
    private string _sessionId = "";
    private long _documentId = 0;
    private long _pageId = 0;
    private long _pageCount = 0;
    /// <summary>
    /// A revision of -1 is the default until a caller sets one, and it serializes as "-1", so the
    /// key parser must accept a leading minus sign.
    /// </summary>
    private long _revisionId = -1;
    private long _fileTypeId = 0;
    private ulong _scalePercent = 100;
    private long _rotation = 0;
    private bool _overlay = false;
    private bool _invert = false;
    private bool _flipX = false;
    private bool _flipY = false;
    private bool _fitWidth = false;
    private bool _fitWindow = false;
    private int _clientWidth = 0;
    private int _clientHeight = 0;
    private bool _isRenderable = true;
    /// <summary>
    /// Defaults to empty, so a key with no highlight text ends with a trailing "_" and an empty
    /// thirteenth field.
    /// </summary>
    private string _idolHighlightTextHash = string.Empty;
    #endregion

    #region public properties
    /// <summary>
    /// Gets or sets the session associated with this cached image.
    /// </summary>
    public string SessionId
    {
      get { return _sessionId; }
      set { _sessionId = value; }
    }

    /// <summary>
    /// Gets or sets the document id associated with this cached image.
    /// </summary>
    public long DocumentId
    {
      get { return _documentId; }
      set { _documentId = value; }
    }

    /// <summary>
    /// Gets or sets the page id associated with this cached image.
    /// </summary>
    public long PageId
    {
      get { return _pageId; }
      set { _pageId = value; }
    }

    /// <summary>
    /// Gets or sets the total number of pages in this cached image.
    /// </summary>
    public long PageCount
    {
      get { return _pageCount; }
      set { _pageCount = value; }
    }

    /// <summary>
    /// Gets or sets the revision associated with this cached image.
    /// </summary>
    public long RevisionId
    {
      get { return _revisionId; }
      set { _revisionId = value; }
    }

    /// <summary>
    /// Gets or sets the file type id associated with this cached image.
    /// </summary>
    public long FileTypeId
    {
      get { return _fileTypeId; }
      set { _fileTypeId = value; }
    }

    /// <summary>
    /// Gets or sets the scaling of the cached image.
    /// </summary>
    public ulong ScalePercent
    {
      get { return _scalePercent; }
      set { _scalePercent = value; }
    }

    /// <summary>
    /// Gets or sets the rotation of the cached image.
    /// </summary>
    public long Rotation
    {
      get { return _rotation; }
      set { _rotation = value; }
    }

    /// <summary>
    /// Gets or sets whether or not annotations should be overlaid onto the cached
    /// image.
    /// </summary>
    public bool Overlay
    {
      get { return _overlay; }
      set { _overlay = value; }
    }

    /// <summary>
    /// Gets or sets whether or not the cached image should be color inverted.
    /// </summary>
    public bool Invert
    {
      get { return _invert; }
      set { _invert = value; }
    }

    /// <summary>
    /// Gets or sets whether or not the cached image should be flipped along the x-axis.
    /// </summary>
    public bool FlipX
    {
      get { return _flipX; }
      set { _flipX = value; }
    }

    /// <summary>
    /// Gets or sets whether or not the cached image should be flipped along the y-axis.
    /// </summary>
    public bool FlipY
    {
      get { return _flipY; }
      set { _flipY = value; }
    }

    /// <summary>
    /// Gets or sets whether or not the cached image should be snapped to its current
    /// window width.
    /// </summary>
    public bool FitWidth
    {
      get { return _fitWidth; }
      set { _fitWidth = value; }
    }

    /// <summary>
    /// Gets or sets whether or not the cached image should be snapped to its current
    /// window.
    /// </summary>
    public bool FitWindow
    {
      get { return _fitWindow; }
      set { _fitWindow = value; }
    }

    /// <summary>
    /// Gets or sets the width of the cached image. Mainly used with FitWidth and
    /// FitWindow settings.
    /// </summary>
    public int ClientWidth
    {
      get { return _clientWidth; }
      set { _clientWidth = value; }
    }

    /// <summary>
    /// Gets or sets the height of the cached image. Mainly used with FitWidth and
    /// FitWindow settings.
    /// </summary>
    public int ClientHeight
    {
      get { return _clientHeight; }
      set { _clientHeight = value; }
    }

    /// <summary>
    /// Gets or sets whether or not the cached document is renderable in the browser.
    /// </summary>
    public bool IsRenderable
    {
      get { return _isRenderable; }
      set { _isRenderable = value; }
    }

    /// <summary>
    /// Sets the IDOL keyword highlighting text for this cached document. This value,
    /// when set, will store that value as a SHA256 hash to be included as a part of
    /// the image cache ID. If no hash or a value of empty string is passed, no
    /// hashing operation is performed and the value of empty string is saved as the
    /// hashed version of the cache ID value.
    /// </summary>
    public string IDOLHighlightText
    {
      set
      {
        if (StringUtils.IsNotNullOrEmpty(value))
        {
          // Only the hash goes into the key, so arbitrary highlight text cannot add "_" separators
          // or change the key length.
          using (HashAlgorithm hash = HashProviderFactory.GetHashProvider(HashProviderAlgorithm.SHA256))
          {
            // Base64 of a SHA-256 digest is always 44 characters and may contain '+', '/' and '=',
            // which is why GetCacheId can URL-encode it.
            _idolHighlightTextHash = Convert.ToBase64String(hash.ComputeHash(Encoding.UTF8.GetBytes(value)));
          }
        }
        else
        {
          _idolHighlightTextHash = string.Empty;
        }
      }
    }
    #endregion

    #region constructors
    /// <summary>
    /// Creates a new cache id. Call the setter properties in this class to build the id.
    /// To get the cache id string, call the <see cref="CacheIdHandler.GetCacheId">
    /// GetCacheId</see> method.
    /// </summary>
    public CacheIdHandler()
    {
    }

    /// <summary>
    /// Creates a new cache id object and de-serializes the given cache id string into
    /// the individual fields for ease in reading.
    /// </summary>
    /// <param name="cacheId">The cache id string to de-serialize.</param>
    public CacheIdHandler(string cacheId)
    {
      // The key is split on '_', so the session id and the highlight hash must never contain '_'
      // or every later field shifts; an input with fewer than 13 parts throws
      // IndexOutOfRangeException.
      string[] idParts = cacheId.Split(new char[] { '_' });

      _sessionId = idParts[0];
      _documentId = Convert.ToInt64(idParts[1]);
      _pageId = Convert.ToInt64(idParts[2]);
      _pageCount = Convert.ToInt64(idParts[3]);
      _revisionId = Convert.ToInt64(idParts[4]);
      _scalePercent = Convert.ToUInt64(idParts[5]);
      _rotation = Convert.ToInt64(idParts[6]);
      // Field 7 packs six flags as one digit each, in the order overlay, invert, flipX, flipY,
      // fitWidth, fitWindow; "100100" means overlay and flipY are set.
      _overlay = Convert.ToBoolean(Convert.ToInt64(idParts[7].Substring(0, 1)));
      _invert = Convert.ToBoolean(Convert.ToInt64(idParts[7].Substring(1, 1)));
      _flipX = Convert.ToBoolean(Convert.ToInt64(idParts[7].Substring(2, 1)));
      _flipY = Convert.ToBoolean(Convert.ToInt64(idParts[7].Substring(3, 1)));
      _fitWidth = Convert.ToBoolean(Convert.ToInt64(idParts[7].Substring(4, 1)));
      _fitWindow = Convert.ToBoolean(Convert.ToInt64(idParts[7].Substring(5, 1)));
      _clientWidth = OnBaseUtility.ConvertToInt32(idParts[8]);
      _clientHeight = OnBaseUtility.ConvertToInt32(idParts[9]);
      _fileTypeId = Convert.ToInt64(idParts[10]);
      // The renderable field is written as "True" or "False", not as a digit like the other flags.
      _isRenderable = Convert.ToBoolean(idParts[11]);
      // The hash is taken as it stands; a URL-encoded key must be decoded before it is parsed
      // here.
      _idolHighlightTextHash = idParts[12];
    }
    #endregion

    #region public methods
    /// <summary>
    /// Returns the cache-item's id based on an object's current state, serialized
    /// into a string.
    /// </summary>
    public string GetCacheId(bool urlEncode)
    {
      StringBuilder s = new StringBuilder(256);
      s.Append(_sessionId);
      s.Append("_");
      s.Append(Convert.ToString(_documentId));
      s.Append("_");
      s.Append(Convert.ToString(_pageId));
      s.Append("_");
      s.Append(Convert.ToString(_pageCount));
      s.Append("_");
      s.Append(Convert.ToString(_revisionId));
      s.Append("_");
      // Scale is unsigned, so a negative scale cannot be stored in a key.
      s.Append(Convert.ToString(_scalePercent));
      s.Append("_");
      s.Append(Convert.ToString(_rotation));
      s.Append("_");
      // Booleans become 0 or 1 with no separators, which yields the fixed six-character flag
      // field.
      s.Append(Convert.ToString(Convert.ToInt64(_overlay)));
      s.Append(Convert.ToString(Convert.ToInt64(_invert)));
      s.Append(Convert.ToString(Convert.ToInt64(_flipX)));
      s.Append(Convert.ToString(Convert.ToInt64(_flipY)));
      s.Append(Convert.ToString(Convert.ToInt64(_fitWidth)));
      s.Append(Convert.ToString(Convert.ToInt64(_fitWindow)));
      s.Append("_");
      s.Append(Convert.ToString(_clientWidth));
      s.Append("_");
      s.Append(Convert.ToString(_clientHeight));
      s.Append("_");
      s.Append(Convert.ToString(_fileTypeId));
      s.Append("_");
      // This prints "True" or "False", which Convert.ToBoolean parses back.
      s.Append(Convert.ToString(_isRenderable));
      s.Append("_");
      // The encoded form is for URLs only; the unencoded form is the one used as the cache key.
      s.Append(urlEncode ? HttpUtility.UrlEncode(_idolHighlightTextHash) : _idolHighlightTextHash);

      return s.ToString();
    }
    #endregion
  }
}

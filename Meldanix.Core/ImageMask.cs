using Meldanix.Common.Core;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types.Emit;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core
{
  /// <summary>
  /// Class containing information about an Image Mask created on a DocumentType
  /// </summary>
  [ElementClass(ElementSerialization.DataContractXmlAndJson)]
  public class ImageMask : DataObjectContainer<imagemask>, IImageMask
  {
    private string _dataSourceName;

    /// <summary>
    /// Not to be used explicitally, only by tools that require a no-arg constructor.
    /// </summary>
    [Obsolete("Do not use", true)]
    public ImageMask() { }

    /// <summary>
    /// Creates an ImageMask with a datasource (needed for saving and deleting)
    /// </summary>
    /// <param name="dataSourceName"></param>
    public ImageMask(string dataSourceName)
    {
      _dataSourceName = dataSourceName;
    }

    /// <summary>
    /// This groups all masks in the data source by document type ID. Each list keeps the order in
    /// which GetImageMasks returned the masks, and GetImageMaskForPage depends on that order.
    /// </summary>
    private static Dictionary<long, ImageMaskList> loadImageMasks(string datasourceName)
    {
      var docTypeAccess = new DocumentTypeDataAccess(datasourceName);
      var imageMasks = docTypeAccess.GetImageMasks();
      var masks = new Dictionary<long, ImageMaskList>();

      ImageMaskList list;
      foreach (ImageMask mask in imageMasks)
      {
        // The first mask seen for a document type creates that type's list. Later masks are
        // appended to it.
        if (!masks.TryGetValue(mask.DocumentTypeID, out list))
        {
          list = new ImageMaskList();
          masks.Add(mask.DocumentTypeID, list);
        }
        list.Add(mask);
      }

      return masks;
    }

    /// <summary>
    /// Gets all the ImageMasks for all DocumentTypes in the System
    /// </summary>
    /// <param name="dataSourceName">Datasource name to get the Masks from</param>
    /// <returns>A Dictionary of DocumentType Ids and the masks associated with them</returns>
    public static Dictionary<long, ImageMaskList> GetImageMasks(string dataSourceName)
    {
      // The result is cached under CacheKey.ImageMaskList for each data source, so callers share
      // the dictionary and its lists. Changing them changes what later callers see.
      return CoreUtility.GetDatasourceCollection(dataSourceName, loadImageMasks, CacheKey.ImageMaskList);
    }

    /// <summary>
    /// Gets all ImageMasks associated with a DocumentType
    /// </summary>
    /// <param name="dataSourceName">Datasource name to get the Masks from</param>
    /// <param name="documentTypeID">The DocumentType ID to filter the results by</param>
    /// <returns>The ImageMasks for the specified DocumentType or an empty list if the DocumentType has no Masks</returns>
    public static ImageMaskList GetImageMasksForDocumentType(string dataSourceName, long documentTypeID)
    {
      ImageMaskList list;
      Dictionary<long, ImageMaskList> restrictions = GetImageMasks(dataSourceName);
      if (restrictions.TryGetValue(documentTypeID, out list))
        return list;

      // Document types with no masks get a new empty list, which is not cached. Adding to it has
      // no effect on the cache.
      return new ImageMaskList();
    }

    /// <summary>
    /// The ID of the Image Mask
    /// </summary>
    public long ImageMaskID
    {
      get { return dataObject.imagemasknum; }
    }

    /// <summary>
    /// The Document Type the Image Mask lives on
    /// </summary>
    public long DocumentTypeID
    {
      get { return dataObject.itemtypenum; }
    }

    /// <summary>
    /// The Keyword Type ID that contains the Key Value to mask an image for
    /// </summary>
    public long KeyTypeID
    {
      get { return dataObject.keytypenum; }
    }

    /// <summary>
    /// The Key Value to mask the image for
    /// </summary>
    public string KeyValue
    {
      get { return dataObject.keyvaluechar; }
    }

    /// <summary>
    /// The bottom point (in OnBase Coordinates) of the Image Mask
    /// </summary>
    public long Bottom
    {
      get { return dataObject.maskbottom; }
    }

    /// <summary>
    /// The left point (in OnBase Coordinates) of the Image Mask
    /// </summary>
    public long Left
    {
      get { return dataObject.maskleft; }
    }

    /// <summary>
    /// The right point (in OnBase Coordinates) of the Image Mask
    /// </summary>
    public long Right
    {
      get { return dataObject.maskright; }
    }

    /// <summary>
    /// The top point (in OnBase Coordinates) of the Image Mask
    /// </summary>
    public long Top
    {
      get { return dataObject.masktop; }
    }

    /// <summary>
    /// The page number the Image Mask applies to
    /// </summary>
    public long PageNumber
    {
      get { return dataObject.pagenum; }
    }

    /// <summary>
    /// Additional information (see <see cref="Meldanix.Common.Core.ImageMaskFlags"/>)
    /// </summary>
    public ImageMaskFlags Flags
    {
      get { return (ImageMaskFlags)dataObject.flags; }
    }
  }

  /// <summary>
  /// List of ImageMask data objects
  /// </summary>
  public class ImageMaskList : DataObjectList<ImageMask>
  {
    /// <summary>
    /// Gets the masks that apply to the specified page
    /// </summary>
    /// <param name="pageNum">The page to get masks for</param>
    /// <returns>An IEnumerable collection of masks for the page</returns>
    public IEnumerable<ImageMask> GetImageMaskForPage(long pageNum)
    {
      // This assumes the list is sorted by ascending page number. The scan stops at the first mask
      // with a higher page, so any mask out of order after that point is never returned.
      foreach (var mask in this)
      {
        if (mask.PageNumber == pageNum)
          yield return mask;
        else if (mask.PageNumber > pageNum)
          yield break;
      }
    }
  }
}

using Meldanix.Configuration.Repository.Items.Interfaces;
using System;
using System.Drawing;
using System.IO;
using System.Linq;

namespace Meldanix.Configuration.Repository.Items.OnBaseApps
{
  /// <summary>
  ///  Helper that contains common OBA image functions.
  /// </summary>
  internal static class OBAImageHelper
  {
    /// <summary>
    ///  Loads the image file in <paramref name="fileName"/> and stores it in the  <paramref name="imageBackedComponent"/> beneath the <paramref name="componentPropertyType"/> column.
    /// </summary>
    internal static void AttachImageToComponent(IOBAImageContent imageBackedComponent, long componentPropertyType, string fileName)
    {
      string base64EncodedImage;
      // Image.FromFile throws if the file is missing or is not a readable image. Nothing is
      // attached in that case.
      using (var image = System.Drawing.Image.FromFile(fileName))
      {
        using (var ms = new MemoryStream())
        {
          // Saving with RawFormat keeps the file's original encoding, for example PNG stays PNG,
          // instead of converting it.
          image.Save(ms, image.RawFormat);
          base64EncodedImage = Convert.ToBase64String(ms.ToArray());
        }
      }

      if (base64EncodedImage == null)
        throw new NotSupportedException("Image \"" + fileName + "\" could not be attached to component.");

      OBAImageContent imageContent = new OBAImageContent();
      // Only the file name is kept, without the directory. For example, C:\img\logo.png is stored
      // as logo.png.
      imageContent.fileName = Path.GetFileName(fileName);
      imageContent.ComponentPropertyType = componentPropertyType;
      imageContent.data = base64EncodedImage;

      // A custom image replaces the system bitmap icon, so the icon ID is set to -1 before the
      // content is added. The modification below is reported under the SystemBitmapIconId property
      // name.
      imageBackedComponent.SystemBitmapIconId = -1;

      ((OBAComponentBase)imageBackedComponent).AddObject(imageContent);
      ((OBAComponentBase)imageBackedComponent).OnModifiedAsync(RepositoryItem.ChangeType.Unknown, "SystemBitmapIconId", System.Threading.CancellationToken.None);
    }
  }
}

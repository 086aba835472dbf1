namespace Meldanix.Unity.Upop
{
  /// <summary>
  /// Allows Creation of the XML file.
  /// </summary>
  public interface IUpopFileGenerator
  {
    /// <summary>Allows Creation of the XML file.</summary>
    /// <returns>The generated XML content as a <see cref="PageData" /> object.</returns>
    PageData CreateUpopFile();
  }
}

using System.IO;

namespace Meldanix.Rendering.Convertors
{
    /// <summary>
    /// Interface that defines how to call conversion methods.
    /// </summary>
    public interface IConverter
    {
        /// <summary>
        /// Converts the file to the given type, outputting to the provided stream
        /// </summary>
        /// <param name="input">Stream for conversion target file</param>
        /// <param name="targetFileType">Target file type</param>
        /// <param name="props">Additional conversion properties needed for some conversion states</param>
        /// <returns>Converts the file</returns>
        FileStream ConvertTo(Stream input, TargetFileType targetFileType, ConversionProperties props);

        /// <summary>
        /// Gets the total number of pages of the given file.
        /// </summary>
        /// <param name="input">Stream for the target file to examine</param>
        /// <param name="props">Additional conversion properties needed for some conversion states</param>
        /// <returns>Total page count</returns>
        long GetPageCount(Stream input, ConversionProperties props);
    }
}

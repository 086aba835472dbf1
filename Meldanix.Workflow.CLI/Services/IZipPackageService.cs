using System.IO;
using System.IO.Packaging;

namespace Meldanix.Workflow.CLI.Services
{
    /// <summary>
    /// An IService for using System.IO.Packaging.Package static methods
    /// </summary>
    public interface IZipPackageService
    {
        /// <summary>
        /// Open a Package object with the specified access mode on the specified file.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="mode"></param>
        /// <returns>A package object</returns>
        Package Open(string path, FileMode mode);
    }
}

using System;
using System.IO;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.FullText.Models;
using Index = Meldanix.FullText.Models.Index;

namespace Meldanix.FullText
{
    /// <summary>
    /// Coordinate storage on disk. The system automatically stores coordinates on disk during the
    /// extraction/indexing process. If clustering, the system can automatically take these coordinates
    /// and replicate them where needed via coordinate routers.
    /// </summary>
    public class CoordinateDiskStore : ICoordinateStore
    {
        private readonly int _maxFolders = Configuration.MaxFolderCount;

        /// <summary>
        /// Constructor for use of the default folder count from the configuration.
        /// </summary>
        public CoordinateDiskStore()
        {
            // default constructor
        }

        /// <summary>
        /// Constructor for specifying the amount of folders to write coordinates into.
        /// </summary>
        public CoordinateDiskStore(int maxFolders)
        {
            _maxFolders = maxFolders;
        }

        public void StoreCoordinates(Stream coordinateStream, ContentIndexIdentifier identifier, Index index)
        {
            var filename = PickFolderForNewRendition(identifier, index.Location);

            // Create directory for the coordinate file if one does not exist
            // If there is an existing folder with the appropriate coordinates, this will do nothing
            try
            {
                if (!Directory.Exists(filename))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(filename));
                }

                using (var fileStream = File.Create(filename))
                {
                    coordinateStream.Seek(0, SeekOrigin.Begin);
                    coordinateStream.CopyTo(fileStream);
                    coordinateStream.Flush();
                }

                Log.WriteDebug("Stored coordinates for {Identifier}.", identifier);
            }
            catch (Exception ex)
            {
                throw new ApplicationException(ex.Message);
            }
        }

        public Stream RetrieveCoordinates(ContentIndexIdentifier identifier, string indexLocation)
        {
            var existingCoordinateFile = GetExistingFolder(identifier, indexLocation);

            if (!string.IsNullOrEmpty(existingCoordinateFile))
            {
                return File.Open(existingCoordinateFile, FileMode.Open, FileAccess.Read, FileShare.Read);
            }

            return Stream.Null;
        }

        public void MoveCoordinateFile(ContentIndexIdentifier identifier, Index currentIndex, Index targetIndex)
        {
            try
            {
                if (targetIndex != null && currentIndex?.ID == targetIndex.ID)
                {
                    // Same index, no need to move coordinates
                    Log.WriteDebug("Reindexing {Identifier} in-place, not moving coordinate file.", identifier);
                    return;
                }

                var existingCoordinateFile = GetExistingFolder(identifier, currentIndex.Location);
                if (string.IsNullOrEmpty(existingCoordinateFile) || !File.Exists(existingCoordinateFile))
                {
                    Log.WriteInfo("Attempted to move coordinate file from '{Path}' but file can not be found. May not yet have undergone OCR.", existingCoordinateFile);
                    return;
                }

                if (targetIndex != null)
                {
                    var newFilename = PickFolderForNewRendition(identifier, targetIndex.Location);

                    // Don't care if something is already there
                    if (File.Exists(newFilename))
                    {
                        File.Delete(newFilename);
                        Log.WriteInfo("Deleting existing coordinate file at {Path}", newFilename);
                    }

                    // Make sure folder exists or we'll get DirectoryNotFoundException when moving the file
                    Directory.CreateDirectory(Path.GetDirectoryName(newFilename));
                    File.Move(existingCoordinateFile, newFilename);
                    Log.WriteDebug("Moved coordinate file from '{Path}' to '{TargetPath}'", existingCoordinateFile, newFilename);
                }
                else if (targetIndex == null) // doc type can't be found in the system, we should just delete the thing
                {
                    File.Delete(existingCoordinateFile);
                    Log.WriteWarning("Could not move coordinate file because new doc type is not indexed. Deleted coordinate file at {Path}", existingCoordinateFile);
                }
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
            }
        }

        public bool DeleteCoordinateFile(ContentIndexIdentifier identifier, string indexLocation)
        {
            var existingCoordinateFile = GetExistingFolder(identifier, indexLocation);
            var success = true;
            try
            {
                if (File.Exists(existingCoordinateFile))
                {
                    File.Delete(existingCoordinateFile);
                    Log.WriteInfo("Deleted coordinate file at {Path}", existingCoordinateFile);
                    success = true;
                }
            }
            catch (Exception ex)
            {
                Log.WriteError(ex, "Exception while trying to delete coordinate file at {Path}", existingCoordinateFile);
                success = false;
            }

            if (!string.IsNullOrEmpty(existingCoordinateFile))
            {
                var doctypeFolder = Directory.GetParent(existingCoordinateFile).FullName;
                var coordDir = Directory.GetParent(doctypeFolder).FullName;
                try
                {
                    if (!Directory.EnumerateFileSystemEntries(doctypeFolder).Any())
                    {
                        Directory.Delete(doctypeFolder);

                        if (!Directory.EnumerateFileSystemEntries(coordDir).Any())
                        {
                            Directory.Delete(coordDir);
                            Log.WriteInfo("Deleted empty folder at {Path}", coordDir);
                        }

                        Log.WriteInfo("Deleted empty folder at {Path}", doctypeFolder);
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteError(ex, "Could not delete empty folder(s) at {Path}", doctypeFolder);
                }


                return success;
            }

            Log.WriteInfo("Coordinate file not found for {Identifier}", identifier);

            return success;
        }

        /// <summary>
        /// Given an identifier and a index location, will attempt to return the location where the
        /// coordinate file exists. Otherwise, returns null
        /// </summary>
        internal string GetExistingFolder(ContentIndexIdentifier identifier, string indexLocation)
        {
            // Get a list of existing index folders - should be multiple if past max folder count
            var indexFolder = indexLocation;
            var coordinateLocation = identifier.FileTypeID + "." + ExtensionString.xml;

            //foreach coord silo
            foreach (var folder in Directory.GetDirectories(indexFolder, "coord*"))
            {
                // recreate the path of what the coord route should be 
                var route = Path.Combine(folder, identifier.ID.ToString(), identifier.RevisionID.ToString(), coordinateLocation);
                // if it exists, return
                if (File.Exists(route))
                {
                    return route;
                }
            }
            // no routes?
            return null;
        }

        /// <summary>
        /// Given an identifier and an index location, will return the location where the
        /// coordinate file should be placed.
        /// </summary>
        internal string PickFolderForNewRendition(ContentIndexIdentifier identifier, string indexLocation)
        {
            var coordinateLocation = identifier.FileTypeID + "." + ExtensionString.xml;

            // Get a list of existing index folders - should be multiple if past max folder count
            var coordFolders = Directory.GetDirectories(indexLocation, "coord*");

            // look to see if there is already a folder with the identifier.ID within it
            string pickedFolder = null;
            var lastFolderNumber = -1;
            foreach (string folder in coordFolders)
            {
                if (Directory.Exists(Path.Combine(folder, identifier.ID.ToString())))
                {
                    Log.WriteDebug("Found existing folder '{Path}' for Identifier {Identifier}", folder, identifier);

                    //it exists, we'll use it.
                    pickedFolder = folder;
                    break;
                }

                //do we have a picked folder yet?
                if (pickedFolder == null)
                {
                    // no picked folder, so just take the first one that isn't full
                    if (Directory.GetDirectories(folder).Length < _maxFolders)
                    {
                        pickedFolder = folder;
                    }
                }

                if (int.TryParse(new DirectoryInfo(folder).Name.Substring(5), out var num))
                {
                    Log.WriteTrace("Parsed folder number {num}", num);
                    if (lastFolderNumber < num)
                    {
                        lastFolderNumber = num;
                    }
                }
            }

            // If picked folder is null, make a new one - add one to the last folder we saw, or start at 0
            if (pickedFolder == null)
            {
                Log.WriteTrace("Choosing new folder named {Path}", $"coord{lastFolderNumber + 1}");
                pickedFolder = Path.Combine(indexLocation, $"coord{lastFolderNumber + 1}");
            }

            Log.WriteDebug("Choosing folder '{Path}' for Identifier {Identifier}", pickedFolder, identifier);

            return Path.Combine(pickedFolder, identifier.ID.ToString(), identifier.RevisionID.ToString(), coordinateLocation);
        }
    }
}

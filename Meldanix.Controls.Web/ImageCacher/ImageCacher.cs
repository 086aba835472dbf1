using System.IO;
using Meldanix.Common;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.Controls.Web.ImageCacher
{
    /// <summary>
    /// Disk cache for image bytes. Each image is stored as one file named directory\prefix_id.
    /// </summary>
    public class ImageCacher : Meldanix.Applications.Web.MeldanixControl
    {
        protected string tempDirectoryPath;
        protected string fileNamePrefix;        

        /// <summary>
        /// Reads this.Context while the object is being constructed, so it needs a live HTTP
        /// context at that point.
        /// </summary>
        public ImageCacher()
        {
            tempDirectoryPath = this.Context.Server.MapPath("~/temp");
            fileNamePrefix = "";            
        }
        
        /// <summary>
        /// Assigning through TempDirPath creates the directory, and falls back to ~/temp if that
        /// fails.
        /// </summary>
        public ImageCacher(string directoryPath, string prefix)
        {
            TempDirPath = directoryPath;
            fileNamePrefix = prefix;            
        }

        /// <summary>
        /// Clears the current directory pointed to in TempDirPath.
        /// </summary>
        public bool ClearImageCache()
        {
            bool success = false;
            
            try
            {
                if (Directory.Exists(this.tempDirectoryPath))
                {
                    string[] filesClear = Directory.GetFiles(this.tempDirectoryPath);
                    foreach (string file in filesClear)
                    {
                        File.Delete(file);
                    }
                }
                success = true;
            }
            catch (System.Exception ex)
            {                
                ErrorViewerWriter.Write(ex);
            }
            
            return success;
        }

        /// <summary>
        /// When handed an ID value and an array of bytes, this method will create an image and cache it
        /// to the ImageCacher's current TempDirPath.
        /// </summary>
        /// <param name="id">The "unique" ID to "flag" the image to allow it to be easily retrieved</param>
        /// <param name="data">The bytes that make up a given image</param>
        /// <returns>true: Successfully created the image, false: An errored occurred.</returns>
        public bool CreateCachedImage(long id, byte[] data)
        {            
            return CreateCachedImage(id.ToString(), data);
        }

        /// <summary>
        /// When handed an ID value and an array of bytes, this method will create an image and cache it
        /// to the ImageCacher's current TempDirPath.
        /// </summary>
        /// <param name="id">The "unique" ID to "flag" the image to allow it to be easily retrieved</param>
        /// <param name="data">The bytes that make up a given image</param>
        /// <returns>true: Successfully created the image, false: An errored occurred.</returns>
        protected bool CreateCachedImage(string id, byte[] data)
        {            
            bool success = false;

            try
            {
                // The directory is checked again here because it may have been deleted since the
                // constructor ran.
                if (!Directory.Exists(this.tempDirectoryPath))
                {
                    Directory.CreateDirectory(this.tempDirectoryPath);
                }
                
                string filePath = GetFilePath(id);
                using (FileStream stream = new FileStream(filePath, FileMode.Create))
                {
                    using (BinaryWriter writer = new BinaryWriter(stream))
                    {
                        writer.Write(data);
                        // success is set only after the whole byte array has been written.
                        success = true;
                    }
                }
                
            }
            catch (System.Exception ex)
            {
                ErrorViewerWriter.Write(ex);
            }
            
            return success;            
        }
        
        /// <summary>
        /// Given the unique ID of an image, this will retrieve the cached image from the ImageCacher's
        /// current TempDirPath.
        /// </summary>
        /// <param name="id">The unique ID of the image to retrieve</param>
        /// <returns>null : No file found or other errors occurred, otherwise an array of bytes containing the image.</returns>
        protected byte[] GetCachedImage(string id)
        {
            byte[] data = null;

            try
            {                
                string filePath = GetFilePath(id);
                if (File.Exists(filePath))
                {
                    // read in existing file...
                    using (FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                    {
                        using (BinaryReader reader = new BinaryReader(fileStream))
                        {
                            // The whole file is read in one call; its length must fit in an Int32.
                            data = reader.ReadBytes(OnBaseUtility.ConvertToInt32(fileStream.Length));
                        }                        
                    }
                }
            }
            catch(System.Exception ex)
            {
                ErrorViewerWriter.Write(ex);
            }            
            
            return data;           
        }
        
        /// <summary>
        /// Gets the full path upon which the image with the given ID should reside
        /// </summary>
        /// <param name="id">The unique ID of the image to retrieve</param>
        /// <returns>full path</returns>
        public string GetFilePath(string id)
        {
            return this.FilePathPrefix + id;
        }

        public string TempDirPath
        {
            get 
            {
                return this.tempDirectoryPath;
            }
            // If the directory cannot be created, the error is logged and the path reverts to
            // ~/temp, so the getter may not return the value that was assigned.
            set 
            {
                this.tempDirectoryPath = value;
                try
                {
                    if (!Directory.Exists(this.tempDirectoryPath))
                    {
                        Directory.CreateDirectory(this.tempDirectoryPath);
                    }
                }
                catch (System.Exception ex)
                {
                    ErrorViewerWriter.Write(ex);
                    this.tempDirectoryPath = this.Context.Server.MapPath("~/temp");
                }
            }
        }
        
        public string FileNamePrefix
        {
            get
            {
                return this.fileNamePrefix;
            }
            set
            {
                this.fileNamePrefix = value;
            }
        }

        protected string FilePathPrefix
        {
            get
            {
                // Produces directory\prefix_. With an empty prefix the file names still begin with
                // "_".
                return this.tempDirectoryPath + "\\" + this.fileNamePrefix + "_";
            }
        }
    } // end ImageCacher class
}

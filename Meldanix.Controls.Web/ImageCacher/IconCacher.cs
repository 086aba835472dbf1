using System;
using System.Drawing;
using System.IO;
using Meldanix.Controls.Web.Properties;
using Meldanix.Drawing;
using Meldanix.Logging;
using Meldanix.Public;
using Meldanix.WorkView.Shared;
using Microsoft.Extensions.Logging;

namespace Meldanix.Controls.Web.ImageCacher
{
    /// <summary>
    /// Implements an extension of ImageCacher with the primary responsibility of managing cached icons.
    /// 
    /// Default icons may be returned based on objects type (eg. folder), and invalid IDs.
    /// 
    /// Nonexistent icons will be retrieved from the data source associated with the current session and 
    /// cached on disk for faster retrieval in the future.
    /// </summary>
    public class IconCacher : ImageCacher
    {
        /// <summary>
        /// Set as a side effect of each lookup; a failed lookup leaves the previous value in place.
        /// </summary>
        public string lastIconMimeType = null;                

        /// <summary>
        /// Constructor.
        /// </summary>
        public IconCacher()
            : base()
        {            
            // Icons go into an icons subfolder of ~/temp, and the install ID is used as the prefix
            // so caches from different data sources do not mix.
            tempDirectoryPath += "\\icons";            
            // Reading DataSourceInstallID may make a service call the first time in a session.
            fileNamePrefix = DataSourceInstallID;            
        }
        
        /// <summary>
        /// Given an IconType and ID, this method will retrieve a default icon based on the data given.
        /// </summary>
        /// <param name="type">The "type" denotes what the ID is referring to.</param>
        /// <param name="id">The "unique" ID refers to a given IconType</param>
        /// <returns>the icon bytes, or null if there is no default icon</returns>
        private byte[] GetDefaultIconData(IconType type, long id)
        {
            Bitmap iconImage = null;

            switch (type)
            {
                case IconType.DocumentIcon:
                    if (id == 0)
                    {
                        iconImage = Meldanix.Controls.Web.Properties.Resources.Document;
                    }
                    break;

                case IconType.EForm:
                    if (id == 0)
                    {
                        iconImage = Meldanix.Controls.Web.Properties.Resources.Form;
                    }
                    break;

                case IconType.FileCabinetIcon:
                    if (id == 0)
                    {
                        iconImage = Meldanix.Controls.Web.Properties.Resources.FileCabinet;
                    }
                    break;

                case IconType.FolderIcon:
                    if (id == 0)
                    {
                        iconImage = Meldanix.Controls.Web.Properties.Resources.Folder;
                    }
                    break;

                case IconType.ManagedFolderIcon:
                    // Dynamically generated icons are flagged by the high bit; they fall back to
                    // the default managed folder icon.
                    if ((id & 2147483648L) != 0)
                    {
                        // Any id with bit 31 set falls back to ManagedFolder0.
                        id = 0;
                    }
                    // Looked up by name, so an id with no matching ManagedFolderN resource returns
                    // null.
                    iconImage = (Bitmap)Meldanix.Controls.Web.Properties.Resources.ResourceManager.GetObject("ManagedFolder" + id);
                    break;

                case IconType.NoteIcon:
                    if (id == 0)
                    {
                        iconImage = Meldanix.Controls.Web.Properties.Resources.Note;
                    }
                    else if (id == 8)
                    {
                        iconImage = Meldanix.Controls.Web.Properties.Resources.Staple;
                    }
                    else if (id == 9)
                    {
                        iconImage = Meldanix.Controls.Web.Properties.Resources.BackStaple;
                    }
                    break;

                case IconType.AdHocTaskIcon:
                    if (id == 0)
                    {
                        iconImage = Meldanix.Controls.Web.Properties.Resources.TaskList;
                    }
                    break;

                case IconType.LifeCycleIcon:
                    if (id == 0)
                    {
                        iconImage = Meldanix.Controls.Web.Properties.Resources.LifeCycle;
                    }
                    break;

                case IconType.DKTIcon:
                    if (id == 0)
                    {
                        iconImage = Meldanix.Controls.Web.Properties.Resources.HighPriority;
                    }
                    else if (id == 1)
                    {
                        iconImage = Meldanix.Controls.Web.Properties.Resources.TestAssigned;
                    }
                    else if (id == 2)
                    {
                        iconImage = Meldanix.Controls.Web.Properties.Resources.TestInProgress;
                    }
                    else if (id == 3)
                    {
                        iconImage = Meldanix.Controls.Web.Properties.Resources.TestAwaitingScoring;
                    }
                    else if (id == 4)
                    {
                        iconImage = Meldanix.Controls.Web.Properties.Resources.TestPassed;
                    }
                    else if (id == 5)
                    {
                        iconImage = Meldanix.Controls.Web.Properties.Resources.TestFailed;
                    }
                    break;
            }

            byte[] data = null;
            if (iconImage != null)
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    // Saved in the resource's own format, while the MIME type below is always
                    // reported as PNG.
                    iconImage.Save(stream, iconImage.RawFormat);
                    data = stream.ToArray();
                }
                lastIconMimeType = "image/png";
            }
            return data;
        }

        /// <summary>
        /// Determines whether an icon is cached on the disk.
        /// </summary>
        /// <param name="id">icon id</param>
        /// <returns>true if available on disk</returns>
        public bool IsIconCached(long id)
        {            
            return IsIconCached(id.ToString());
        }

        /// <summary>
        /// Determines whether an icon is cached on the disk.
        /// </summary>
        /// <param name="id">icon id</param>
        /// <returns>true if available on disk</returns>
        private bool IsIconCached(string id)
        {
            return File.Exists(this.tempDirectoryPath + "\\" + this.fileNamePrefix + "_" + id);
        }

        /// <summary>
        /// Gets the icon for the type/id combination specified.
        /// </summary>
        /// <param name="type">icon type</param>
        /// <param name="id">icon id</param>
        /// <returns>icon</returns>
        public byte[] GetIcon(IconType type, long id)
        {
            byte[] iconData = null;

            try
            {
                // Return our fallback "static" icons (doc icon, folder icon), instead of making a Web request
                iconData = GetDefaultIconData(type, id);
                
                if (iconData == null)
                {
                    // not a fallback icon, so look for cached icon or retrieve new one.
                    string idAsString = Convert.ToString(type) + "_" + Convert.ToString(id);
                    // Cache files are keyed by type and id, so two types sharing an id
                    // use separate cache files.
                    if (IsIconCached(idAsString))
                    {
                        iconData = GetCachedImage(idAsString);
                    }
                    else
                    {
                        // Document types are fetched from a different service operation and
                        // response field than other icon types.
                        if (type == IconType.DocumentType)
                        {
                            IRequest request = Soa.CreateRequest("CANVAS", "Core\\GetBitmapIconImage",
                                                                 Convert.ToString(this.Context.Session["sessionID"]));
                            request.AddParameter("id", id);

                            IResponse response = Soa.ExecuteRequest(request);

                            string image = response.Parameters.Values["image"] as string;
                            iconData = Convert.FromBase64String(image);
                        }
                        else
                        {
                            IRequest request = Soa.CreateRequest("ONBASE\\Client", "Utility\\GetIconData",
                                                                 Convert.ToString(this.Context.Session["sessionID"]));
                            request.AddParameter("IconId", id);
                            request.AddParameter("IconType", type);

                            IResponse response = Soa.ExecuteRequest(request);
                            iconData =
                                Convert.FromBase64String(
                                    (string)response.Parameters.Values["IconData"]);
                            // An empty result from the service is replaced with the type's default
                            // for id 0, so the id-0 default ends up cached under the requested id.
                            if (iconData.Length == 0)
                            {
                                iconData = GetDefaultIconData(type, 0);
                            }
                        }

                        // A null icon is not cached, so the service will be asked again on the
                        // next request.
                        if (iconData != null)
                        {
                            CreateCachedImage(idAsString, iconData);
                        }
                    }

                    // The MIME type is found by inspecting the bytes, which covers both cached and
                    // freshly fetched images.
                    lastIconMimeType = ImageUtility.GetMimeType(ImageUtility.GetFileType(iconData));
                }                
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
            }

            return iconData;
        }

        /// <summary>
        /// Cached in session state so the service is called once per session rather than once per
        /// request.
        /// </summary>
        private string DataSourceInstallID
        {
            get
            {
                if (this.Context.Session["dataSourceInstallId"] == null)
                {
                    IRequest request = Soa.CreateRequest("ONBASE\\CLIENT", "Utility\\GetDataSourceInstallID",
                                                         Convert.ToString(this.Context.Session["sessionID"]));
                    IResponse response = Soa.ExecuteRequest(request);

                    this.Context.Session["dataSourceInstallId"] = response.Parameters.Values["InstallId"];
                }
                return Convert.ToString(this.Context.Session["dataSourceInstallId"]);
            }
        }
	} // end IconCacher class
}

/*
 * Doctor sub-test for one legacy view that moves image references and the stylesheet into database
 * resources. Run walks the IMG elements of the view's HTML and, for images without small or large
 * icon attributes, looks up the resource by data-res-id. Failing that, it reads the file at src,
 * finds or creates a resource, and in SaveChanges mode rewrites src and data-res-id. It then makes
 * sure the view has a cross-reference to the image's resource and reports whether the file or the
 * database copy is newer. Last, a stylesheet not yet stored in the database is written into a
 * resource and the view saved. Run returns true when any image or the stylesheet needed importing.
 */
using Meldanix.Common.Core.WorkView;
using Meldanix.Integrations;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Types;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Solutions;
using HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Meldanix.WorkView.Core.Doctor.ViewUpdater.SubTests
{
    /// <summary>
    /// Updates the view element image references and the stylesheet to use database resources. 
    /// </summary>
    internal class ViewElementsUpdate : IWorkViewDoctorSubTest
    {
        private IViewUpdaterDataAccess _viewUpdaterDataAccess;
        private HtmlAgilityPack.HtmlDocument _htmlDocument;
        private ILegacyView _view;
        private readonly Meldanix.WorkView.Services.IResourceService _resourceService;
        private readonly IResourceProvider _resourceProvider;
        private readonly string _dataSourceName;
        private readonly Meldanix.WorkView.Data.IMetadataListDataAccess _metadataListDataAccess;
        private readonly ICoreAbsStrings _strings;

        public ViewElementsUpdate(string dataSourceName, Meldanix.WorkView.Services.IResourceService resourceService, IResourceProvider resourceProvider, IViewUpdaterDataAccess viewUpdaterDataAccess,
            Meldanix.WorkView.Data.IMetadataListDataAccess metadataListDataAccess, ICoreAbsStrings strings, HtmlAgilityPack.HtmlDocument htmldocument, ILegacyView view)
        {
            _viewUpdaterDataAccess = viewUpdaterDataAccess;
            _htmlDocument = htmldocument;
            _view = view;
            _dataSourceName = dataSourceName;
            _resourceService = resourceService;
            _resourceProvider = resourceProvider;
            _metadataListDataAccess = metadataListDataAccess;
            _strings = strings;
        }

        /// <summary>
        /// Runs the HTML Validation checks
        /// </summary>
        /// <returns>a boolean if an update is required. Less expesive to return rather than call the async function.</returns>
        public async Task<bool> Run(WVResultsLogItem logItem, WorkViewDoctorMode mode)
        {
            return await Task.Run(() =>
            {
                bool temp = false;
                // Loaded once and extended inside the loop, so later images sharing a resource see
                // a cross-reference inserted for an earlier one.
                List<rmresourcexresource> viewResourceXs = _viewUpdaterDataAccess.GetResourceXResources(_dataSourceName, _view.ID, ObjectType.View);
                foreach (HtmlNode el in _htmlDocument.DocumentNode.Descendants().Where(o => DesignerTags.Equals(o.Name, "IMG")))
                {
                    IResource resource = null;
                    // Missing attributes read as empty strings, which the checks below treat as
                    // absent.
                    string resourceIdStr = el.GetAttributeValue("data-res-id", string.Empty);
                    string smallIdStr = el.GetAttributeValue("data-small-icon-id", string.Empty);
                    string largeIdStr = el.GetAttributeValue("data-large-icon-id", string.Empty);
                    string srcStr = el.GetAttributeValue("src", string.Empty);

                    //smallIdStr and largeIdStr not supported at this time. If they have those and no resourceID
                    // it is an old icon.
                    if (smallIdStr == string.Empty && largeIdStr == string.Empty)
                    {
                        if (resourceIdStr != string.Empty)
                        {
                            // Convert.ToInt64 throws on a non-numeric id; nothing in this loop
                            // catches it, so it ends Run and faults the returned task.
                            Int64 resourceId = Convert.ToInt64(resourceIdStr);
                            resource = _viewUpdaterDataAccess.GetResource(_dataSourceName, resourceId);
                        }

                        //If the resource couldn't be found by id, try by filename
                        if (resource is null)
                        {
                            // Any image not found by id counts as needing an update, in CheckOnly
                            // mode as well.
                            temp = true;
                            //Figure out if the src path is in the resource path or not.
                            byte[] fileData;
                            string contentType;
                            bool isAbsolutePath = true;
                            // With resource path R and src equal to R\logo.png, the expected path
                            // is also R\logo.png and the image counts as inside the resource path.
                            // The string comparison is exact, so any other folder, case or
                            // separator makes isAbsolutePath false.
                            var expectedResourcePath = Path.Combine(_viewUpdaterDataAccess.GetResourcePath(_dataSourceName), srcStr.Substring(srcStr.LastIndexOf('\\') + 1));
                            if (srcStr != expectedResourcePath)
                            {
                                isAbsolutePath = false;
                            }
                            try
                            {
                                // Both reading the bytes and detecting the image type must
                                // succeed; any failure logs a read error and skips to the next
                                // IMG, leaving it unchanged and unlinked.
                                fileData = WorkViewUtility.ReadFile(srcStr);
                                contentType = $"image/{Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.HTMLImgBase64.GetImageFileType(Image.FromStream(Meldanix.Core.PageData.CreatePageDataOnFile(srcStr).Stream))}";
                            }
                            catch
                            {
                                logItem.Children.Add(new WVResultsLogItem(_strings.GetString("STR_WV_VU_READ_ERROR", srcStr), WVLogIconType.Error));
                                continue;
                            }
                            // File name after the last backslash, or the whole src when it has
                            // none.
                            string resourceFilenameWithExtension = srcStr.Substring(srcStr.LastIndexOf('\\') + 1);

                            if (isAbsolutePath)
                            {
                                // Lookup by file name is tried only for images inside the resource
                                // path.
                                resource = _viewUpdaterDataAccess.GetFromResourceFileName(_dataSourceName, resourceFilenameWithExtension);
                            }
                            if (resource != null)
                            {
                                if (mode == WorkViewDoctorMode.SaveChanges)
                                {
                                    //convert it to a db resource
                                    resource.ResourceData = Convert.ToBase64String(fileData);
                                    resource.EncodingOption = DatabaseEncodingOption.Base64Encoding;
                                    resource.ContentType = contentType;
                                    resource.IsStoredOnDB = true;
                                    resource.Name = string.Empty;
                                    resource.Update();
                                    logItem.Children.Add(new WVResultsLogItem(_strings.GetString("STR_WV_VU_RESIMPORTED", srcStr), WVLogIconType.Information));
                                }
                            }
                            else
                            {
                                if (mode == WorkViewDoctorMode.SaveChanges)
                                {
                                    if (isAbsolutePath)
                                    {
                                        // Images inside the resource path keep their file name;
                                        // others get a file name generated by the resource
                                        // service.
                                        resource = _resourceService.CreateFromExisting(_dataSourceName, string.Empty, contentType, resourceFilenameWithExtension, fileData, WorkViewFolderOption.None, DatabaseEncodingOption.Base64Encoding, 0);
                                    }
                                    else
                                    {
                                        resource = _resourceService.CreateBrandNew(_dataSourceName, string.Empty, contentType, _resourceService.GenerateUniqueFileName(_dataSourceName), fileData, WorkViewFolderOption.None, DatabaseEncodingOption.Base64Encoding, 0);
                                    }
                                }
                            }

                            if (mode == WorkViewDoctorMode.SaveChanges)
                            {
                                // These edits are made on the in-memory _htmlDocument, whose
                                // OuterHtml the stylesheet step below writes out; a later run then
                                // finds the image by data-res-id.
                                el.SetAttributeValue("src", resource.ResourceFilePath);
                                el.SetAttributeValue("data-res-id", Convert.ToString(resource.ID));
                            }
                        }

                        //update the reference if it's not correct atleast
                        bool found = false;
                        // Linear scan of the view's cross-references for this resource id.
                        if (resource != null)
                        {
                            foreach (rmresourcexresource viewXref in viewResourceXs)
                            {
                                if (resource.ID == viewXref.resourceid)
                                {
                                    found = true;
                                    break;
                                }
                            }
                        }
                        if (!found)
                        {
                            // Logged in both modes; an image with no resource at all, as in
                            // CheckOnly, also lands here because found stays false.
                            logItem.Children.Add(new WVResultsLogItem(_strings.GetString("STR_WV_VU_RESASSOC", srcStr), WVLogIconType.Information));
                            if (mode == WorkViewDoctorMode.SaveChanges)
                            {
                                var srcRef = new rmresourcexresource();
                                srcRef.parentresourceid = _view.ID;
                                srcRef.resourceid = resource.ID;
                                srcRef.parenttype = (long)ObjectType.View;
                                // The new cross-reference gets its key from the key generator for
                                // the rmresourcexresource table.
                                srcRef.resxresourceid = FenteLor.KeyGenerator.GenerateKey<rmkey>(_dataSourceName, Meldanix.Data.TableDefinitionManager.GetTableDefinition<rmresourcexresource>().TableName);
                                _metadataListDataAccess.Insert(_dataSourceName, srcRef);
                                //Save a ptr to what we just did so we don't add a million refs for the same resource.
                                viewResourceXs.Add(srcRef);
                            }
                        }

                        if (resource != null)
                        {
                            // Whichever side, file or database, is newer is logged; in Fix mode
                            // Update then brings the other side in line.
                            switch (resource.GetLastModifiedResourceType())
                            {
                                case LastModifiedResourceType.Database:
                                    logItem.Children.Add(new WVResultsLogItem(_strings.GetString("STR_WV_VU_DATABASEIMAGENEWER", resource.ID), WVLogIconType.Information));
                                    if (mode == WorkViewDoctorMode.SaveChanges)
                                    {
                                        resource.Update();
                                    }
                                    break;
                                case LastModifiedResourceType.File:
                                    logItem.Children.Add(new WVResultsLogItem(_strings.GetString("STR_RC_WV_VU_FILEIMAGENEWER", resource.ID), WVLogIconType.Information));
                                    if (mode == WorkViewDoctorMode.SaveChanges)
                                    {
                                        resource.Update();
                                    }
                                    break;
                            }
                        }
                    }
                }

                // Tracked apart from the image flag and combined with it in the return value.
                bool tmpstu = false;
                //Check the Stylesheet to see if it is an html string.
                if (!_view.IsStyleSheetSavedInDB)
                {
                    tmpstu = true;
                    if (mode == WorkViewDoctorMode.CheckOnly)
                    {
                        logItem.Children.Add(new WVResultsLogItem(_strings.GetString("STR_WV_VU_STYLESHEETTOBEIMPORTED"), WVLogIconType.Information));
                    }

                    //Create a resource and put this view in new format
                    else if (mode == WorkViewDoctorMode.SaveChanges)
                    {
                        // The non-cached lookup reads the resource record as currently stored.
                        IResource r = _resourceProvider.GetFromResourceFileNameNonCache(_dataSourceName, _view.StyleSheetPath);
                        if (r != null)
                        {
                            // The existing resource is overwritten with the document's current
                            // HTML, including any IMG attributes rewritten above.
                            r.ResourceData = _htmlDocument.DocumentNode.OuterHtml;
                            r.Update();
                        }
                        else
                        {
                            // A new resource is stored with Unicode encoding in the Solutions
                            // folder, passing the view id as its first text argument.
                            r = _resourceService.CreateFromExisting(_dataSourceName, _view.ID.ToString(), "text/html", _view.StyleSheetPath, Encoding.UTF8.GetBytes(_htmlDocument.DocumentNode.OuterHtml), WorkViewFolderOption.Solutions, DatabaseEncodingOption.Unicode, 0);
                        }
                        // The view is pointed at the resource before SaveView, so the saved view
                        // references it.
                        _view.StyleSheetResource = r;
                        _viewUpdaterDataAccess.SaveView(_dataSourceName, _view);
                        logItem.Children.Add(new WVResultsLogItem(_strings.GetString("STR_WV_VU_STYLESHEETIMPORTED"), WVLogIconType.Information));
                    }
                }
                return (tmpstu || temp);
            });
        }
    }
}

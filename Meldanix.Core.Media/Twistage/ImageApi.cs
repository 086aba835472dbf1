using System;
using System.Xml;
using System.Net.Mime;
using System.Xml.XPath;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Meldanix.Core.Media.Twistage
{
	public class ImageApi : MediaApi
	{
		/// <value>The id of the image the instance of this class operates on.</value>
		public string imageId = "";

		/// <summary>Constructs a new ImageApi that does not have a specific image identifier.</summary>
		public ImageApi () : base()
		{
		}

		/// <summary>Constructs a new ImageApi.</summary>
		/// <param name="_imageid">The identifier of the image the instance of this class operates on.</param>
		public ImageApi(string _imageid) : base ( ) 
		{ 
			imageId = _imageid; 
		}
		/// <summary>Constructs a new ImageApi.</summary>
		/// <param name="bu">The API base URL.</param>
		/// <param name="ci">The company id.</param>
		/// <param name="lk">The company API link key.</param>
		public ImageApi(string bu, string ci, string lk) : base ( bu, ci, lk ) { }
		/// <summary>Constructs a new ImageApi.</summary>
		/// <param name="bu">The API base URL.</param>
		/// <param name="ci">The company id.</param>
		/// <param name="lk">The company API link key.</param>
		/// <param name="imageid">The identifier of the image the instance of this class operates on.</param>
		public ImageApi(string bu, string ci, string lk, string imageid) : base ( bu, ci, lk ) 
		{ 
			imageId = imageid; 
		}

		/// <summary>
		/// Gets the URL to the original image.
		/// </summary>
		/// <returns>A URL.</returns>
		/// <param name="ext">Specifies the extension of the file name (jpg, gif, or png).</param>
		public string getUrl (string ext) 
		{
			return getUrl (0, 0, ext);
		}
		
		/// <summary>
		/// Gets the URL to a resizeed image.
		/// </summary>
		/// <returns>A URL.</returns> 
		/// <param name="width">Image width. If width is zero, height is used to generate a URL, and vice versa.</param>
		/// <param name="height">Image height.</param>
		/// <param name="ext">Specifies the extension of the file name (jpg, gif, or png).</param>
		public string getUrl (int width, int height, string ext) 
		{
			return downloadImage(null, width, height, ext, true);
		}
		
		/// <summary>
		/// Downloads the original image.
		/// </summary>
		/// <returns>"True" once the image has been downloaded.</returns>
		/// <param name="destFolder">A location where the image should be downloaded to.</param>
		/// <param name="ext">Specifies the extension of the file name (jpg, gif, or png).</param>
		public string downloadImage (string destFolder, string ext) 
		{
			return downloadImage (destFolder, 0, 0, ext, false);
		}
		
		/// <summary>
		/// Downloads the original image.
		/// </summary>
		/// <returns>"True" once the image has been downloaded.</returns>
		/// <param name="imageid">The identifier of the image to download.</param>
		/// <param name="destFolder">A location where the image should be downloaded to.</param>
		/// <param name="ext">Specifies the extension of the file name (jpg, gif, or png).</param>
		public string downloadImage (string imageid, string destFolder, string ext) 
		{
			return downloadImage (imageid, destFolder, 0, 0, ext, false);
		}
		
		/// <summary>
		/// Downloads a specific image or gets its URL.
		/// </summary>
		/// <returns>The URL if getLinkOnly is true; otherwise "True" once the image has been downloaded.</returns>
		/// <param name="destFolder">A location where the image should be downloaded to.</param>
		/// <param name="width">Image width. If width is zero, height is used to generate a URL, and vice versa.</param>
		/// <param name="height">Image height.</param>
		/// <param name="ext">Specifies the extension of the file name (jpg, gif, or png).</param>
		/// <param name="getLinkOnly">If true, return a link instead of downloading the file.</param>
		public string downloadImage (string destFolder, int width, int height, string ext, bool getLinkOnly) {
			return downloadImage (imageId, destFolder, width, height, ext, getLinkOnly);
		}
		
		/// <summary>
		/// Downloads a specific image or gets its URL.
		/// </summary>
		/// <returns>The URL if getLinkOnly is true; otherwise "True" once the image has been downloaded.</returns>
		/// <param name="imageid">The identifier of the image.</param>
		/// <param name="destFolder">A location where the image should be downloaded to.</param>
		/// <param name="width">Image width. If width is zero, height is used to generate a URL, and vice versa.</param>
		/// <param name="height">Image height.</param>
		/// <param name="ext">Specifies the extension of the file name (jpg, gif, or png).</param>
		/// <param name="getLinkOnly">If true, return a link instead of downloading the file.</param>
		public string downloadImage (string imageid, string destFolder, int width, int height, string ext, bool getLinkOnly) 
		{
			// Both imageid and ext are checked even when only a link is wanted.
			MediaAPIValidation.ValidateStringInput(imageid, "imageid");
			MediaAPIValidation.ValidateStringInput(ext, "ext");
			
			string baseUrl = BaseURL + "/images/" + imageid;
			
			// Widths and heights of zero or less are left out of the URL. For example image "abc",
			// width 200, height 0 and ext "jpg" give BaseURL/images/abc/200w.jpg.
			if (width > 0)
				baseUrl = baseUrl + "/" + width.ToString() + "w";
			
			if (height > 0)
				baseUrl = baseUrl + "/" + height.ToString() + "h";
			
			baseUrl = baseUrl + "." + ext;
			
			if (getLinkOnly)
				return baseUrl;
			
			// destFolder is only used here; for a link-only call it may be null.
			return HttpClient.DownloadFile(baseUrl, destFolder).ToString();
		}
	
		/// <summary>
		/// Imports or replicates images.
		/// </summary>
		/// <returns>An XmlDocument containing result with information about image. See <a href="http://info.twistage.com/media_api/images#ImportImage">this image API documentation</a> for details.</returns>
		/// <param name="albumid">The album id.</param>
		/// <param name="args">The hashtable with parameters. See <a href="http://info.twistage.com/media_api/images#ImportImage">this image API documentation</a> for the parameters description.</param>
		/// <param name="xmlUrl">URL to an XML document that gets posted.</param>
		public string importImages(string albumid, Hashtable args, string xmlUrl) {
			MediaAPIValidation.ValidateStringInput(albumid, "albumid");
			var signature = AuthorizeForUpdate();
			
			// Only xmlUrl is encoded here; args are appended through MakeUrlQueryFromArgs.
			String result = HttpClient.Put(BaseURL + "/albums/" + albumid + ".xml?signature=" + signature + "&url=" + UrlEncode(xmlUrl) +  MakeUrlQueryFromArgs(args));
			return result;
		}

		/// <summary>Searches from a collection of images owned by the same company addressed by Media API links or all images owned by the identifier company. Returns an ImageSearchPage instance which contains the array of ImageInfo objects.</summary>
		public ImageSearchPage searchImages(Hashtable args) {
                        ImageSearchPage result = null;
                        string resp = searchImages(args, "json");
                        // Always asks for JSON so the reply can be deserialized into
                        // ImageSearchPage.
                        result = JsonConvert.DeserializeObject<ImageSearchPage> (resp);

			return result;
		}

		/// <summary>Delegate that allows integrators to handle each page of search results as they come back.</summary>
		/// <see cref="ImageApi.searchImagesEachPage"/>
		public delegate bool ImageSearchPageAction(ImageSearchPage page);

		/// <summary>Delegate that allows integrators to handle each individual ImageInfo item resulting from a search.</summary>
		/// <see cref="ImageApi.searchImagesEach"/>
		public delegate bool ImageSearchImageAction(ImageInfo imageInfo);

		/// <summary>Callback based approach that allows the integrator to avoid page management and handle each "page" of results as they come back. In the case of image pages, you can then iterate over that result to access the image objects in each page.</summary>
		public void searchImagesEachPage(Hashtable args, ImageApi.ImageSearchPageAction processPage) {
			// Works on a copy so the caller's hashtable keeps its own "page" value.
			Hashtable a = new Hashtable(args);
			ImageSearchPage ip = null;
			bool keepGoing = true; // allow the caller to stop the processing early
			
			do {
				// Remove first, because Hashtable.Add throws when the key already exists.
				a.Remove("page");
				// Always starts at page 1 whatever page the caller passed, then follows the page
				// number the server returned.
				a.Add("page", ip == null ? 1 : ip.getPageInfo().getPageNumber() + 1);
				ip = this.searchImages(a);
				keepGoing = processPage(ip);
			} while (!ip.getPageInfo().getIsLastPage() && keepGoing != false);
		}

		/// <summary> Callback based approach that allows the integrator to avoid page management and get to each result individually. </summary>
		public void searchImagesEach(Hashtable args, ImageApi.ImageSearchImageAction processImage) {
			// Returning false from processImage stops both the current page and the paging loop.
			ImageApi.ImageSearchPageAction sp = (ImageSearchPage page) => {
				foreach (ImageInfo v in page.getImages()) {
					if (!processImage(v))
						return false; // stop sending items to the "processImage" delegate
				}

				return true;
			};

			this.searchImagesEachPage(args, sp);
		}
		
		/// <summary>Searches from a collection of images owned by the specified company.</summary>
		/// <param name="libraryId">The library id.</param>
		/// <param name="args">The hashtable with parameters. See <a href="http://info.twistage.com/media_api/images#SearchImages">this image API documentation</a> for the parameters description.</param>
		/// <param name="format">Returns results in the defined format (Xml, Json, Rss, Cvs, Html). See the <a href="http://info.twistage.com/media_api/video#SearchVideos">video API documentation</a> for details.</param>
		public string searchImages(string libraryId, Hashtable args, string format) {
			MediaAPIValidation.ValidateStringInput(libraryId, "libraryId");
			return this.Search(args, libraryId, MediaType.IMAGE, format);
		}

		/// <summary>
		/// <p> Method searches are Returns results in the defined format (Xml, Html)</p>
		/// </summary>
		///
		/// <param name="args">The hashtable with parameters. See <a href="http://info.twistage.com/media_api/video#searchImages">this video API documentation</a> for the parameters description.</param>
		/// <param name="format">Returns results in the defined format (Xml, Html)</param>
		/// <returns>An XmlDocument containing result with information about video. See <a href="http://info.twistage.com/media_api/video#SearchVideos">this video API documentation</a>for details.</returns>
		public string searchImages(Hashtable args, string format)
		{
			// Searches across the whole company, so a company id is required instead of a library
			// id.
			MediaAPIValidation.ValidateStringInput(this.CompanyID, "companyId");
			return this.Search(args, null, MediaType.IMAGE, format);
		} 


		/// <summary>
		/// Updates an image.
		/// </summary>
		/// <param name="args">The hashtable with parameters. See <a href="http://info.twistage.com/media_api/images#UpdateImage">this image API documentation</a> for the parameters description.</param>
		public string updateImage(Hashtable args) {
			return UpdateMedia (MediaType.IMAGE, imageId, args);
		}

		/// <summary>
		/// Updates an image with a specific file name.
		/// </summary>
		/// <param name="imageid">Specific file name for the image to update attributes for.</param>
		/// <param name="args">The hashtable with parameters. See <a href="http://info.twistage.com/media_api/images#UpdateImage">this image API documentation</a> for the parameters description.</param>
		public string updateImage(string imageid, Hashtable args) {
			return UpdateMedia (MediaType.IMAGE, imageid, args);
		}

		/// <summary>
		/// Deletes the image.
		/// </summary>		
		public string deleteImage() {
			return DeleteMedia(MediaType.IMAGE, imageId);
		}
		
		/// <summary>
		/// Deletes an image with a specific file name.
		/// </summary>
		/// <param name="imageid">Specific file name for the image to delete from the system.</param>
		public string deleteImage(string imageid) {
			return DeleteMedia(MediaType.IMAGE, imageid);
		}
		
		/// <summary>
		/// Uploads an image.
		/// </summary>
		/// <param name="imagePath">Path to the image.</param> 
		/// <param name="args">Hashtable with the arguments.</param>
		public void uploadImage(string imagePath, Hashtable args) {
			var signature = AuthorizeForUpdate();
			String file = System.IO.Path.GetFileName(imagePath);
			var url = BaseURL + "/images?signature="+ signature;
			// A new CancellationToken can never be cancelled, so the whole file is always sent.
			// The MIME type is guessed from the file name alone.
			HttpClient.HttpUploadFile(url, imagePath, "image[original]", GetImageMimeType(file), args, new System.Threading.CancellationToken());
		}
	}
}

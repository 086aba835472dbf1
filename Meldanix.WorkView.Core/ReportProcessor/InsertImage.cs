/*
 * Resolves an image source from the first macro parameter and passes the loaded bitmap to the
 * report processor, together with optional alt text from the second parameter. The source is tried
 * first as an http or https URL, then as a template file name under the template path. Anything
 * else is used as a file path as given, and an empty result inserts nothing.
 */
using System;
using System.Net;
using System.IO;
using System.Drawing;

using Meldanix;
using Meldanix.Entity;

namespace Meldanix.WorkView.Core.ReportProcessor {
	internal class InsertImage: TemplateBlock
	{
		internal InsertImage(TemplateBlock parent, string macro, string blockParameters) : 
			base (parent, MacroType.InsertImage, blockParameters)
		{
            _blockDetail = _blockDetail.Trim ();
            
            parseForParameters(macro);
		}

        #region Execute and related methods

        protected internal override void Execute(object _sourceObject)
		{
            Object _object = _sourceObject as Object;
            string filterString = _valueParts[0];
            string source = resolveValue(_object, filterString);

            if (StringUtils.IsNullOrEmpty (source))
            {
                // Nothing to insert, return quietly
                return;
            }

            // Alt text falls back to an empty string when there is no second parameter or when it
            // is empty.
            string alt = _valueParts.Length > 1 && StringUtils.IsNotNullOrEmpty (_valueParts[1]) ? _valueParts[1] : "";
            
            if (stringIsURL(source))
            {   // source is a web address, fetch the resource

                // Network, decoding and file errors are not caught here and propagate out of
                // Execute.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create (source);
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (Stream stream = response.GetResponseStream())
                using (Image image = Image.FromStream(stream))
                using (Bitmap bmp = new Bitmap (image))
                {
                    _rptProcessor.InsertImageString (bmp, "Alt Image", alt);
                }
            }
            else if (stringIsTemplateFileName(source))
            {   // source is a local autogen file, load based on full path

                using (Bitmap bmp = new Bitmap(_rptProcessor.GetFullTemplatePath(source)))
                {
                    _rptProcessor.InsertImageString (bmp, "Alt Image", alt);
                }
            }
            else
            {   // source is presumably an absolute path, load based on full path as is
                using (Bitmap bmp = new Bitmap (source))
                {
                    _rptProcessor.InsertImageString (bmp, "Alt Image", alt);
                }
            }
		}

        private bool stringIsURL(string source)
        {	
			return source.ToLower().StartsWith("http://") || source.ToLower().StartsWith("https://");
		}
        
        private bool stringIsTemplateFileName(string source)
		{
            // A name qualifies only when it is at most 255 characters, has no '<' and names an
            // existing file under the template path; any exception from the existence check yields
            // false.
            if (source.Length > 255) return false;
            
            if (source.IndexOf('<') != -1) return false;

            string fullPath = _rptProcessor.GetFullTemplatePath(source);
                 
            try
            {
                return File.Exists (fullPath);
            }
            catch
            {
                return false;
            }
		}
		#endregion
	}
}

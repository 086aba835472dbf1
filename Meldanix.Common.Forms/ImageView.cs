using System;
using System.IO;
using Meldanix.Common.Core.Html;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// Writes a form instance as an HTML page for an offscreen browser that reads it from a file
    /// and is captured as an image: the page's resources are written to files of the context's
    /// temp storage, in its temp folder, and the page refers to those files.
    /// </summary>
    public class ImageView : HtmlView
    {
        protected ImageView(FormContext context)
            : base(context)
        {
        }

        public static new ImageView CreateView(FormContext context)
        {
            ValidateContext(context);
            Guard.VerifyArgumentNotNull(context.TempFileStorage, "context.TempFileStorage");

            var view = new ImageView(context);
            view.Initialize(null);
            return view;
        }

        protected override string GetResourceUrl(FormWriterSettings settings, HtmlResource resource)
        {
            TempFileStorage.TempFile file = Context.TempFileStorage.CreateNewTempFile(
                Path.GetExtension(resource.Identifier), Context.TempFilePath);
            using (Stream source = resource.GetStream())
            using (Stream target = file.GetStream())
            {
                if (source != null)
                {
                    source.CopyTo(target);
                }
            }
            return new Uri(file.FilePath).AbsoluteUri;
        }
    }
}

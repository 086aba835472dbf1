namespace PIM
{
    /// <summary>
    /// The kinds of isolated process the <see cref="PIMManager"/> hands out workers for.
    /// </summary>
    public enum PIMTYPE
    {
        /// <summary>Image operations in the image rendering service.</summary>
        ProxyImage,
        /// <summary>Annotation rendering through the image library, in the image rendering service.</summary>
        ObImgLib,
        /// <summary>PDF operations in the PDF rendering service.</summary>
        ProxyPDF,
        /// <summary>Browser operations in the Chromium rendering service.</summary>
        Browser,
    }
}

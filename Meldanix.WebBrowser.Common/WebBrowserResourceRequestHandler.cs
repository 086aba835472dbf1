/*
 * Inspects each resource request before it loads. A form-submit request that carries post data has
 * its body decoded to text and offered to FormSubmit subscribers, who can cancel the load. When
 * the cache is disabled, script, stylesheet, font and image requests get the DisableCache flag.
 * The remaining callbacks return null or false or do nothing. Post data is read element by
 * element, each byte array decoded as UTF-8 with one trailing zero byte dropped.
 */
using System;
using System.Text;
using CefSharp;
using CefSharp.Enums;

namespace Meldanix.WebBrowser.Common
{
    /// <summary>
    /// Implements CefSharp.IResourceRequestHandler which handles events related to browser requests for resources.        
    /// </summary>
    /// <remarks>
    /// The methods of this interface are called on the CefSharp.TaskThreadID.IO thread unless otherwise indicated.
    /// </remarks>
    internal class WebBrowserResourceRequestHandler : IResourceRequestHandler, IDisposable
    {
        /// <summary>
        /// Fixed at construction; WebBrowserBase passes its DisableCache value.
        /// </summary>
        private bool _disableCache;

        public WebBrowserResourceRequestHandler(bool disableCache = false)
        {
            _disableCache = disableCache;
        }

        ICookieAccessFilter IResourceRequestHandler.GetCookieAccessFilter(CefSharp.IWebBrowser chromiumWebBrowser,
            IBrowser browser, IFrame frame, IRequest request)
        {
            return null;
        }

        IResourceHandler IResourceRequestHandler.GetResourceHandler(CefSharp.IWebBrowser chromiumWebBrowser, IBrowser browser,
            IFrame frame, IRequest request)
        {
            return null;
        }

        IResponseFilter IResourceRequestHandler.GetResourceResponseFilter(CefSharp.IWebBrowser chromiumWebBrowser,
            IBrowser browser, IFrame frame, IRequest request, IResponse response)
        {
            return null;
        }

        CefReturnValue IResourceRequestHandler.OnBeforeResourceLoad(CefSharp.IWebBrowser chromiumWebBrowser, IBrowser browser,
            IFrame frame, IRequest request, IRequestCallback callback)
        {
            var cancel = false;
            // Only form submissions with at least one post data element raise FormSubmit; a form
            // with no body leaves cancel false.
            if (request.TransitionType == TransitionType.FormSubmit && IsAUserInteractivePost(request.PostData))
            {
                FireFormSubmit(GetPostDataStringFromRequest(request), ref cancel);
            }

            if (_disableCache)
            {
                if (request.ResourceType == ResourceType.Script ||
                    request.ResourceType == ResourceType.Stylesheet ||
                    request.ResourceType == ResourceType.FontResource ||
                    request.ResourceType == ResourceType.Image)
                {
                    // The flag is ORed in, so the request's other flags are kept.
                    request.Flags |= UrlRequestFlags.DisableCache;
                }
            }

            // The callback is disposed because the decision is returned directly: Cancel aborts
            // the request and Continue lets it proceed.
            callback.Dispose();
            return cancel ? CefReturnValue.Cancel : CefReturnValue.Continue;
        }

        bool IResourceRequestHandler.OnProtocolExecution(CefSharp.IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame,
            IRequest request)
        {
            return false;
        }

        void IResourceRequestHandler.OnResourceLoadComplete(CefSharp.IWebBrowser chromiumWebBrowser, IBrowser browser,
            IFrame frame, IRequest request, IResponse response, UrlRequestStatus status, long receivedContentLength)
        {
        }

        void IResourceRequestHandler.OnResourceRedirect(CefSharp.IWebBrowser chromiumWebBrowser, IBrowser browser,
            IFrame frame, IRequest request, IResponse response, ref string newUrl)
        {
        }

        bool IResourceRequestHandler.OnResourceResponse(CefSharp.IWebBrowser chromiumWebBrowser, IBrowser browser,
            IFrame frame, IRequest request, IResponse response)
        {
            return false;
        }

        void IDisposable.Dispose()
        {
        }

        #region Notifications

        public event WebBrowserDelegates.FormSubmitDelegate FormSubmit;

        private void FireFormSubmit(string postDataStr, ref bool cancel)
        {
            FormSubmit?.Invoke(postDataStr, ref cancel);
        }

        private bool IsAUserInteractivePost(IPostData postData)
        {
            // Counts elements only, so elements whose Bytes are null still count;
            // GetPostDataStringFromRequest skips those, and FormSubmit may then receive an empty
            // string.
            return postData != null && postData.Elements.Count > 0;
        }

        private string GetPostDataStringFromRequest(IRequest request)
        {
            var sb = new StringBuilder();
            if (request.PostData != null)
            {
                // Element texts are joined in order with no separator.
                foreach (var post in request.PostData.Elements)
                    if (post.Bytes != null)
                        sb.Append(PostDataStringFromBytes(post.Bytes));
            }

            return sb.ToString();
        }

        private string PostDataStringFromBytes(byte[] postdata)
        {
            var strLen = postdata.Length;
            // Example: bytes 97, 61, 49, 0 give length 4, trimmed to 3 and decoded as "a=1"; only
            // one trailing zero byte is removed.
            if (strLen > 0 && postdata[strLen - 1] == 0)
                strLen -= 1;

            // Invalid UTF-8 sequences become replacement characters instead of throwing.
            return Encoding.UTF8.GetString(postdata, 0, strLen);
        }

        #endregion
    }
}

using System;
using System.Collections.Generic;

namespace Meldanix.Common.Core.WorkView
{
    /// <summary>
    /// Maps WorkView resource types to the content types stored with resources and to file extensions.
    /// </summary>
    public static class ResourceContentType
    {
        // One content type per resource type, so a stored content type reads back as the same type.
        private static readonly Dictionary<ResourceType, string> _contentTypes = new Dictionary<ResourceType, string>
        {
            { ResourceType.Stylesheet, "text/css" },
            { ResourceType.ScriptLibrary, "application/javascript" },
            { ResourceType.Text, "text/plain" },
            { ResourceType.URL, "text/uri-list" },
            { ResourceType.JavaScriptExtensibility, "application/json" },
            { ResourceType.rtExtendedTemplate, "text/html" },
            { ResourceType.Jpeg, "image/jpeg" },
            { ResourceType.Gif, "image/gif" },
            { ResourceType.Png, "image/png" },
            { ResourceType.Bmp, "image/bmp" },
            { ResourceType.Tiff, "image/tiff" },
            { ResourceType.Icon, "image/x-icon" },
        };

        private static readonly Dictionary<string, ResourceType> _extensions = new Dictionary<string, ResourceType>(StringComparer.OrdinalIgnoreCase)
        {
            { "css", ResourceType.Stylesheet },
            { "js", ResourceType.ScriptLibrary },
            { "txt", ResourceType.Text },
            { "url", ResourceType.URL },
            { "json", ResourceType.JavaScriptExtensibility },
            { "htm", ResourceType.rtExtendedTemplate },
            { "html", ResourceType.rtExtendedTemplate },
            { "jpg", ResourceType.Jpeg },
            { "jpeg", ResourceType.Jpeg },
            { "jpe", ResourceType.Jpeg },
            { "gif", ResourceType.Gif },
            { "png", ResourceType.Png },
            { "bmp", ResourceType.Bmp },
            { "tif", ResourceType.Tiff },
            { "tiff", ResourceType.Tiff },
            { "ico", ResourceType.Icon },
        };

        /// <summary>
        /// The content type stored for a resource of the given type.
        /// </summary>
        public static string GetContentType(ResourceType resourceType)
        {
            string contentType;
            return _contentTypes.TryGetValue(resourceType, out contentType) ? contentType : _contentTypes[ResourceType.Text];
        }

        /// <summary>
        /// The resource type a stored content type names; an unknown content type reads as text.
        /// </summary>
        public static ResourceType GetResourceTypeFromContentType(string contentType)
        {
            if (!string.IsNullOrEmpty(contentType))
            {
                foreach (var pair in _contentTypes)
                {
                    if (string.Equals(pair.Value, contentType.Trim(), StringComparison.OrdinalIgnoreCase))
                        return pair.Key;
                }
            }
            return ResourceType.Text;
        }

        /// <summary>
        /// The resource type of a file extension, with or without its leading dot; an unknown extension reads as text.
        /// </summary>
        public static ResourceType GetResourceTypeFromFileExtension(string extension)
        {
            ResourceType resourceType;
            if (!string.IsNullOrEmpty(extension) && _extensions.TryGetValue(extension.Trim().TrimStart('.'), out resourceType))
                return resourceType;
            return ResourceType.Text;
        }

        /// <summary>
        /// True when the resource type is an image.
        /// </summary>
        public static bool IsContentTypeImage(ResourceType resourceType)
        {
            return GetContentType(resourceType).StartsWith("image/", StringComparison.Ordinal);
        }

        /// <summary>
        /// True for the image types that web browsers display; TIFF is not one of them.
        /// </summary>
        public static bool IsContentTypeImageSupportedByBrowsers(ResourceType resourceType)
        {
            switch (resourceType)
            {
                case ResourceType.Jpeg:
                case ResourceType.Gif:
                case ResourceType.Png:
                case ResourceType.Bmp:
                case ResourceType.Icon:
                    return true;
                default:
                    return false;
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms;

namespace Meldanix.Common.Core.Adapters
{
    public interface IDocumentPageAdapter
    {
        bool IsLatestRevision { get; }
        bool IsHtml { get; }
        bool IsVirtual { get; }
        bool IsReadOnly { get; }
        bool IsStaticHtml { get; }
        bool IsXml { get; }
        FormDisplayType FormDisplayType { get; }
        string GetFileExtension();

        /// <summary>
        /// The page object the adapter stands for, as the type the caller knows it to be.
        /// </summary>
        TData GetDataObject<TData>();
    }
}

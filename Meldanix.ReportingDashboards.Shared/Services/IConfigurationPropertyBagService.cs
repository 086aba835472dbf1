/*
 * Operations on configuration property bags. It serializes to and from a string, with optional
 * XmlWriterSettings and XmlReaderSettings, and maps a CLR Type to a ConfigurationPropertyTypeCode.
 * Single values and lists are read and written by key, limited to IConvertible types.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Meldanix.Common;
using Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag;
using Meldanix.ReportingDashboards.Shared.Core.ConfigurationPropertyBag;
using Meldanix.Types;

namespace Meldanix.ReportingDashboards.Shared.Services {
    public interface IConfigurationPropertyBagService {
        string Serialize(IConfigurationPropertyBag config, XmlWriterSettings xmlWriterSettings = null);
        IConfigurationPropertyBag Deserialize(string value, XmlReaderSettings xmlReaderSettings = null);
        ConfigurationPropertyTypeCode GetConfigurationPropertyTypeCode(Type type);
        /// <summary>
        /// TryGet reports through its bool whether the key yielded a value, while Get returns the
        /// value directly.
        /// </summary>
        bool TryGet<T>(IConfigurationPropertyBag propBag, string key, out T value) where T : IConvertible;
        T Get<T>(IConfigurationPropertyBag propBag, string key) where T : IConvertible;
        void Set<T>(IConfigurationPropertyBag propBag, string key, T value) where T : IConvertible;
        IEnumerable<T> GetList<T>(IConfigurationPropertyBag propBag, string key) where T : IConvertible;
        void SetList<T>(IConfigurationPropertyBag propBag, string key, IEnumerable<T> list) where T : IConvertible;
    }
}

using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Forms;

namespace Meldanix.Common.Core.AgendaMinutes.UnityForms {
    /// <summary>
    /// The field sources a form data source type can read and write, and the source a field of
    /// any other source is treated as (see <see cref="DataSourceTypeTraits.GetFieldSourceProvider"/>).
    /// </summary>
    public class FieldSourcePropertyProvider {
        private readonly HashSet<FieldSource> _supported;

        public FieldSourcePropertyProvider(IEnumerable<FieldSource> supported, FieldSource defaultConversionFieldSource) {
            _supported = new HashSet<FieldSource>(supported ?? Enumerable.Empty<FieldSource>());
            DefaultConversionFieldSource = defaultConversionFieldSource;
        }

        /// <summary>The source an unsupported field source is converted to.</summary>
        public FieldSource DefaultConversionFieldSource { get; }

        public bool IsFieldSourceSupported(FieldSource fieldSource) {
            return _supported.Contains(fieldSource);
        }
    }
}

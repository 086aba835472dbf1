/*
 * View model for one response entry of the REST call's response schema, stored as an XML element
 * whose sc attribute holds the status code. It inherits object and field child handling from the
 * shared base and adds a display caption, a default-response test and a numeric sort key. A static
 * table, built once from the configuration view model's status-code list, maps codes to
 * descriptions for the caption. A blank status code marks the default response, which shows the
 * localized default label and sorts after every coded response.
 */
#nullable enable

using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallRestAPI.Xml;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks.Actions.CallRestAPI.Xml;
using System;
using System.Collections.Generic;
using System.Xml;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallRestAPI.Xml
{
    public class SchemaResponseViewModel : SchemaResponseAndObjectBaseViewModel, ISchemaResponse
    {
        /// <summary>
        /// Filled through the indexer, so a later entry for the same code overwrites an earlier one
        /// instead of throwing.
        /// </summary>
        private static Dictionary<string, string?> _statusCode2Description;

        static SchemaResponseViewModel()
        {
            _statusCode2Description = new Dictionary<string, string?>();
            foreach (var x in ConfigurationViewModel.GetStatusCodeAndDescriptions())
            {
                _statusCode2Description[x.Item1] = x.Item2;
            }
        }

        public SchemaResponseViewModel(SchemaItemBaseViewModel? parent, XmlElement xmlElement, IRepository repository)
            : base(parent, xmlElement, repository)
        {
        }

        public override SchemaItemType SchemaItemType => SchemaItemType.Response;

        /// <summary>
        /// Builds a new, already-completed caption on each read. A blank code gives the default
        /// label. A code with a non-blank description gives, for example, "404 - " followed by that
        /// description. An unknown code gives the bare code.
        /// </summary>
        public override NotifyTaskCompletion<string> CaptionAsync
        {
            get
            {
                string text;

                if (string.IsNullOrWhiteSpace(StatusCode))
                {
                    text = Strings.GetString("STR_OS_DEFAULT");
                }
                else
                {
                    string? desc;
                    if (_statusCode2Description.TryGetValue(StatusCode, out desc) && !string.IsNullOrWhiteSpace(desc))
                    {
                        text = StatusCode + " - " + desc;
                    }
                    else
                    {
                        text = StatusCode;
                    }
                }

                return new NotifyTaskCompletion<string>(text);
            }
        }

        public string? StatusCode
        {
            get
            {
                // GetAttribute returns an empty string when sc is absent, so a missing attribute
                // reads as blank and marks the default response.
                return _xmlElement.GetAttribute("sc");
            }
            set
            {
                // Null is stored as an empty string and other values are trimmed, so " 200 "
                // becomes "200". Both notifications are raised because the caption is derived from
                // the code.
                _xmlElement.SetAttribute("sc", value?.Trim() ?? string.Empty);
                OnPropertyChanged("StatusCode");
                OnPropertyChanged("CaptionAsync");
            }
        }

        public bool IsDefaultResponse
        {
            get
            {
                return string.IsNullOrWhiteSpace(StatusCode);
            }
        }

        /// <summary>
        /// Orders responses by numeric code, with x read as 9, so "4xx" becomes 499 and sorts after
        /// every concrete 4xx code. The default response gets int.MaxValue, and a code that still
        /// cannot be parsed gets 0.
        /// </summary>
        public int SortKey
        {
            get
            {
                if (IsDefaultResponse)
                {
                    return int.MaxValue;
                }

                int x;
                if (int.TryParse(StatusCode.Replace('x', '9'), out x))
                {
                    return x;
                }

                return 0;
            }
        }

        public override string ToString()
        {
            if (string.IsNullOrWhiteSpace(StatusCode))
            {
                return "Response: default";
            }

            return "Response: " + StatusCode;
        }
    }
}

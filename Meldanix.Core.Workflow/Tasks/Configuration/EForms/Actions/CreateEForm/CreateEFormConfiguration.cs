/*
 * Read-only typed view over a create-form action's task configuration, which the validation
 * service uses to check settings. The constructor reads the Flags value once and builds the
 * keyword collection once. The boolean properties test bits of that cached flags value. The other
 * properties query the configuration again on every access and fall back to defaults such as 0, an
 * empty string or SelectForm when a key is absent.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EForms.Actions.CreateEForm
{
    internal class CreateEFormConfiguration
    {
        private CreateFormWithKeywordCollection _createFormWithKeywords;
        private ITaskConfiguration _config;
        private long _flags;

        public CreateEFormConfiguration(ITaskConfiguration config)
        {
            _config = config;
            // Flags are captured only here, so a change to the configuration's Flags after
            // construction does not show in the flag properties; create a new instance to see it.
            _config.TryGetValue<long>("Flags", out _flags);
            // The keyword rows are built once from the same configuration, and
            // CreateFormWithKeywords returns this same collection each time.
            _createFormWithKeywords = new CreateFormWithKeywordCollection(config);
        }

        public bool DisplayFormForInput
        {
            get
            {
                return FlagUtility.IsFlagSet(_flags, ActionFlags.DisplayForm);
            }
        }

        public bool SaveOnSubmit
        {
            get
            {
                return FlagUtility.IsFlagSet(_flags, ActionFlags.SaveOnSubmit);
            }
        }

        public bool InitiateWorkflowOnSubmit
        {
            get
            {
                return FlagUtility.IsFlagSet(_flags, ActionFlags.InitiateWorkflow);
            }
        }

        public long EFormDocumentTypeID
        {
            get
            {
                ItemID doc;
                // A missing or None document type gives 0, which the validator treats as not
                // configured because it requires a value of at least 1.
                if (_config.TryGetValue("DocumentTypeID", out doc) && doc != ItemID.None)
                {
                    return doc.DatabaseID;
                }
                return 0;
            }
        }

        public FormSourceEnum FormTypeSource
        {
            get
            {
                long value;
                if (_config.TryGetValue<long>("GetFormTypeFrom", out value))
                {
                    // The stored long is cast directly with no range check, so an unknown number
                    // becomes an unnamed enum value that the validator's switch does not match.
                    return (FormSourceEnum)value;
                }
                // An absent key selects the SelectForm path, in which the form type is chosen
                // directly.
                return FormSourceEnum.SelectForm;
            }
        }

        public long FormTypeKeyTypeID
        {
            get
            {
                ItemID id;
                if (_config.TryGetValue("FormTypeKeyTypeID", out id) && id != ItemID.None)
                {
                    return id.DatabaseID;
                }
                return 0L;
            }
        }

        public string FormTypePropertyName
        {
            get
            {
                string value;
                if (_config.TryGetValue("FormTypePropertyName", out value))
                {
                    return value;
                }
                return string.Empty;
            }
        }

        public bool InheritKeywords
        {
            get
            {
                return FlagUtility.IsFlagSet(_flags, ActionFlags.InheritKeywords);
            }
        }

        public bool InheritSelectedKeywords
        {
            get
            {
                return FlagUtility.IsFlagSet(_flags, ActionFlags.InheritSelectedKeywords);
            }
        }

        public bool FillDocumentHandle
        {
            get
            {
                return FlagUtility.IsFlagSet(_flags, ActionFlags.FillDocHandle);
            }
        }

        public bool CopyDocHandleToProperty
        {
            get
            {
                return FlagUtility.IsFlagSet(_flags, ActionFlags.CopyDocHandleToProperty);
            }
        }

        public string DocHandlePropertyName
        {
            get
            {
                string value;
                // The lookup's success is ignored and, unlike FormTypePropertyName, there is no
                // empty-string fallback, so callers test the result with IsNullOrWhiteSpace, as
                // ValidationService does.
                _config.TryGetValue("DocHandleProperty", out value);
                return value;
            }
        }

        public IEnumerable<long> InheritSelectedKeywordTypes
        {
            get
            {
                ItemID[] kwTypes;
                // Yields nothing when the key is absent. The sequence is lazy, so the
                // configuration is read again each time it is enumerated.
                if(_config.TryGetValue("InheritSelectedKeywordTypes", out kwTypes))
                {
                    foreach (var k in kwTypes)
                    {
                        yield return k.DatabaseID;
                    }
                }
            }
        }

        public IEnumerable<CreateFormKeywordInfo> CreateFormWithKeywords
        {
            get
            {
                return _createFormWithKeywords;
            }
        }
    }
}

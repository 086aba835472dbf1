/*
 * Turns a Unity form revision into disconnected data for offline use: the form header becomes the
 * main object, and a long, lazily produced stream of configuration dependencies carries everything
 * else the form needs. That stream covers the revision, actions, dataset values, fields, signature
 * definitions, visuals, security, signature fields, custom actions, conditions, user actions,
 * theme and template document. Each part is copied field by field from database rows into its
 * disconnected counterpart. Each query runs only when the consumer pulls that far, and both
 * methods open their own data access object and read the same revision.
 */
using System.Collections.Generic;
using Meldanix.Core.Briefcase.Sync.Wrapper;
using Meldanix.Core.Forms.Data;
using Meldanix.Disconnected.Core.Signature;
using Meldanix.Disconnected.Core.Sync;
using Meldanix.Disconnected.Core.UnityForms;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.Briefcase.Sync.SyncTypeProcessors
{
    sealed class UnityFormSyncTypeProcessor : AbstractSyncTypeProcessor<Meldanix.Common.Forms.UnityForm, UnityFormDataObject>
    {
        public UnityFormSyncTypeProcessor() : base(WrappedObjectType.UnityForm)
        {
        }

        public override bool ShouldBeCached => true;

        /// <summary>
        /// Dependencies are yielded in a fixed order, so the consumer receives the document type
        /// and revision before any rows that carry the revision number.
        /// </summary>
        protected override IEnumerable<object> GetImmediateConfigurationDependencies(SyncQuery query, Meldanix.Common.Forms.UnityForm item)
        {
            // The system document type for Unity forms comes first, ahead of any form data.
            DocumentType dt = DocumentType.GetSystemDocumentType(Session.DataSourceName, Meldanix.Common.Core.SystemDocumentTypes.UnityForm);
            yield return dt;

            UnityFormDataAccess dao = new UnityFormDataAccess(Session.DataSourceName);
            // Item2 of the returned pair is the revision row; InnerBuildDisconnectedObject reads
            // Item1, the form header, from the same call.
            var objectTuple = dao.GetFormRevision(item.ID, item.RevisionNum);
            ufformrev revision = objectTuple.Item2;
            // The revision's item number goes to RemoteDocumentID; every other field keeps its
            // name.
            yield return new UnityFormRevisionDataObject
            {
                flags = revision.flags,
                formrevnum = revision.formrevnum,
                RemoteDocumentID = revision.itemnum,
                lastmodifieddate = revision.lastmodifieddate,
                lastmodifieduser = revision.lastmodifieduser,
                ufformnum = revision.ufformnum,
                ufthemenum = revision.ufthemenum,
            };

            // Actions, like every later lookup, are keyed by the item's form id and revision
            // number.
            var actions = dao.GetFormActionsByFormIDandFormRev(item.ID, item.RevisionNum);
            foreach (ufaction action in actions)
            {
                yield return new UnityFormActionDataObject
                {
                    actionparam = action.actionparam,
                    eventtype = action.eventtype,
                    formrevnum = action.formrevnum,
                    seqnum = action.seqnum,
                    sourceelementkey = action.sourceelementkey,
                    sourcetype = action.sourcetype,
                    targetelementkey = action.targetelementkey,
                    targettype = action.targettype,
                    ufactionnum = action.ufactionnum,
                    ufactiontype = action.ufactiontype,
                    ufformnum = action.ufformnum
                };
            }

            // Dataset values are loaded for the whole form revision, not per field; fields link to
            // them through ufdatasetnum.
            var datavalues = dao.GetDatasetValuesByForm(item.ID, item.RevisionNum);
            foreach (var aggDataObject in datavalues)
            {
                // Each aggregate row holds several tables; only its ufdatasetvalues part is read
                // here.
                var datasetValue = aggDataObject.GetDataObject<ufdatasetvalues>();
                yield return new UnityFormDataSetValueDataObject
                {
                    seqnum = datasetValue.seqnum,
                    ufdatasetnum = datasetValue.ufdatasetnum,
                    ufdatasetvalue = datasetValue.ufdatasetvalue
                };
            }

            var fields = dao.GetFormFieldsByFormIDandFormRev(item.ID, item.RevisionNum);
            foreach (var fieldAdo in fields)
            {
                // A field aggregate yields up to three objects in order: the field, its currency
                // format when it has one, and its expression.
                var field = fieldAdo.GetDataObject<uffield>();
                yield return new UnityFormFieldDataObject
                {
                    currencyformatnum = field.currencyformatnum,
                    datasetparent = field.datasetparent,
                    defaultval = field.defaultval,
                    dstype = field.dstype,
                    fielddatatype = field.fielddatatype,
                    fieldsource = field.fieldsource,
                    fieldsourceparam = field.fieldsourceparam,
                    fieldtype = field.fieldtype,
                    flags = field.flags,
                    formrevnum = field.formrevnum,
                    length = field.length,
                    maskstatics = field.maskstatics,
                    sigdefnum = field.sigdefnum,
                    ufdatasetnum = field.ufdatasetnum,
                    uffieldkey = field.uffieldkey,
                    ufformnum = field.ufformnum,
                    ufmask = field.ufmask,
                    ufparentkey = field.ufparentkey,
                    ufrange = field.ufrange
                };
                // A currency format number of zero or less means none; a positive one sends the
                // format object from the session's provider as returned, with no wrapping.
                if (field.currencyformatnum > 0)
                {
                    yield return (Session.CurrencyFormatProvider.GetCurrencyFormatByID(field.currencyformatnum));
                }

                // The expression comes from the same aggregate row as the field; the form number
                // and revision are taken from the field, and the key and sequence from the
                // expression.
                var exp = fieldAdo.GetDataObject<uffieldexp>();
                yield return new UnityFormFieldExpressionDataObject
                {
                    formrevnum = field.formrevnum,
                    seqnum = exp.seqnum,
                    uffieldexpression = exp.uffieldexpression,
                    uffieldkey = exp.uffieldkey,
                    ufformnum = field.ufformnum,
                };
            }
            // Signature definitions for the revision are sent whole; fields and signature fields
            // point at them through sigdefnum.
            var sigDefs = dao.GetSignatureDefinitions(item.ID, item.RevisionNum);
            foreach (var aggDataObject in sigDefs)
            {
                var sig = aggDataObject.GetDataObject<signaturedefinition>();
                yield return new SignatureDefinitionDataObject
                {
                    flags = sig.flags,
                    hashtype = sig.hashtype,
                    itemtypenum = sig.itemtypenum,
                    sigdefinitionname = sig.sigdefinitionname,
                    sigdefnum = sig.sigdefnum,
                    signaturetypenum = sig.signaturetypenum,
                    sigtext = sig.sigtext
                };
            }
            var visuals = dao.GetFieldVisuals(item.ID, item.RevisionNum);
            foreach (var visual in visuals)
            {
                yield return new UnityFormFieldVisualDataObject
                {
                    flags = visual.flags,
                    formrevnum = visual.formrevnum,
                    RemoteImageDocumentID = visual.imageitemnum,
                    secured = visual.secured,
                    uffieldkey = visual.uffieldkey,
                    uffieldvisualkey = visual.uffieldvisualkey,
                    ufformnum = visual.ufformnum
                };
                // A visual with a positive image item number also pulls in icon data from the
                // image document; the visual's own object is sent first, carrying that number as
                // RemoteImageDocumentID.
                if (visual.imageitemnum > 0)
                {
                    Document visualDoc = null;
                    // The image document is taken from the factory's cache rather than loaded
                    // fresh, and every item the icon helper returns is passed on.
                    visualDoc = Factory.GetCachedDocument(visual.imageitemnum);
                    foreach (var iconData in Utility.GetIconDocumentInfo(visualDoc, Session, Factory))
                    {
                        yield return iconData;
                    }
                }
            }
            // Security entries are filtered to the session's current user, so the stream differs
            // from user to user for the same form.
            var securities = dao.GetSecurityEntriesByFormAndUser(Session.User.ID, item.ID, item.RevisionNum);
            foreach (var aggDataObject in securities)
            {
                // Only the ufsecurity part of each aggregate is read.
                var security = aggDataObject.GetDataObject<ufsecurity>();
                yield return new UnityFormSecurityDataObject
                {
                    flags = security.flags,
                    formrevnum = security.formrevnum,
                    uffieldvisualkey = security.uffieldvisualkey,
                    ufformnum = security.ufformnum,
                    usergroupnum = security.usergroupnum
                };
            }

            // Signature field rows supply only the sequence, definition and field key; the form
            // number and revision come from the item being synced.
            var signatureFields = dao.GetSignatureFieldsByForm(item.ID, item.RevisionNum);
            foreach (var signatureField in signatureFields)
            {
                yield return new UnityFormSignatureFieldDataObject
                {
                    formrevnum = item.RevisionNum,
                    seqnum = signatureField.seqnum,
                    sigdefnum = signatureField.sigdefnum,
                    uffieldkey = signatureField.uffieldkey,
                    ufformnum = item.ID,
                };
            }
            // Custom actions, their conditions and condition options, then user actions and their
            // options follow; each row is copied to one object, and number fields such as
            // ufcustomactionnum and ufusercondnum link them.
            foreach (var customAction in dao.GetCustomActions(item.ID, item.RevisionNum))
            {
                yield return new UnityFormCustomActionDataObject
                {
                    flags = customAction.flags,
                    formrevnum = customAction.formrevnum,
                    seqnum = customAction.seqnum,
                    ufcustomactionname = customAction.ufcustomactionname,
                    ufcustomactionnum = customAction.ufcustomactionnum,
                    ufformnum = customAction.ufformnum
                };
            }
            foreach (var condition in dao.GetConditions(item.ID, item.RevisionNum))
            {
                yield return new UnityFormUserConditionDataObject
                {
                    connector = condition.connector,
                    flags = condition.flags,
                    seqnum = condition.seqnum,
                    ufcustomactionnum = condition.ufcustomactionnum,
                    ufparentnum = condition.ufparentnum,
                    ufuserconditiontype = condition.ufuserconditiontype,
                    ufusercondnum = condition.ufusercondnum
                };
            }
            // Options link to their condition through ufusercondnum.
            foreach (var condOpt in dao.GetConditionOptions(item.ID, item.RevisionNum))
            {
                yield return new UnityFormUserConditionOptionDataObject
                {
                    optionvalue = condOpt.optionvalue,
                    ufoptionname = condOpt.ufoptionname,
                    ufusercondnum = condOpt.ufusercondnum,
                    ufusercondoptnum = condOpt.ufusercondoptnum
                };
            }
            foreach (var action in dao.GetActions(item.ID, item.RevisionNum))
            {
                yield return new UnityFormUserActionDataObject
                {
                    flags = action.flags,
                    seqnum = action.seqnum,
                    ufactiontype = action.ufactiontype,
                    ufcustomactionnum = action.ufcustomactionnum,
                    ufuseractionnum = action.ufuseractionnum
                };
            }
            // Action options link back through ufuseractionnum.
            foreach (var actionOption in dao.GetActionOptions(item.ID, item.RevisionNum))
            {
                yield return new UnityFormUserActionOptionDataObject
                {
                    optionvalue = actionOption.optionvalue,
                    ufoptionname = actionOption.ufoptionname,
                    ufuseractionnum = actionOption.ufuseractionnum,
                    ufuseractoptnum = actionOption.ufuseractoptnum
                };
            }
            // A theme is sent only when the revision's theme number is above 100; lower numbers
            // send nothing here.
            if (revision.ufthemenum > 100)
            {
                // The theme data access comes from a registry service and is created for this data
                // source.
                var themeProvider = Meldanix.Core.Forms.Data.ThemeDataAccessRegistry.Instance.GetService();
                var themeDataAccess = themeProvider.Create(Session.DataSourceName);
                var themeAndParts = themeDataAccess.GetThemeHeaderAndParts(revision.ufthemenum);
                // The header is read from the first aggregate alone, then every aggregate, the
                // first included, gives one part: three rows yield one theme and three parts, and
                // no rows yield nothing.
                bool first = true;
                foreach (var themeAggregate in themeAndParts)
                {
                    if (first)
                    {
                        var uftheme = themeAggregate.GetDataObject<uftheme>();
                        yield return new UnityFormThemeDataObject
                        {
                            lastmodified = uftheme.lastmodified,
                            ufthemename = uftheme.ufthemename,
                            ufthemenum = uftheme.ufthemenum
                        };
                        first = false;
                    }
                    var themepart = themeAggregate.GetDataObject<ufthemepart>();
                    yield return new UnityFormThemePartDataObject
                    {
                        ufthemenum = themepart.ufthemenum,
                        ufthemepartname = themepart.ufthemepartname,
                        ufthemepartvalue = themepart.ufthemepartvalue
                    };
                }
            }
            Document templateJson = null;
            // The template document is taken from the factory cache; if it is not cached, no
            // template is sent.
            templateJson = Factory.GetCachedDocument(item.TemplateDocumentID);
            if (templateJson != null)
            {
                // It is wrapped with the AsConfig option and RemoteTypeOverride set to Unity,
                // rather than going out as a plain document.
                yield return new ObjectWrapper(templateJson, ObjectWrapper.WrapperOptions.AsConfig)
                {
                    RemoteTypeOverride = Meldanix.Disconnected.Core.RemoteType.Unity
                };
            }
        }

        /// <summary>
        /// Only the form header row, Item1 of the revision lookup, becomes the main object; the
        /// revision and all other rows travel as dependencies.
        /// </summary>
        protected override UnityFormDataObject InnerBuildDisconnectedObject(SyncQuery query, Meldanix.Common.Forms.UnityForm item)
        {
            UnityFormDataAccess dao = new UnityFormDataAccess(Session.DataSourceName);
            var objectTuple = dao.GetFormRevision(item.ID, item.RevisionNum);
            ufform form = objectTuple.Item1;
            return new UnityFormDataObject
            {
                dstype = form.dstype,
                flags = form.flags,
                formname = form.formname,
                itemtypenum = form.itemtypenum,
                maxrevnum = form.maxrevnum,
                ufformnum = form.ufformnum,
                ufformtype = form.ufformtype
            };
        }
    }
}

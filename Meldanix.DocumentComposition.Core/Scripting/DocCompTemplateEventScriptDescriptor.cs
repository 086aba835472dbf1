/*
 * Carries the context of a document composition template event to a script and reads its result
 * back. The template ID, source document ID, source WorkView object ID, source XML, a placeholder
 * GUID and the placeholder list are pushed as named parameters. After the script runs, only
 * Placeholders is read back. EventExecutorName links the descriptor to its executor, and
 * GetIdentityString describes a run by its three IDs.
 */
using System;
using System.Text;
using Meldanix.Types;
using Meldanix.Unity.Scripts.Engine.Core;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.DocumentComposition;

namespace Meldanix.DocumentComposition.Core.Scripting
{
    public class DocCompTemplateEventScriptDescriptor : CoreScriptDescriptor, Meldanix.DocumentComposition.Scripting.IDocCompTemplateEventScriptDescriptor
    {
        /// <summary>
        /// The ISession is cast to Meldanix.Core.Session for the base class, so any other ISession
        /// implementation throws InvalidCastException here.
        /// </summary>
        public DocCompTemplateEventScriptDescriptor(ISession session) : base((Meldanix.Core.Session)session)
        {
        }

        public long TemplateID { get; set; }

        public long SourceDocumentID { get; set; }

        public long SourceWorkViewObjectID { get; set; }

        public string SourceXml { get; set; }

        public Guid PlaceholderGuid { get; set; }

        public ElementList Placeholders { get; set; }

        public override string EventExecutorName => EventExecutorNames.IDocCompTemplateEventScript;

        /// <summary>
        /// Base parameters are set first, then these six values under their property names. IDs
        /// that were never assigned are passed as 0.
        /// </summary>
        public override void GetParameters(IGetParametersCollection parameters)
        {
            base.GetParameters(parameters);
            parameters.SetParameter("TemplateID", TemplateID);
            parameters.SetParameter("SourceDocumentID", SourceDocumentID);
            parameters.SetParameter("SourceWorkViewObjectID", SourceWorkViewObjectID);
            parameters.SetParameter("SourceXml", SourceXml);
            parameters.SetParameter("Placeholders", Placeholders);
            parameters.SetParameter("PlaceholderGuid", PlaceholderGuid);
        }

        /// <summary>
        /// Placeholders is replaced only when the script returned a value under that name, so a
        /// script that leaves it out keeps the list that was sent in. Base results are applied
        /// after this.
        /// </summary>
        public override void SetResults(ISetResultsCollection results)
        {
            if (results.TryGetResult("Placeholders", out ElementList placeholders))
            {
                Placeholders = placeholders;
            }

            base.SetResults(results);
        }

        /// <summary>
        /// Lists only the three IDs, each line ending in \n. The GUID, the XML and the placeholders
        /// are left out.
        /// </summary>
        public override string GetIdentityString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("DocumentTemplateID: {0}\n", TemplateID);
            sb.AppendFormat("Source DocumentID: {0}\n", SourceDocumentID);
            sb.AppendFormat("Source WorkViewObjectID: {0}\n", SourceWorkViewObjectID);
            return sb.ToString();
        }


    }
}

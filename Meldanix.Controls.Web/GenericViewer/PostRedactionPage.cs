/*
 * On load, the page reads the redacted document id and success flag from the posted form and
 * passes them to PostRedaction. That method does nothing here, so derived pages supply the actual
 * behavior.
 */
using System;
using Newtonsoft.Json;
using Meldanix.Applications.Web;
using Meldanix.Common;

namespace Meldanix.Controls.Web.GenericViewer
{
    public class PostRedactionPage : MeldanixBasePage
    {
        protected override void OnLoad(EventArgs e)
        {
            // Missing form values convert to 0 and false rather than throwing.
            long redactedDocumentID = Convert.ToInt64(Request.Form["redactedDocumentID"]);
            bool isRedactionSuccessful = Convert.ToBoolean(Request.Form["isRedactionSuccessful"]);
            string postRedactionMessage = string.Empty;
            PostRedaction(redactedDocumentID, isRedactionSuccessful, ref postRedactionMessage);
        }

        public virtual void PostRedaction(long redDocID, bool success,ref string returnMessage)
        {
        }
    }
}

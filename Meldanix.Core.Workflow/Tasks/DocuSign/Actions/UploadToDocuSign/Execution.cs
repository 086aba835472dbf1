/*
 * Uploads a document, plus any related documents chosen by configuration, to DocuSign as one job
 * through DocuSignJob. Subject and body can optionally be taken from property-bag values. Execute
 * tries the upload once with no signers. On success with embedded send it suspends with a URL task
 * for the sender page. On failure, if the form flag is set and the client supports it, it suspends
 * with an HTML form that has one block per signature field configured for the document types.
 * Resume reads the posted signer names and e-mails, rebuilds the document list and message texts,
 * and uploads again unless the resumed task is the embedded send page. The nested Configuration
 * class decodes the Flags bit field behind these branches, and LastExecutionStatus follows each
 * upload result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Meldanix.Common;
using Meldanix.Data.Legacy;
using Meldanix.Workflow;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using FlagUtility = Meldanix.Workflow.Shared.FlagUtility;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Core.Data;
using Meldanix.Keywords;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;

namespace Meldanix.Core.Workflow.Tasks.DocuSign.Actions.UploadToDocuSign
{
    /// <summary>
    /// Workflow action bound to the DocuSign upload configuration. It keeps only the injected
    /// utilities and property bag service, and rebuilds everything else from configuration and the
    /// work item on each Execute or Resume call.
    /// </summary>
    class Execution : ExecutionBase<
        Meldanix.Core.Workflow.Tasks.Configuration.DocuSign.Actions.UploadToDocuSign.Configuration, IWorkItem>
    {
        /// <summary>
        /// Supplies related work items and the property bag that subject, body and redirect values
        /// are read from.
        /// </summary>
        private readonly Meldanix.Workflow.Tasks.ITaskExecutionUtils _taskExecutionUtils;
        /// <summary>
        /// Reads named properties from the bag and is given the workflow trace with each read.
        /// </summary>
        private readonly IPropertyBagService _propertyBagService;

        public Execution(Meldanix.Workflow.Tasks.ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService));
            _taskExecutionUtils = taskExecutionUtils;
            _propertyBagService = propertyBagService;
        }

        /// <summary>
        /// Wraps the raw task configuration to read the action's bit flags; when "Flags" is absent
        /// the value stays 0 and every flag reads as false.
        /// </summary>
        private class Configuration
        {
            private ITaskConfiguration _config;
            /// <summary>
            /// Raw bit field read from the task configuration; each property below tests one
            /// ActionFlags bit in it, so several options can be on at the same time.
            /// </summary>
            private long lFlags;

            /// <summary>
            /// The flags are read once, when the wrapper is built, so it reflects the configuration
            /// at the moment Execute or Resume created it.
            /// </summary>
            public Configuration(ITaskConfiguration config)
            {
                this._config = config;
                config.TryGetValue("Flags", out lFlags);
            }

            public bool AllowHTMLForm
            {
                // When this bit is set, a failed upload can be followed by the signer form,
                // provided the client supports DisplayHTML suspended tasks.
                get { return FlagUtility.IsFlagSet(lFlags, ActionFlags.ALLOW_HTML_FORM); }
            }

            public bool SuppressEmailNotifications
            {
                // Passed unchanged to DocuSignJob in Resume; in Execute it is overridden to true
                // whenever embedded send is on.
                get { return FlagUtility.IsFlagSet(lFlags, ActionFlags.SUPPRESS_EMAIL_NOTIFICATIONS); }
            }

            public bool LaunchEmbeddedSend
            {
                // Turns a successful upload into a DisplayURL suspended task for the sender page,
                // and makes Resume skip the upload when the resumed task is anything but the HTML
                // form.
                get { return FlagUtility.IsFlagSet(lFlags, ActionFlags.LAUNCH_EMBEDDED_SEND); }
            }
        }

        /// <summary>
        /// Tries the upload once with no signers and picks the return value from the result and the
        /// flags. With success, embedded send and a URL-capable client it returns the URL task; any
        /// other success returns True. With failure, the form flag and an HTML-capable client it
        /// returns the form task; any other failure returns False.
        /// </summary>
        public override ExecutionResult Execute(Meldanix.ISession sessionIn, IWorkItem item, IQueue queue, Meldanix.Core.Workflow.Tasks.Configuration.DocuSign.Actions.UploadToDocuSign.Configuration configuration, Meldanix.Workflow.Tasks.ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // The concrete Session is needed for DataSourceName and for DocuSignJob; a session of
            // another ISession type throws InvalidCastException here.
            var session = (Session)sessionIn;
            // The same trace is handed to every property read below, so messages from the bag
            // service land in this task's workflow trace.
            var trace = args.WorkflowTrace;

            // Get doc
            var documents = new DocumentList();
            // The work item is assumed to be a document; if it is not, a null entry is added to
            // the list.
            var doc = item as Document;
            // The main document goes first in the list, ahead of any related documents, which
            // follow in the order GetRelatedItems returns them.
            documents.Add(doc);
            // Check for related config to get related documents
            if (configuration.RelatedConfiguration != null)
            {
                // Only related items of document type are added; any other related work item is
                // skipped.
                var relatedItems = _taskExecutionUtils.WorkItems.GetRelatedItems(session, item, false, args, configuration.RelatedConfiguration);
                foreach (IWorkItem relItem in relatedItems)
                {
                    // WorkItemType is checked before the as-cast, so only items reported as
                    // documents are cast and added.
                    if (relItem.WorkItemType == WorkItemType.Document)
                    {
                        var apdoc = relItem as Document;
                        documents.Add(apdoc);
                    }
                }
            }

            #region Read properties
            bool bIsSubjectFromProp = false;
            // Each source switch defaults to false, so subject, body and redirect URL stay empty
            // unless their switch is set and the named property is found in the bag.
            configuration.TaskConfiguration.TryGetValue("IsSubjectFromProp", out bIsSubjectFromProp);
            bool bIsBodyFromProp = false;
            configuration.TaskConfiguration.TryGetValue("IsBodyFromProp", out bIsBodyFromProp);
            bool bIsRedirectUrlFromProp = false;
            configuration.TaskConfiguration.TryGetValue("IsRedirectUrlFromProp", out bIsRedirectUrlFromProp);

            // Read property bag
            var propBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session,
                configuration.PropertyBagType, item, args);

            // Empty strings are the defaults for all three texts, and the upload and sender-token
            // calls receive whatever these hold, empty or not.
            string strSubject = string.Empty;
            string strBody = string.Empty;
            string strRedirectUrl = string.Empty;

            if (bIsSubjectFromProp)
            {
                // The property-name key is read only when its switch is on, so it need not exist
                // in the configuration otherwise; its value is cast straight to string.
                string strSubjectProp = (string)configuration.TaskConfiguration["SubjectPropertyName"];
                // A property that cannot be read leaves the value as returned by TryGetProperty,
                // and the upload still goes ahead.
                _propertyBagService.TryGetProperty(propBag, trace, strSubjectProp, out strSubject);
            }
            if (bIsBodyFromProp)
            {
                string strBodyProp = (string)configuration.TaskConfiguration["BodyPropertyName"];
                // Body follows the subject pattern: the name key is consulted only with its switch
                // on, and the value read goes to the upload unchanged.
                _propertyBagService.TryGetProperty(propBag, trace, strBodyProp, out strBody);
            }
            if (bIsRedirectUrlFromProp)
            {
                string strRedirectUrlProp = (string)configuration.TaskConfiguration["RedirectUrlPropertyName"];
                // The redirect URL is used only for the embedded sender page and is not read again
                // in Resume.
                _propertyBagService.TryGetProperty(propBag, trace, strRedirectUrlProp, out strRedirectUrl);
            }
            #endregion

            // The Flags wrapper is built from the same TaskConfiguration that the named values
            // above come from, after the property bag has been read.
            var config = new Configuration(configuration.TaskConfiguration);

            // Filled by the upload through its ref argument; the sender token request below uses
            // this id to reach the envelope just created.
            string EnvelopeId = "";
            // An empty list is handed to the job here; signers come only from the form posted back
            // to Resume.
            Meldanix.Types.ElementList signers = new Meldanix.Types.ElementList();
            bool result = false;

            // If launching embedded send should suppress email notifications
            bool isTrue = config.SuppressEmailNotifications;
            // Embedded send always suppresses the service's e-mail notifications, whatever the
            // SuppressEmailNotifications flag says.
            if (config.LaunchEmbeddedSend)
                isTrue = true;
            
            // The signer list is empty on this first attempt; signers collected from the form are
            // only supplied on resume.
            var app = new DocuSignJob(documents, session, signers, isTrue);
            // The single boolean from this upload drives every branch below. Example:
            // LaunchEmbeddedSend set, SuppressEmailNotifications clear, upload succeeds and the
            // client supports DisplayURL; the job was built with suppression true, and the method
            // returns the URL task.
            result = app.UploadWithCustomEmail(strSubject, strBody, ref EnvelopeId, true);

            // If the client cannot show a URL, embedded send falls through to the normal success
            // path and the envelope stays uploaded without the sender page.
            if (result && config.LaunchEmbeddedSend)
            {
                // Stays None and unused when the client cannot show a URL, because control then
                // falls through to the success status and the True result below.
                var ret = ExecutionResult.None;
                if (args.IsSuspendedTaskTypeSupportedByClient(SuspendedTaskType.DisplayURL))
                {
                    // The sender token is requested for the envelope id filled in by the upload
                    // just above, so this call must stay after a successful upload.
                    ret = new ExecutionResult(new DisplayURLSuspendedTask(item) { URL = app.GetSenderToken(EnvelopeId, strRedirectUrl) });
                    // Returning here skips the status assignment below, so LastExecutionStatus
                    // keeps whatever value it had on entry while the sender page is shown.
                    return ret;
                }
            }
            // The form is offered only after a failed upload, and only when the client can show
            // HTML and the form flag is set; otherwise the failure is reported directly.
            if (!result && args.IsSuspendedTaskTypeSupportedByClient(SuspendedTaskType.DisplayHTML)
                && config.AllowHTMLForm)
            {
                // Show the HTML form
                var DAL = CICDataAccessRegistry.Instance.GetService().Create(session);
                // The form is built once as a string; signer blocks are appended after this header
                // and closed by the footer appended after the loop, so the markup is valid only
                // when all three parts are joined in that order.
                string frm = @"<!DOCTYPE html>
<html>
<head>
<meta charset=""utf-8"">
<title>" + Localization.Strings.GetString("STR_RC_SIGNATURE_INFORMATION") + @"</title>
<script type=""text/javascript"">
    window.onload = function () {
        // get tab container
        var tab_header = document.getElementById(""tabHeader_1"");
        tab_header.onclick = displayPage;
        
        var currentsigners = document.getElementById(""CurrentSigners"");
        var requiredsigners = document.getElementById(""RequiredSigners"");
        
        var signers = document.getElementsByTagName(""table"");
        for(var i=0; i<signers.length;i++)
        {
        	var signer = signers[i];
        	var classname = signer.className;
        	if(classname == ""signatureinfo"")
        	{
        		//var signertable = signer.getElementsByTagName(""td"");
        		var summary = signer.summary;
        		var option= document.createElement(""option"");
        		option.value = summary;
        		option.text = summary;
        		
        		var option2= document.createElement(""option"");
        		option2.value = summary;
        		option2.text = summary;

        		
        		try
        		{
        			currentsigners.add(option);
        			requiredsigners.add(option2);
        		}
        		catch(err)
        		{
        			currentsigners.add(option, null);
        			requiredsigners.add(option2, null);
        		}

        	}
        }
    }
    
    function changetext(element)
    {
    	if(element.value != """")
    	{
    		element.style.cssText=""width:350px;height:22px;resize:none;padding-top:3px;font-family:Arial, Helvetica, sans-serif"";
    	}
    	var cell = element.parentElement;
    	var row = cell.parentElement;
    	var tablesection = row.parentElement;
    	var table = tablesection.parentElement;
    	var summary = table.summary;
    	var currentsigners = document.getElementById(""CurrentSigners"");
    	var currentsigner = currentsigners.value;
		if(summary == currentsigner)
		{
			if(element.id == ""SignerName"")
			{
				document.getElementById(""CurrentSignerName"").value = element.value;
			}
			else if(element.id == ""SignerEmail"")
			{
				document.getElementById(""CurrentSignerEmail"").value = element.value;
			}
		}
    }
    
    function copyToThis(element)
    {
    	resetErrors();
		var currentsigners = document.getElementById(""CurrentSigners"");
		var currentsigner = currentsigners.value;
		if(currentsigner== ""none"")
		{
			return false;
		}
		
		var cell = element.parentElement;
    	var row = cell.parentElement;
    	var tablesection = row.parentElement;
    	var table = tablesection.parentElement;
    	var currentsummary = table.summary;


		//var requiredsigners = document.getElementById(""RequiredSigners"");
		//var requiredsigner = requiredsigners.value;
		
		//if(requiredsigner == ""none"")
		//{
		//	return;
		//}

		var currentname;
		var currentemail;
		var requiredname;
		var requiredemail;
		
		var signers = document.getElementsByTagName(""table"");
        for(var i=0; i<signers.length;i++)
        {
        	var signer = signers[i];
        	var classname = signer.className;
        	var summary = signer.summary;
        	if(classname == ""signatureinfo"")
        	{
        		if(summary == currentsigner)
        		{
	        		var textarea = signer.getElementsByTagName(""textarea"");
	        		currentname  = textarea[0];
	        		currentemail  = textarea[1];
        		}
        		else if(summary == currentsummary)
        		{
	        		var textarea = signer.getElementsByTagName(""textarea"");
	        		requiredname  = textarea[0];
	        		requiredemail  = textarea[1];
        		}
        	}
        }
        
        if(requiredname != null)
        {
        	requiredname.value = currentname.value;
        	requiredemail.value = currentemail.value;
        
        	requiredemail.scrollIntoView(false);
        }
        
        return false;

    }
    
    function OnCopy(element)
    {
    	var cell = element.parentElement;
    	var row = cell.parentElement;
    	var tablesection = row.parentElement;
    	var table = tablesection.parentElement;
    	var currentsummary = table.summary;
    	var currentsigners = document.getElementById(""CurrentSigners"");
		currentsigners.value = currentsummary;

    }
    
    function copyTo()
    {
    	resetErrors();
    	
    	var currentsigners = document.getElementById(""CurrentSigners"");
		var currentsigner = currentsigners.value;
		if(currentsigner== ""none"")
		{
			return;
		}

		var requiredsigners = document.getElementById(""RequiredSigners"");
		var requiredsigner = requiredsigners.value;
		
		if(requiredsigner == ""none"")
		{
			return;
		}

		var currentname;
		var currentemail;
		var requiredname;
		var requiredemail;
		
		var signers = document.getElementsByTagName(""table"");
        for(var i=0; i<signers.length;i++)
        {
        	var signer = signers[i];
        	var classname = signer.className;
        	var summary = signer.summary;
        	if(classname == ""signatureinfo"")
        	{
        		if(summary == currentsigner)
        		{
	        		var textarea = signer.getElementsByTagName(""textarea"");
	        		currentname  = textarea[0];
	        		currentemail  = textarea[1];
        		}
        		else if(summary == requiredsigner)
        		{
	        		var textarea = signer.getElementsByTagName(""textarea"");
	        		requiredname  = textarea[0];
	        		requiredemail  = textarea[1];
        		}
        	}
        }
        
        requiredname.value = currentname.value;
        requiredemail.value = currentemail.value;
        
        requiredemail.scrollIntoView(false);

    }
    
    function resetErrors()
    {
    	var signers = document.getElementsByTagName(""table"");
        for(var i=0; i<signers.length;i++)
        {
        	var signer = signers[i];
        	var classname = signer.className;
        	var summary = signer.summary;
        	if(classname == ""signatureinfo"")
        	{
	        		var textarea = signer.getElementsByTagName(""textarea"");
	        		var name = textarea[0];
	        		var email = textarea[1];
	        		name.style.cssText=""width:350px;height:22px;resize:none;padding-top:3px;font-family:Arial, Helvetica, sans-serif"";
					email.style.cssText=""width:350px;height:22px;resize:none;padding-top:3px;font-family:Arial, Helvetica, sans-serif"";
        	}
        }

    }
    
    function onSubmit()
    {
    	var anyempty = false;
    	
    	var textareas = document.getElementsByTagName(""textarea"");
		for(var i=0; i<textareas.length;i++)
        {
        	var textarea = textareas[i];
           if(textarea.name == ""SignerName"" && textarea.value != """")
{
return true;
}
        	if(textarea.value == """")
        	{
        		textarea.style.border=""1px solid #FF3300"";
        		anyempty = true;
        	}
        	else
        	{
        		textarea.style.cssText=""width:350px;height:22px;resize:none;padding-top:3px;font-family:Arial, Helvetica, sans-serif"";
        	}
		}
		if(anyempty == true)
		{
			return false;
		}
    	return true;
    }
    
    function changeCurrent()
    {
		var currentsigners = document.getElementById(""CurrentSigners"");
		var currentsigner = currentsigners.value;
		var signers = document.getElementsByTagName(""table"");
        for(var i=0; i<signers.length;i++)
        {
        	var signer = signers[i];
        	var classname = signer.className;
        	var summary = signer.summary;
        	if(classname == ""signatureinfo"")
        	{
        		if(summary == currentsigner)
        		{
	        		var textarea = signer.getElementsByTagName(""textarea"");
	        		var name = textarea[0];
	        		var email = textarea[1];
		        		
	        		document.getElementById(""CurrentSignerName"").value = name.value;
	        		document.getElementById(""CurrentSignerEmail"").value = email.value;
        		}
        	}
        }
    }
    
    function changeRequired()
    {
    	var currentsigners = document.getElementById(""RequiredSigners"");
		var currentsigner = currentsigners.value;
    }

	// on click of one of tabs
    function displayPage() {

      //document.getElementById(""tabHeader_1"").removeAttribute(""class"");
      //document.getElementById(""tabpage_1"").style.display = ""none"";

      //document.getElementById(""tabHeader_2"").removeAttribute(""class"");
      //document.getElementById(""tabpage_2"").style.display = ""none"";

	  //var ident = this.id.split(""_"")[1];
	  //add class of activetabheader to new active tab and show contents
	  //this.setAttribute(""class"",""tabActiveHeader"");
	  //document.getElementById(""tabpage_"" + ident).style.display=""block"";
	}
	
	
</script>
<style media=""screen"" type=""text/css"">
* {
	margin:0;
	padding:0;
}

body {
	background: top left;
	font-family:""Lucida Grande"", Tahoma, Arial, Verdana, sans-serif;
	font-size:10px;
	background-color: #D1D3D6;
}

h2{ 
	margin-bottom:10px;
}

h3{ 
	vertical-align:middle;
	font-family:""Lucida Grande"", Tahoma, Arial, Verdana, sans-serif;
	font-size:14px;
	margin-left:10px;

}

textarea{
	overflow:auto;
}

#wrapper{
	width:720px;
	margin:40px auto 0;
}

#wrapper h1{
	color:#FFF;
	text-align:center;
	margin-bottom:20px;
}

#wrapper a{
	display:block;
	font-size:12px;
	text-decoration:underline;
	text-align:center;
}

::-webkit-scrollbar {
    width: 10px;
    height: 6px;
}

::-webkit-scrollbar-button:start:decrement,
::-webkit-scrollbar-button:end:increment {
    height: 30px;
    display: block;
    background-color: transparent;
}

::-webkit-scrollbar-track-piece {
    background-color: #3b3b3b;
    -webkit-border-radius: 6px;
}

::-webkit-scrollbar-thumb:vertical {
    height: 50px;
    background-color: #666;
    -webkit-border-radius: 6px;
}

::-webkit-scrollbar-thumb:horizontal {
    width: 50px;
    background-color: #666;
    -webkit-border-radius: 3px;
}

#scrolldiv{
	height:345px;
	overflow:auto;

}

#tabContainer {
	width:700px;
	padding:15px;
	background-color:#dff4ff;
	-moz-border-radius: 4px;
	border-radius: 4px; 
}

.tabs{
	height:30px;
}

.tabs > ul{
	font-size: 12px;
	list-style:none;
}

.tabs > ul > li{
	margin:0 2px 0 0;
	padding:7px 10px;
	display:block;
	float:left;
	color:#FFF;
	-webkit-user-select: none;
	-moz-user-select: none;
	user-select: none;
	-moz-border-radius-topleft: 4px;
	-moz-border-radius-topright: 4px;
	-moz-border-radius-bottomright: 0px;
	-moz-border-radius-bottomleft: 0px;
	border-top-left-radius:4px;
	border-top-right-radius: 4px;
	border-bottom-right-radius: 0px;
	border-bottom-left-radius: 0px; 
	background: #7CAFD3; /* old browsers */
	background: -moz-linear-gradient(top, #0C91EC 0%, #257AB6 100%); /* firefox */
	background: -webkit-gradient(linear, left top, left bottom, color-stop(0%,#0C91EC), color-stop(100%,#257AB6)); /* webkit */
}

.tabs > ul > li:hover{
	background: #FFFFFF; /* old browsers */
	background: -moz-linear-gradient(top, #FFFFFF 0%, #F3F3F3 10%, #F3F3F3 50%, #FFFFFF 100%); /* firefox */
	background: -webkit-gradient(linear, left top, left bottom, color-stop(0%,#FFFFFF), color-stop(10%,#F3F3F3), color-stop(50%,#F3F3F3), color-stop(100%,#FFFFFF)); /* webkit */
	cursor:pointer;
	color: #333;
}

.tabs > ul > li.tabActiveHeader{
	background: #FFFFFF; /* old browsers */
	background: -moz-linear-gradient(top, #FFFFFF 0%, #F3F3F3 10%, #F3F3F3 50%, #FFFFFF 100%); /* firefox */
	background: -webkit-gradient(linear, left top, left bottom, color-stop(0%,#FFFFFF), color-stop(10%,#F3F3F3), color-stop(50%,#F3F3F3), color-stop(100%,#FFFFFF)); /* webkit */
	cursor:pointer;
	color: #333;
}

.tabscontent {
	-moz-border-radius-topleft: 0px;
	-moz-border-radius-topright: 4px;
	-moz-border-radius-bottomright: 4px;
	-moz-border-radius-bottomleft: 4px;
	border-top-left-radius: 0px;
	border-top-right-radius: 4px;
	border-bottom-right-radius: 4px;
	border-bottom-left-radius: 4px; 
	padding:10px 10px 25px;
	background: #F0FAFF; /* old browsers */
	background: -moz-linear-gradient(top, #FFFFFF 0%, #FFFFFF 90%, #e4e9ed 100%); /* firefox */
	background: -webkit-gradient(linear, left top, left bottom, color-stop(0%,#FFFFFF), color-stop(90%,#FFFFFF), color-stop(100%,#e4e9ed)); /* webkit */
	font-size:12px;
	margin:0;
	color:#333;
}

table.Header
{
	vertical-align:middle;
	width:730px;
    background: #F0FAFF; /* old browsers */
	background: -moz-linear-gradient(top, #FFFFFF 0%, #FFFFFF 90%, #e4e9ed 100%); /* firefox */
	background: -webkit-gradient(linear, left top, left bottom, color-stop(0%,#FFFFFF), color-stop(90%,#FFFFFF), color-stop(100%,#e4e9ed)); /* webkit */
}

.buttons a, .buttons button{
    display:block;
    float:left;
    margin:3px 7px 3px 0;
    background-color:#f5f5f5;
    border:1px solid #dedede;
    border-top:1px solid #eee;
    border-left:1px solid #eee;
    font-family:""Lucida Grande"", Tahoma, Arial, Verdana, sans-serif;
    font-size:12px;
    line-height:130%;
    text-decoration:none;
    font-weight:bold;
    color:#565656;
    cursor:pointer;
    padding:5px 10px 6px 7px; /* Links */
}
.buttons button{
    width:auto;
    overflow:visible;
    padding:4px 10px 3px 7px; /* IE6 */
}
.buttons button[type]{
    padding:5px 10px 5px 7px; /* Firefox */
    line-height:17px; /* Safari */
}
*:first-child+html button[type]{
    padding:4px 10px 3px 7px; /* IE7 */
}
.buttons button img, .buttons a img{
    margin:0 3px -3px 0 !important;
    padding:0;
    border:none;
    width:16px;
    height:16px;
}

/* STANDARD */

button:hover, .buttons a:hover{
    background-color:#dff4ff;
    border:1px solid #c2e1ef;
    color:#336699;
}
.buttons a:active{
    background-color:#6299c5;
    border:1px solid #6299c5;
    color:#fff;
}

/* POSITIVE */

button.positive, .buttons a.positive{
    color:#529214;
}
.buttons a.positive:hover, button.positive:hover{
    background-color:#E6EFC2;
    border:1px solid #C6D880;
    color:#529214;
}
.buttons a.positive:active{
    background-color:#529214;
    border:1px solid #529214;
    color:#fff;
}

/* NEGATIVE */

.buttons a.negative, button.negative{
    color:#d12f19;
}
.buttons a.negative:hover, button.negative:hover{
    background:#fbe3e4;
    border:1px solid #fbc2c4;
    color:#d12f19;
}
.buttons a.negative:active{
    background-color:#d12f19;
    border:1px solid #d12f19;
    color:#fff;
}

/* REGULAR */

button.regular, .buttons a.regular{
    background-color:#dff4ff;
    border:1px solid #c2e1ef;
    color:#336699;
    padding:3px;
    margin:3px;
}
.buttons a.regular:hover, button.regular:hover{
	background-color: #B9E7FF;
	border: 1px solid #c2e1ef;
	color: #336699;
}
.buttons a.regular:active{
    background-color:#6299c5;
    border:1px solid #6299c5;
    color:#fff;
}

.inputs a, .inputs button{
 	display:block;
	float:left;
    margin:3px 7px 3px 0;
    background-color:#f5f5f5;
    border:1px solid #dedede;
    border-top:1px solid #eee;
    border-left:1px solid #eee;
    font-family:""Lucida Grande"", Tahoma, Arial, Verdana, sans-serif;
    font-size:12px;
    line-height:130%;
    text-decoration:none;
    font-weight:bold;
    color:#565656;
    cursor:pointer;
    padding:5px 10px 6px 7px; /* Links */
}

input.regularinput, .inputs a.regularinput{
	background-color:#dff4ff;
    border:1px solid #c2e1ef;
    color:#336699;
    padding:3px;
    margin:3px;
}
.inputs a.regularinput:hover, input.regularinput:hover{
	background-color: #B9E7FF;
	border: 1px solid #c2e1ef;
	color: #336699;
}
.inputs a.regularinput:active{
    background-color:#6299c5;
    border:1px solid #6299c5;
    color:#fff;
}

img{
	border-style:none;
}

a.paste{
	/*color: #00f;*/
	background-color:#dff4ff;
    border:1px solid #c2e1ef;
    color:#336699;
    padding:3px;
    margin:3px;
}

a.paste:active{
	background-color:#6299c5;
    border:1px solid #6299c5;
    color:#fff;

}

a.paste:hover{
	background-color: #B9E7FF;
	border: 1px solid #c2e1ef;
	color: #336699;

	/*text-decoration: underline*/
	/* Theoretically for IE 8 & 9 (more valid) */
	/* ...but not required as filter works too */
	/* should come BEFORE filter */
	/*-ms-filter:""progid:DXImageTransform.Microsoft.Alpha(Opacity=50)"";*/

	/* This works in IE 8 & 9 too */
	/* ... but also 5, 6, 7 */
	/*filter: alpha(opacity=50);*/

	/* Older than Firefox 0.9 */
	/*-moz-opacity:0.5;*/

	/* Safari 1.x (pre WebKit!) */
	/*-khtml-opacity: 0.5;*/

	/* Modern!
	/* Firefox 0.9+, Safari 2?, Chrome any?
	/* Opera 9+, IE 9+ */
	/*opacity: 0.5;*/

}

</style>
</head>
<body>
<form method=""post"" onsubmit=""return onSubmit();"">
<div id=""wrapper"">
	<table cellpadding=""0"" cellspacing=""0"" class=""Header"">
        <tr style=""width:100%"">
            <td valign=""center"" width=""100%"">
                <!-- The Title of the form goes here -->
                <h3>" + Localization.Strings.GetString("STR_RC_SIGNATURE_INFORMATION") + @"</h3>
            </td>
            <td align=""left"" >
                <!--<button name=""OBBtn_Yes"" class=""regular"" type=""submit"">
                    " + Localization.Strings.GetString("STR_RC_SUBMIT") + @"</button>-->
                    <input type=""submit"" name=""OBBtn_Yes"" class=""regularinput"" value=" + (Localization.Strings.GetString("STR_RC_SUBMIT")) + @" />
            </td>
			<td align=""right"">
                <!--<button name=""OBBtn_Reset"" class=""regular"" type=""submit"">
                    " + Localization.Strings.GetString("STR_RC_RESET") + @"</button>-->
                    <input type=""reset"" name=""OBBtn_Reset"" class=""regularinput"" value=" + (Localization.Strings.GetString("STR_RC_RESET")) + @" />
            </td>
        </tr>
  </table>
  <div id=""tabContainer"">
    <div class=""tabs"">
      <ul>
        <li id=""tabHeader_1"">" + Localization.Strings.GetString("STR_RC_SIGNATURE_INFORMATION") + @"</li>
      </ul>
    </div>
    <div class=""tabscontent"">
      <div class=""tabpage"" id=""tabpage_1"">
        <h2>" + Localization.Strings.GetString("STR_RC_SIGNATURE_INFORMATION") + @"</h2>
		<table cellpadding=""0"" cellspacing=""0"" width=""650px"">
					<tr>
						<td align=""left"" valign=""top"" height=""39"">
							<table style=""width:100%;display:none"" border=""0"" cellspacing=""0"" cellpadding=""0"" align=""center"" height=""0"">
								<tr>
									<td width=""100%"" colspan=""8"" height=""1"" style=""padding:10px"">
									To copy information from one signer to 
									another, choose a signer from 
									the Source Signer drop down then click the paste button next to the signer where this information should go.</td>
								</tr>
								<tr>
									<td width=""1%"" height=""1"" align=""left""><p align=""left"">&nbsp;</td>
									<td width=""44%"" height=""1"" align=""left"" style=""padding-left:10px""><b>Source Signer:</b></td>
									<td width=""1%"" height=""1"" align=""left"">&nbsp;</td>
									<td valign=""middle"" width=""19%""  height=""1"" align=""left"">
										<select name=""CurrentSigners"" style=""width:352px;height:25px;"" id=""CurrentSigners"" onchange=""changeCurrent()"">
											<option value=""none""></option>
											<!--<option value=""signer1"" selected>Signer 1</option>-->
										</select>
									</td>
									<!--<td width=""1%"" height=""1"" align=""left""><p align=""left""></td>-->
									<!--<td width=""10%"" height=""1"" align=""left"">&nbsp;</td>-->
									<!--<td width=""1%"" height=""1"" align=""left"">&nbsp;</td>-->
									<!--<td align=""right"" colspan=""2"">
                                            <input type=""button"" name=""CopyToAll"" class=""regularinput"" style=""width:100px;display:none"" onclick=""copyTo()"" value=""Copy To...""/>
									</td>-->
								</tr>
								<tr style=""display:none"">
									<td width=""1%"" height=""1"" align=""left""><p align=""left""></td>
									<td width=""40%"" height=""1"" align=""left""><b>Destination Signer:</b></td>
									<td width=""1%"" height=""1"" align=""left"">&nbsp;</td>
									<td valign=""middle"" width=""19%""  height=""1"" align=""left"">
										<select name=""RequiredSigners"" style=""width:350px;height:25px;padding-bottom:2px"" id=""RequiredSigners"" onchange=""changeRequired()"">
											<option value=""none""></option>
										</select>
									</td>
									<td width=""1%"" height=""1"" align=""left""><p align=""left""></td>
									<!--<td width=""10%"" height=""1"" align=""left"">&nbsp;</td>-->
									<td width=""1%"" height=""1"" align=""left"">&nbsp;</td>
									<td align=""right"" colspan=""2"">
										<!--<button name=""OBBtn_xRefItemnum"" class=""regular"" type=""submit"">
											View Statement</button>-->
                                            
									</td>
								</tr>

								<tr>
									<td width=""1%"" height=""1"" align=""left""><p align=""left""></td>
									<td width=""29%"" height=""1"" align=""left"">&nbsp;</td>
									<td width=""1%"" height=""1"" align=""left"">&nbsp;</td>
									<td width=""26%""  height=""1"" align=""left"">&nbsp;</td>
									<td width=""1%"" height=""1"" align=""left"">&nbsp;</td>
									<td width=""10%"" height=""1"" align=""left"">&nbsp;</td>
									<td width=""1%"" height=""1"" align=""left"">&nbsp;</td>
									<td width=""31%""  height=""1"" align=""left"">&nbsp;</td>
								</tr>								
							</table>
							<table style=""width:610px;display:none"" border=""0"" cellspacing=""0"" cellpadding=""0"" align=""center"" height=""0"">
								<tr class=""sectionHeader"">
									<!--<td width=""1%"" height=""1"" align=""left"">&nbsp;</td>-->
									<td valign=""top"" width=""47%"" height=""1"" align=""left"" class=""style1"" colspan=""3"">
									<strong>Current Signer Information:</strong></td>
									<!--<td width=""1%"" height=""1"" align=""left"">&nbsp;</td>-->
									<td valign=""top"" width=""20%""  height=""1"" align=""left"">&nbsp;
									</td>
									<td width=""1%"" height=""1"" align=""left"">&nbsp;</td>
									<td valign=""top"" width=""31%""  height=""1"" align=""left"">&nbsp;
									</td>
								</tr>
								<tr><td>&nbsp;</td></tr>
								<tr>
									<td width=""1%"" height=""1"" align=""left""><p align=""left""></td>
									<td valign=""middle"" width=""46%"" height=""1"" align=""left"">
									" + Localization.Strings.GetString("STR_RC_SIGNER_NAME") + @"</td>
									<td width=""1%"" height=""1"" align=""left"">&nbsp;</td>
									<td valign=""top"" width=""20%"" height=""1"">&nbsp;</td>
									<td width=""1%"" height=""1"" align=""left"">&nbsp;</td>
									<td valign=""middle"" width=""31%""  height=""1"" align=""left"">
										<!--<textarea name=""SignerName"" class=""textbox"" readonly=""true"" style=""width:350px;height:22px;resize:none;padding-top:3px;font-family:Arial, Helvetica, sans-serif"" rows=""1"" ID=""CurrentSignerName""></textarea>-->
									</td>
								</tr>
								<tr><td>&nbsp;</td></tr>
								<tr>
									<td width=""1%"" height=""1"" align=""left""><p align=""left""></td>
									<td valign=""middle"" width=""46%"" height=""1"" align=""left"">
									" + Localization.Strings.GetString("STR_RC_SIGNER_EMAIL") + @"</td>
									<td width=""1%"" height=""1"" align=""left"">&nbsp;</td>
									<td valign=""top"" width=""20%"" height=""1"">&nbsp;</td>
									<td width=""1%"" height=""1"" align=""left"">&nbsp;</td>
									<td valign=""middle"" width=""31%""  height=""1"" align=""left"">
										<!--<textarea name=""SignerEmail"" class=""textbox"" readonly=""true"" style=""width:350px;height:22px;resize:none;padding-top:3px;font-family:Arial, Helvetica, sans-serif"" rows=""1"" ID=""CurrentSignerEmail""></textarea>-->
									</td>
									<td width=""1%"" height=""5"" align=""left"">&nbsp;</td>
								</tr>
								<tr><td>&nbsp;</td></tr>
								<tr><td>&nbsp;</td></tr>
							</table>

							<table style=""width:580"" border=""0"" cellspacing=""0"" cellpadding=""0"" align=""center"" height=""0"">
								<tr>
									<td width=""1%"" align=""left"" style=""height: 1px""><p align=""left""></td>
									<td width=""70%"" align=""left"" style=""height: 1px""></td>
									<td width=""1%"" align=""left"" style=""height: 1px""></td>
									<td width=""28%"" align=""left"" style=""height: 1px""></td>
								</tr>								
							</table>
							<table style=""width:610px"" border=""0"" cellspacing=""0"" cellpadding=""0"" align=""center"" height=""0"">
								<tr class=""sectionHeader"" style=""display:none"">
									<!--<td width=""1%"" height=""1"" align=""left"">&nbsp;</td>-->
									<td valign=""top"" width=""46%"" height=""1"" align=""left"" class=""style1"" colspan=""2"">
										<strong>Signer Information:</strong>
									</td>
									<!--<td width=""1%"" height=""1"" align=""left"">&nbsp;</td>-->
									<td valign=""top"" width=""20%""  height=""1"" align=""left"">&nbsp;
									</td>
									<td width=""1%"" height=""1"" align=""left"">&nbsp;</td>
									<td valign=""top"" width=""31%""  height=""1"" align=""left"">&nbsp;
									</td>
								</tr>
								<tr><td>&nbsp;</td></tr>
							</table>
							<div id=""scrolldiv"" >
								<table style=""width:620px"" border=""0"" cellspacing=""0"" cellpadding=""0"" align=""center"">
";
                // -1 starts the comparison so the first document always triggers a lookup.
                long id = -1;
                // Holds every field name already rendered, across all documents in the list, so a
                // signer field shared by several documents yields a single form block.
                List<String> signFieldNames = new List<string>();
                // Documents are visited in list order, main document first, and the foreach casts
                // each entry to Document.
                foreach (Document doc2 in documents)
                {
                    // Configuration is fetched only when the document type differs from the
                    // previous document's, so two documents of the same type in a row share one
                    // lookup; the same type appearing again after a different one is looked up a
                    // second time.
                    if (id != doc2.DocumentTypeID)
                    {
                        // The remembered type id is updated before the lookup, so the next
                        // document is compared against this document's type.
                        id = doc2.DocumentTypeID;
                        // Returns the signature field rows configured for this document type; each
                        // row is read below for cicfieldname, cicnamekeytype, cicemailkeytype and
                        // cicsignaturenum.
                        var config2 = DAL.GetSigConfigData(doc2.DocumentTypeID);
                        foreach (var cic in config2)
                        {
                            // A signature field is rendered once per field name across all
                            // documents, except that fields whose name keyword type is -1 are
                            // always rendered, even when the name repeats.
                            if (!signFieldNames.Contains(cic.cicfieldname) || cic.cicnamekeytype == -1)
                            {
                                // The name is recorded even when it is already present; that is
                                // harmless because the list is only ever queried with Contains.
                                signFieldNames.Add(cic.cicfieldname);
                                // Both values start empty and stay empty when no keyword supplies
                                // them, giving an empty textarea the user must fill.
                                string signerName = string.Empty;
                                string signerEmail = string.Empty;
                                
                                // Keyword types are resolved from the row's ids against the
                                // session's data source; a null type skips the keyword read for
                                // that value.
                                var nameKeyType = KeywordType.FromID(session.DataSourceName, cic.cicnamekeytype);
                                var emailKeyType = KeywordType.FromID(session.DataSourceName, cic.cicemailkeytype);

                                IEnumerable<Meldanix.Common.Core.Keywords.Keyword> nameKeywords = null;
                                IEnumerable<Meldanix.Common.Core.Keywords.Keyword> emailKeywords = null;
                                if (nameKeyType != null)
                                    nameKeywords = doc2.GetKeywordsOfType(nameKeyType);
                                if (emailKeyType != null)
                                    emailKeywords = doc2.GetKeywordsOfType(emailKeyType);

                                // Only the first keyword value of each type pre-fills the field;
                                // with no value, or no keyword type for the id, the textarea
                                // starts empty.
                                if (nameKeywords != null && nameKeywords.Count() > 0)
                                    signerName = nameKeywords.First().LocalizedString;
                                if (emailKeywords != null && emailKeywords.Count() > 0)
                                    signerEmail = emailKeywords.First().LocalizedString;

                                // Each block is a table with class signatureinfo; the page script
                                // collects only tables with that class to fill the signer
                                // drop-downs and to copy name and e-mail from one block to
                                // another.
                                string signerRow = @"<tr>
										<td>
											<div style=""border:2px solid #dff4ff;width:100%;padding-top:5px;padding-bottom:5px;margin-top:5px"">
												<table style=""width:100%"" border=""0"" cellspacing=""0"" cellpadding=""0"" align=""center"" height=""0"" class=""signatureinfo"" summary=""";
                                // The field name fills both the table summary and the visible
                                // label; the page script matches signer blocks by summary, so the
                                // two must stay the same text.
                                signerRow += WebUtility.HtmlEncode(cic.cicfieldname);
                                // HtmlEncode keeps quotes and angle brackets in a field name as
                                // text, so neither the summary attribute nor the label can break
                                // the surrounding markup.
                                signerRow += @""">
													<tr>
														<td width=""1%"" height=""1"" align=""left"">&nbsp;</td>
														<td valign=""top"" width=""90%"" height=""1"" align=""left"" class=""style1"" colspan=""3"">
															<u>";
                                signerRow += WebUtility.HtmlEncode(cic.cicfieldname);
                                // The two links call OnCopy, which makes this block the copy
                                // source, and copyToThis, which copies the chosen source block's
                                // name and e-mail into this block; both find the block through its
                                // table summary.
                                signerRow += @":</u>
														</td>
														<!--<td width=""1%"" height=""1"" align=""left"">&nbsp;</td>-->
														<!--<td valign=""top"" width=""1%""  height=""1"" align=""left"">&nbsp;
														</td>-->
														<td width=""1%"" height=""1"" align=""left"">&nbsp;</td>
														<td valign=""top"" width=""1%""  height=""1"" align=""left"">&nbsp;
														</td>
														<td valign=""bottom"" width=""7%"" rowspan=""4"">
															<a href=""#"" tabindex=""-1"" class=""paste"" onclick=""return OnCopy(this);"">
																<img width=""24"" height=""24"" alt=""Copy"" title=""Copy""
 src=""data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAABgAAAAYCAYAAADgdz34AAAABGdBTUEAAK/INwWK6QAAAAlwSFlzAAAOwwAADsMBx2+oZAAAABl0RVh0U29mdHdhcmUAUGFpbnQuTkVUIHYzLjUuMU7nOPkAAAMNSURBVEhLlVbLbtpAFE1/ovuuK3XTTX+ju35KpG76Kd2HvBUpUh4EkkjZRJCEkBVxpUQKxIDBD2xs4PacawYIj0CMju7MeDxn5p4zM6ytTTz7+/ufgC9A4eTkJMpms5LP5+X8/FwuLi7egG14b+/s7PyaHOPdMgb+enZ2lj88PBTbtsXzPImiSHq9nvT7fRkMBhoNarWagODPSgQY/PPx8XHp8dGSXC4nQRBIHMc62KKHBNvb28sJMPg3oFypVOQVMydBkiSjWYsM8EsfRq6Ez8oEe3t7v6+urvrFmxu5v7+Xh4eHUVomU2LSZFJFgq2treUr2N3dXbcsK2m7roRRKHESK0GvDzAOy3d3dyq0EZ0mwLcWkDWAJlkgA/wYaUOC5+fnhHnvdrsgSEZgqnzfl9vbWzk4ONC0tNttCcNQ02gM8K74SNH6y8tLwo9IoIDAjCQtFouaNjhMnfVh8bkCzCyJkB7akggBzvz6+los6x9mHMnl5WU6eA/OGgpthB+5YJ74hqDT6UgAMBIU/PT0VDcbc0+CyT1Bsedhxl2GgDNOEWgkAcSXVqulOac283I+7bQZd0FxTZHne+J6rrguIhxVKpXk6elJ/MBXPSjqUvQSNcIb+xqCdtuVFhxiQFtCfOkY8WM4DBoQaoJh2dQ1dmOpVqvzCRykouk4I9Ca1WpNBTfij2N3ps30I8Hm5uZ4A5oVNJuONBqNFM2m3ICgVnvFCiA6oeKHuqI0DussT5hjhgAHlmpQr9fFBjQ26lKA/5lPH3shBQygSOvcI1qHKQI1Rtq2kICD87AzKBQKSsDN5b4DfU9jDPssJDAbjLnkxiqXy+nRAEfxeCBabhoVk2VtS/uRIJPJjDWApb4Df4EsAYEUSF0FnQfcBw7Ed1qAMyxrneUhTB+0zxAsupHG4jdV9FWxMoERnwNTH7veUAOkaIwMMW0OEmxsbCy/JwzBtPg0Ae9sjfWxKYw5PkzgeT6cRKROYWTdlF0cMWkb3/uqwUorgOA/cWtZvKOnwbthGrzhiKOjIxsE+nfmP8d4hd8M+ApLAAAAAElFTkSuQmCC""
/>
																</a>
																<a href=""#"" tabindex=""-1"" class=""paste"" onclick=""return copyToThis(this);"">
																	<img width=""24"" height=""24"" alt=""Paste"" title=""Paste""
 src=""data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAABgAAAAYCAYAAADgdz34AAAABGdBTUEAAK/INwWK6QAAAAlwSFlzAAAOwwAADsMBx2+oZAAAABl0RVh0U29mdHdhcmUAUGFpbnQuTkVUIHYzLjUuMU7nOPkAAATMSURBVEhLhVbrT5NXHDbZ9mEf9i/sz9jXkU3UZU43s2SBzTBW5xayxRRB5mXk3dhULjrB1wvXKdUOBCalpZQVRCpawijSQm/Si4oFKgXaQmkpLc/O7xRKu1nW5Om5vKfneX7Xt7t27fCpqqp6rbGxsVAulxdXVFS8sXVUqx3MViqV0dHRUZhMJlgsFlitVg6aP3r0COzZ6zvdzZ+xy6VqtVqnUCg0LS0tJ2hPo7mXperXRA0GA0KhEGKxGP79IZL/vZwOtLe3nxoeHtb39/frZDJZDe0x5Vw1qaTLNzY2+P38e3OeRnCoqGl/WUNfWK4xoFdvx/1RNwZGn0KpHYbD6YLD4cDExASZjK4eHYxGI4LBIKLRKGLxGOLx+H9gNpu3LbjSYRWGjF7oxuegezyH3iEbtIMGTE1NYWZmhqvVarVobW1Fc3Mz6MfhcJgTrK+vI8pAY+o8jeBqh03oGnRyVcwVcDqd8Pl8HG63m7tCpVKBxQGdnZ2w2WyIRCKIrDHQGFlLmSf20i1otwoypREejwclJSUolhaiuLgYUqkUBQUFkEgkyMvLS4IIQqurDKFNrGKV1iE2Etg8jeBym0Woax9DIBDgbnEYxvDkyZPEnPnf4XByq1wuF4Obp+Ly8jJHMAWpe5OTk9sxqG41C9W3R7CysoLxKS+M5mkYHS8TcL6EyTkPk2seEy4fBxH4mRi/38/AxgAb+Zrmif00gt9aJoXy3/WcYGFhEX73UywtLfGDZBXFJhgkxSvsTIgTLC4uYmEHpBFckE8IZXVDvGiMpNb8Yluxm6l2L2CS8HQRZoLZAt+CD/MsCVJBSbG1TiOovGUShGs6HhxSHHj2nPuXLCLFPHirYZaaiYyhIiJrtnyenK8k4kLrLQJWlG/tKm82CqVXdDy3J0ix1cPUpih+tgQL4bkfVgb9mBW64cfQ6cc42hT9OH9NGWNVLxDa2toIXydbxdkbj4XTl+/z/CU3LU970hSvrUVBiEapmGIcsVg8iZbuMeQL2kjG3vNL05hwsmaAXbIG87NFTNpm0hSTaut0ALYtvAjCxmBnsE77IVcZcLi0NzPBTw0GoeTSPV765OOQZ4arfZXieHyD9Z0EyAo6L+saxednNJkJSuv+Foou9vFeQmrNttmMikk1gayhuBgdXty8O4KcU+rMBGeujQjSSm3Sv+HZuaR/UxWnKidrKV7z8z40dejx2Q/dmQlOXhkWjpX/xXs7+dZin036eEtxqnKbywO73c77DRVd9c0BfHpClZngxGW98N05DVdNKiNz3qSfU1WTCynTqNmF2UiVrtLq8eG3TThUpMxMcPzSQ6Hg1x7+0iClFvscH7mvOQKJ2LDaIJ8PjYzzVt7V+xB7JdfxyXEFPi7sykwgvTgkfFPWvflW2kB41rsZA8r5dZ6+iSr3w+v1srebCXe7H2DvkeTlOChVZCb4vnLw9NGf1bhxpw+N8h7U1bej/rYa9bfUqJN143qzCldvdKGm4U9cvH4HZ2v+wL4jtUw1V44DUgU+OtYZYoX25iuLbU9u6du5RbKKg0erxf2SC+IH+VXivi8rxT15FWL24Qpx9xfl4nu558WsnHPiuzlnxazcKnGPpFbMltSJu7+qFd/PrxXfOfAjtYZX/k35B9+rEqIvPRDeAAAAAElFTkSuQmCC""
/>
																	</a>
																</td>

															</tr>
															<tr>
																<td width=""1%"" height=""1"" align=""left""><p align=""left""></td>
																<td valign=""middle"" width=""46%"" height=""1"" align=""left"">
																" + Localization.Strings.GetString("STR_RC_SIGNER_NAME") + @"</td>
																<td width=""1%"" height=""1"" align=""left"">&nbsp;</td>
																<td valign=""top"" width=""15%"" height=""1"">&nbsp;</td>
																<td width=""1%"" height=""1"" align=""left"">&nbsp;</td>
																<td valign=""middle""  height=""1"" align=""left"" style=""width: 30%"">
                                                           <input type=""hidden"" name=""keyvalue"" value=""";
                                // The keyword type id and signature number go back as hidden
                                // inputs placed before the textareas in each block, which keeps
                                // their order in the POST aligned with SignerName for the index
                                // pairing in Resume.
                                signerRow += cic.cicnamekeytype.ToString();
                                // signum carries the row's signature number and comes back as
                                // Signum on each signer built in Resume.
                                signerRow += @"""/>
                                                            <input type=""hidden"" name=""signum"" value=""";
                                signerRow += cic.cicsignaturenum.ToString();
                                // The textareas are pre-filled with encoded keyword values, and
                                // Resume reads them by their SignerName and SignerEmail names. The
                                // page's onSubmit lets the form submit as soon as it reaches a
                                // non-empty SignerName in document order.
                                signerRow += @"""/>
																	<textarea name=""SignerName"" class=""textbox"" onkeyup=""changetext(this)"" style=""width:350px;height:22px;resize:none;padding-top:3px;font-family:Arial, Helvetica, sans-serif"" rows=""1"" ID=""SignerName"">" + WebUtility.HtmlEncode(signerName) + @"</textarea>
																</td>
															</tr>
															<tr><td>&nbsp;</td></tr>
															<tr>
																<td width=""1%"" height=""1"" align=""left""><p align=""left""></td>
																<td valign=""middle"" width=""46%"" height=""1"" align=""left"">
																" + Localization.Strings.GetString("STR_RC_SIGNER_EMAIL") + @"</td>
																<td width=""1%"" height=""1"" align=""left"">&nbsp;</td>
																<td valign=""top"" width=""15%"" height=""1"">&nbsp;</td>
																<td width=""1%"" height=""1"" align=""left"">&nbsp;</td>
																<td valign=""middle""  height=""1"" align=""left"" style=""width: 30%"">
																	<textarea name=""SignerEmail"" class=""textbox"" onkeyup=""changetext(this)"" style=""width:350px;height:22px;resize:none;padding-top:3px;font-family:Arial, Helvetica, sans-serif"" rows=""1"" ID=""SignerEmail"">" + WebUtility.HtmlEncode(signerEmail) + @"</textarea>
																</td>
																<td width=""1%"" height=""5"" align=""left"">&nbsp;</td>
															</tr>
														</table>
													</div>
												</td>
											</tr>
";
                                // A block is appended only for rows that pass the field-name
                                // check, so a document type with no configured rows adds nothing
                                // to the form.
                                frm += signerRow;
                            }
                        }
                    }
                }
                // The footer closes the table, div, form and page opened by the header; appending
                // it after the loop keeps any number of blocks, including none, inside the scroll
                // area.
                frm += @"
									<!--<tr><td>&nbsp;</td></tr>
									<tr><td>&nbsp;</td></tr>-->
								</table>
							</div>
						</td>
					</tr>
				</table>
        <p></p>
      </div>
    </div>
  </div>
  </div>
  </form>
</body>
</html>
";
                // The form is suspended against the main document only, and Resume rebuilds the
                // related documents from configuration rather than reusing this list.
                var htmlTask = new DisplayHTMLSuspendedTask(doc) {
                    HTML = frm
                };
                // LastExecutionStatus is not set on this path; Resume sets it after the upload is
                // retried with the posted signers.
                return new ExecutionResult(htmlTask);
            }

            // Status is recorded before returning so the workflow sees the outcome even though the
            // result value also carries it.
            if (result)
                args.LastExecutionStatus = LastExecutionStatus.Success;
            else
                args.LastExecutionStatus = LastExecutionStatus.Failure;

            // A failure reaches here when the form flag is off or the client cannot show HTML, and
            // no retry is offered.
            if (result == false)
                return ExecutionResult.False;

            return ExecutionResult.True;
        }

        /// <summary>
        /// Handles the answer to either suspended task that Execute can return. It repeats the
        /// upload with signers taken from the posted form, except when embedded send is configured
        /// and the resumed task is not the HTML form.
        /// </summary>
        public override Meldanix.Workflow.Tasks.ExecutionResult Resume(Meldanix.ISession sessionIn, IWorkItem item, IQueue queue, Meldanix.Core.Workflow.Tasks.Configuration.DocuSign.Actions.UploadToDocuSign.Configuration configuration, Meldanix.Workflow.Tasks.ITaskExecutionArgs args, ISuspendedTask resumedTaskIn)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(resumedTaskIn, nameof(resumedTaskIn));

            var session = (Session)sessionIn;
            var trace = args.WorkflowTrace;
            // Flags are decoded again from configuration. Embedded send off uploads again
            // whichever task came back; embedded send on uploads again only after the HTML form;
            // embedded send on with the URL task returns True at once.
            var config = new Configuration(configuration.TaskConfiguration);
            // When embedded send is configured and the sender page was shown, the envelope was
            // already created in Execute, so resuming only completes the task and does not upload again.
            if (!config.LaunchEmbeddedSend || resumedTaskIn is DisplayHTMLSuspendedTask)
            {
                var data = new PostData();
                
                // Get HTML form POST data
                if (resumedTaskIn is DisplayHTMLSuspendedTask)
                {
                    // Both suspended task kinds carry PostData; any other kind leaves the empty
                    // PostData created above, and the rest of the block then runs on whatever
                    // GetValues returns for missing fields.
                    data = ((DisplayHTMLSuspendedTask)resumedTaskIn).PostData;
                }
                else if (resumedTaskIn is DisplayURLSuspendedTask)
                {
                    data = ((DisplayURLSuspendedTask)resumedTaskIn).PostData;
                }

                // Read the POST data and put it in an ElementList
                var names = data.GetValues("SignerName");
                var emails = data.GetValues("SignerEmail");
                // keyvalue holds each block's name keyword type id and signum its signature
                // number, both written as hidden inputs by Execute.
                var keys = data.GetValues("keyvalue");
                var nums = data.GetValues("signum");
                // Built fresh here, and this list, not the empty one from Execute, is what
                // DocuSignJob receives. Example: two blocks posted, the first name filled and the
                // second empty; names has length 2, only the first element is added, and one
                // signer is uploaded.
                var signers = new Meldanix.Types.ElementList();
                // Rows are rebuilt by index across four parallel arrays; this relies on the form
                // emitting SignerName, SignerEmail, keyvalue and signum once per signer block, in
                // the same order, so each array has at least as many entries as names.
                for (int i = 0; i < names.Length; i++)
                {
                    // Each signer is an element named signer with four fields, Name, Email,
                    // Keyword and Signum, all holding the posted text as it arrived.
                    Meldanix.Types.Element signer = new Meldanix.Types.Element("signer");
                    signer["Name"] = names[i];
                    signer["Email"] = emails[i];
                    signer["Keyword"] = keys[i];
                    signer["Signum"] = nums[i];

                    // Rows with an empty name are dropped after being built, so an unfilled signer
                    // block never reaches the upload; the keyword and signum for that block are
                    // discarded with it.
                    if (names[i].Length > 0)
                        signers.Add(signer);
                }

                // The document list is rebuilt the same way as in Execute, main document first,
                // with related items queried again now rather than taken from the suspended task.
                var documents = new DocumentList();
                var doc = item as Document;
                documents.Add(doc);
                if (configuration.RelatedConfiguration != null)
                {
                    var relatedItems = _taskExecutionUtils.WorkItems.GetRelatedItems(session, item, false, args, configuration.RelatedConfiguration);
                    foreach (IWorkItem relItem in relatedItems)
                    {
                        if (relItem.WorkItemType == WorkItemType.Document)
                        {
                            var apdoc = relItem as Document;
                            documents.Add(apdoc);
                        }
                    }
                }

                #region Read properties
                // Subject and body are read again on resume because nothing from Execute is
                // carried across the suspension; the redirect URL is not needed here.
                bool bIsSubjectFromProp = false;
                // The same switches and property names as in Execute are consulted, so the values
                // sent are those in the property bag at resume time.
                configuration.TaskConfiguration.TryGetValue("IsSubjectFromProp", out bIsSubjectFromProp);
                bool bIsBodyFromProp = false;
                configuration.TaskConfiguration.TryGetValue("IsBodyFromProp", out bIsBodyFromProp);

                // Read property bag
                var propBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session,
                    configuration.PropertyBagType, item, args);

                string strSubject = string.Empty;
                string strBody = string.Empty;

                if (bIsSubjectFromProp)
                {
                    string strSubjectProp = (string)configuration.TaskConfiguration["SubjectPropertyName"];
                    _propertyBagService.TryGetProperty(propBag, trace, strSubjectProp, out strSubject);
                }
                if (bIsBodyFromProp)
                {
                    string strBodyProp = (string)configuration.TaskConfiguration["BodyPropertyName"];
                    _propertyBagService.TryGetProperty(propBag, trace, strBodyProp, out strBody);
                }
                #endregion

                // Unlike Execute, no sender page follows this upload, so only the configured flag
                // decides whether e-mail notifications are suppressed.
                var app = new DocuSignJob(documents, session, signers, config.SuppressEmailNotifications);
                string EnvelopeId = string.Empty;
                // The envelope id is not kept after this retry; only the success or failure of the
                // upload is reported.
                bool result = app.UploadWithCustomEmail(strSubject, strBody, ref EnvelopeId, true);
                // Status follows the upload result only on this path; the embedded-send branch
                // that skips the upload leaves it unchanged.
                if (result)
                    args.LastExecutionStatus = LastExecutionStatus.Success;
                else
                    args.LastExecutionStatus = LastExecutionStatus.Failure;

                // A failed retry returns False; no second form is offered, even when the form flag
                // is set.
                if (result == false)
                    return ExecutionResult.False;
            }                

            // Reached after a successful retry, and directly when embedded send skipped the upload
            // because the resumed task was the sender page.
            return ExecutionResult.True;
        }
    }
}

/*
 * Builds a change-password form from server-side child controls and, when the posted data holds
 * all three password fields, tries the change by calling ChangePassword.Execute. The text that
 * call returns is compared with the localized success message. On a match, only a script that
 * alerts and closes the parent dialog is registered, and the form is added with no inputs.
 * Otherwise a load script is registered that either alerts the returned text or focuses the
 * old-password box, and a table of three password inputs and a button is built. postData is fixed
 * by the constructor and read only in CreateChildControls.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Collections.Specialized;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.ComponentModel;
using System.Text;

using Meldanix.Applications.Web;

namespace Meldanix.Controls.Web.User
{
	/// <summary>
	///		Control for changing the current user's password.
	/// </summary>
	[DefaultProperty("Text")]
	[ToolboxData("<{0}:ChangePassword runat=server></{0}:ChangePassword>")]
	public class ChangePasswordCtrl : MeldanixWebControl
	{
        /// <summary>
        /// Holds the submitted values that CreateChildControls checks under the keys oldPassword,
        /// newPassword and verifyPassword, which match the IDs and names of the generated inputs.
        /// </summary>
        NameValueCollection postData = null; // form posted data or Querystring

        /// <summary>
        /// Cached virtual root without a trailing slash; null means the getter still has to resolve
        /// it from configuration.
        /// </summary>
        private string _virtualRootPath = null;

        public ChangePasswordCtrl()
        {
            // Reads the form collection of the request being processed, so this constructor needs
            // a current HTTP context.
            postData = System.Web.HttpContext.Current.Request.Form;
        }

        ///<summary>
        /// Construct the change password control from the given Form element
        ///</summary>
        public ChangePasswordCtrl(NameValueCollection form)
        {
            postData = form;
        }

        /// <summary>
        /// Path to application called - Virtual directory name
        /// </summary>
        public string VirtualRootPath
        {
            get
            {
                // The configuration is consulted only while no value is cached, so a value from
                // the setter or an earlier read wins; with neither available the getter throws,
                // which also stops CreateChildControls when it builds the form action.
                if (_virtualRootPath == null)
                {
                    // Try to determine virtualroot path
                    if( WebClientConfig.Instance.VirtualRoot != null )
                    {
                        _virtualRootPath = WebClientConfig.Instance.VirtualRoot;
                    }
                    else
                    {
                        throw new Exception("VirtualRootPath required property is null.");
                    }
                }

                return _virtualRootPath;
            }
            // Removes one trailing slash so that appending "/login.ashx" gives "/app/login.ashx"
            // for "/app/" rather than a double slash; only a single slash is removed.
            set
            {
                // strip out ending / if needed
                if (value[value.Length - 1] == '/')
                    _virtualRootPath = value.Substring(0, value.Length - 1);
                else
                    _virtualRootPath = value;
            }
        }

		/// <summary>
		/// Main Render Override
		/// </summary>
		/// <param name="output"></param>
		protected override void Render(HtmlTextWriter output)
		{
			// Creates the child controls before rendering in case they were not built earlier in
			// the page life cycle.
			EnsureChildControls();

			base.Render( output );
		}

        /// <summary>
        /// Create the child controls for rendering.
        /// </summary>
        protected override void CreateChildControls()
        {
            // The font stylesheet is added only when the session holds a non-empty path, and it
            // goes in ahead of the main stylesheet.
            string fontPath = Convert.ToString(this.Context.Session["__fontCss"]);
            if (!string.IsNullOrEmpty(fontPath))
            {
                HtmlLink font = new HtmlLink();
                font.Attributes.Add("rel", "stylesheet");
                font.Attributes.Add("type", "text/css");
                font.Href = fontPath;
                this.Controls.Add(font);
            }
            HtmlLink css = new HtmlLink();
            css.Attributes.Add("rel", "stylesheet");
            css.Attributes.Add("type", "text/css");
            // A missing session value converts to false, so the non-dark stylesheet path is
            // requested.
            css.Href = WebClientConfig.Instance.NimbusCssPath(Convert.ToBoolean(this.Context.Session["darkmode"]));
            this.Controls.Add(css);
            StringBuilder script = new StringBuilder();
            // The localized message is placed inside a double-quoted script literal, which is why
            // double quotes are escaped, and it becomes a global variable that client script can
            // read.
            script.AppendFormat("var strRcErrorPasswordEmptyFields = \"{0}\";", Localize("STR_RC_ERRORPASSWORDEMPTYFIELDS", EscapeType.EscapeDoubleQuotes));
            this.Page.ClientScript.RegisterClientScriptBlock(typeof(ChangePasswordCtrl), "translations", script.ToString(), true);
            // The embedded resource name is this type's namespace plus the file name, giving
            // Meldanix.Controls.Web.User.ChangePasswordCtrl.js.
            this.Page.ClientScript.RegisterClientScriptResource(typeof(ChangePasswordCtrl), typeof(ChangePasswordCtrl).Namespace + ".ChangePasswordCtrl.js");
            HtmlForm form = new HtmlForm();
            form.Action = VirtualRootPath + "/login.ashx";
            form.Method = "post";
            form.ID = "PasswordForm";
            // Key presses anywhere in the form go to the client-side FormKeyPress function.
            form.Attributes.Add("onkeypress", "FormKeyPress(event);");
            // White background as we are in an iframe
            form.Style.Add("background-color", "#ffffff");

            //Validation is handled client side. Use form submit once empty and matching password fields.
            string changePasswordDescription = null;
            bool passwordChangeSuccessful = false;
            // All three values must be non-empty; if any is missing, no change is attempted, the
            // description stays null and the form is shown with focus on the old-password box.
            if (!String.IsNullOrEmpty(postData["oldPassword"]) && !String.IsNullOrEmpty(postData["newPassword"]) && !String.IsNullOrEmpty(postData["verifyPassword"]))
            {
                // We have the first call and can go ahead and try and change the password
                changePasswordDescription = ChangePassword.Execute(postData["oldPassword"],
                                                          postData["newPassword"],
                                                          postData["verifyPassword"],
                                                          Convert.ToString(HttpContext.Current.Session["sessionid"]));
                // Success is recognised only by a case-sensitive, culture-sensitive match with the
                // localized success text; any other returned string is treated as a message to
                // show the user.
                if (String.Compare(Localize("STR_RC_PASSWORDCHANGESUCCESSFUL"), changePasswordDescription) == 0)
                {
                    //Password was successfully changed.
                    string dialogClose = String.Format("parent.window.returnValue = 1;$OB.notification.alert(\"{0}\", function() {{ DialogManager.close(parent); }});",
                                                        Localize("STR_RC_PASSWORDCHANGESUCCESSFUL", EscapeType.EscapeDoubleQuotes));

                    this.Page.ClientScript.RegisterClientScriptBlock(typeof(ChangePasswordCtrl), "successful", dialogClose, true);
                    // Skips building the inputs, so the form is added empty.
                    passwordChangeSuccessful = true;
                }
            }

            if (!passwordChangeSuccessful)
            {
                string loadedText = "";
                if (changePasswordDescription != null)
                {
                    // The description is encoded as a script string literal before it is placed
                    // inside single quotes.
                    loadedText = string.Format("$OB(window).addEvent(\"load\", function (){{$OB.notification.alert('{0}');}});", HttpUtility.JavaScriptStringEncode(changePasswordDescription));
                }
                else
                {
                    // With no attempt made, the load script moves focus to the old-password input
                    // created below.
                    loadedText = "$OB(window).addEvent(\"load\", function (){ $OB.accessibility.SetFocus(document.getElementById('oldPassword')); });";
                }

                this.Page.ClientScript.RegisterClientScriptBlock(typeof(ChangePasswordCtrl), "load", loadedText, true);

                HtmlInputHidden action = new HtmlInputHidden();
                action.ID = "action";
                // Posted with the form as a hidden field whose ID is "action".
                action.Value = "loadcp"; // load change password
                form.Controls.Add(action);

                HtmlTable table = new HtmlTable();
                table.Style.Add("background-color", "#FFFFFF");

                HtmlTableCell cell = null;
                HtmlTableRow row = null;
                HtmlGenericControl label = null;

                // Flat pairs of a localization key and an input ID, read two at a time by the
                // loop, so the array must keep an even length; each pair gives a label row
                // followed by an input row, six rows for these three pairs.
                string[] inputFields = new string[]
                {
                    "STR_RC_OLDPASSWORD",   "oldPassword",
                    "STR_RC_NEWPASSWORD",   "newPassword",
                    "STR_RC_CONFIRMNEWPASSWORD","verifyPassword",
                };

                for (int i = 0; i < inputFields.Length; i += 2)
                {
                    cell = new HtmlTableCell();
                    label = CreateLabel(inputFields[i]);
                    label.Attributes.Add("class", "label-bold"); // required field labling
                    cell.Controls.Add(label);
                    row = new HtmlTableRow();
                    row.Controls.Add(cell);
                    table.Controls.Add(row);

                    // the input row
                    cell = new HtmlTableCell();
                    // The input ID and name come from the pair, so they match the keys read from
                    // postData on the next request.
                    cell.Controls.Add(CreateTextInput(inputFields[i + 1]));
                    row = new HtmlTableRow();
                    row.Controls.Add(cell);
                    table.Controls.Add(row);

                }

                // A type of "button" keeps a click from submitting the form directly; submission
                // is left to the client-side ChangePassword function.
                HtmlButton button = new HtmlButton();
                button.Attributes.Add("type", "button");
                button.Attributes.Add("id", "loginButton");
                button.Attributes.Add("onclick", "ChangePassword();");
                button.InnerText = Localize("STR_RC_CHANGEPASSWORD");

                HtmlGenericControl divButtons = new HtmlGenericControl("DIV");
                divButtons.Attributes.Add("id", "primary-buttons");
                // The button container starts with the "hide" class.
                divButtons.Attributes.Add("class", "hide");
                divButtons.Controls.Add(button);

                cell = new HtmlTableCell();
                cell.Controls.Add(divButtons);
                row = new HtmlTableRow();
                row.Controls.Add(cell);
                table.Controls.Add(row);

                form.Controls.Add(table);
            }

            Controls.Add(form);
        }

        /// <summary>
        /// Creates the input field for the password controls
        /// </summary>
        /// <param name="Name"></param>
        /// <returns></returns>
        private HtmlInputPassword CreateTextInput(string Name)
        {
            // Builds a fixed-width password box with autocomplete off and the same value for ID
            // and name, so the posted field can be found by that name.
            HtmlInputPassword input = new HtmlInputPassword();
            input.Style.Add("width", "190px");
            input.Attributes.Add("autocomplete", "off");
            input.Attributes.Add("class", "border-light");
            input.ID = Name;
            input.Name = Name;
            return input;
        }

        private HtmlGenericControl CreateLabel(string Label)
        {
            // Returns a span whose text is the localized string for the given key.
            HtmlGenericControl control = new HtmlGenericControl("span");
            control.InnerText = Localize(Label);
            return control;
        }
	} // end of class

} //end of namespace

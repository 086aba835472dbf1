/*
 * Service handlers that read and change the session user's settings: print formats, document
 * check-in preferences, named options with their properties, grid and layout settings stored as
 * byte blobs, and option policies with their user group assignments. Each handler takes no
 * arguments. It reads its inputs from SoaRequest, calls into PrintFormat, the session User,
 * UserOption, UserGridSettings, UserLayoutSettings or a new UserOptionModule built on the current
 * Session, and writes its results into SoaResponse. The static serializers turn model objects into
 * Elements; the option serializer calls the property serializer and passes the Session along as
 * state. SetOption also clears the session's cached user options.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Meldanix.Common.Core;
using Meldanix.Common.Core.Model;
using Meldanix.Common.Core.Model.UserOption;
using Meldanix.Core;
using Meldanix.Core.Canvas;
using Meldanix.Core.Canvas.UserOptions;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Types.Serialization;

namespace Meldanix.Canvas.Services {
    /// <summary>
    /// The ServiceClass attribute ties this class to CanvasProvider under the given path. The
    /// ServiceMethod and ServiceParameter attributes on each handler name the call and declare
    /// which request and response parameters it uses.
    /// </summary>
    [ServiceClass(typeof(CanvasProvider),"Core\\UserOptions")]
    internal class UserOptionsServiceClass : ServiceClassBase {
        /// <summary>
        /// Serializes each PrintFormat into an element with its ID property and a "Name" value
        /// taken from NameLocalized, so clients get the localized name. The attribute binds this
        /// serializer to the printFormats parameter of GetGeneralOptions.
        /// </summary>
        [ServiceParameterSerializer("GetGeneralOptions", "printFormats")]
        private static readonly ElementSerializer<PrintFormat> _printFormatSerializer =
            ElementSerializerFactory.BuildSerializer<PrintFormat>().AddProperty("ID").AddValue<string>(
                "Name", pf => pf.NameLocalized).CreateSerializer();

        /// <summary>
        ///     Handle the GetGeneralOptions method.
        /// </summary>
        [ServiceMethod("GetGeneralOptions")]
        [ServiceParameter("printFormats",true,ServiceParameterDirection.Out)]
        [ServiceParameter("defaultPrintFormat",true,ServiceParameterDirection.Out)]
        private void GetGeneralOptions() {
            var formatList = PrintFormat.GetPrintFormats(Session);
            // Sorting happens before serialization, so the element list follows localized name
            // order. The entry added below is inserted afterwards, which keeps it first.
            formatList.SortByNameLocalized();
            var list = _printFormatSerializer.CreateElementList(formatList);
            // Synthetic entry with ID 0 that uses the same ID and Name keys as the serialized
            // formats. For example, sorted formats [A, B] are returned as [<< None >>, A, B].
            var noneFormat = new Element("PrintFormat") { ["ID"] = 0, ["Name"] = "<< None >>" };
            list.Insert(0,noneFormat);
            SoaResponse.AddParameter("printFormats",list);
            // The user's default is returned as stored and is not checked against the list above.
            SoaResponse.AddParameter("defaultPrintFormat", Session.User.DefaultPrintFormat);
        }
        
        /// <summary>
        ///     Handle the GetDocumentOptions method.
        /// </summary>
        [ServiceMethod("GetDocumentOptions")]
        [ServiceParameter("autoDisplayNum", true, ServiceParameterDirection.Out)]
        [ServiceParameter("checkInLogin", true, ServiceParameterDirection.Out)]
        [ServiceParameter("syncLogin", true, ServiceParameterDirection.Out)]
        [ServiceParameter("archiveLogin", true, ServiceParameterDirection.Out)]
        [ServiceParameter("checkInLogout", true, ServiceParameterDirection.Out)]
        [ServiceParameter("syncLogout", true, ServiceParameterDirection.Out)]
        [ServiceParameter("archiveLogout", true, ServiceParameterDirection.Out)]
        public void GetDocumentOptions() {
            // Reads six check-in preferences, one CheckinPreferences value per response parameter.
            // They pair login and logout with check-in, sync and archive.
            var user = Session.User;
            SoaResponse.AddParameter("autoDisplayNum", user.AutoDisplayNumber);
            SoaResponse.AddParameter("checkInLogin", user.GetCheckOutOption(User.CheckinPreferences.CheckinLogin));
            SoaResponse.AddParameter("syncLogin", user.GetCheckOutOption(User.CheckinPreferences.SyncLogin));
            SoaResponse.AddParameter("archiveLogin", user.GetCheckOutOption(User.CheckinPreferences.ArchiveLogin));
            SoaResponse.AddParameter("checkInLogout", user.GetCheckOutOption(User.CheckinPreferences.CheckinLogout));
            SoaResponse.AddParameter("syncLogout", user.GetCheckOutOption(User.CheckinPreferences.SyncLogout));
            SoaResponse.AddParameter("archiveLogout", user.GetCheckOutOption(User.CheckinPreferences.ArchiveLogout));
        }
        
        /// <summary>
        /// Writes the option's name, its value from GetValue(), its Type as a string, and a "props"
        /// list. The props list comes from the state-taking overload, and the state is the object
        /// passed to CreateElement.
        /// </summary>
        [ServiceParameterSerializer("GetOption", "option")]
        private static readonly ElementSerializer<UserOption> _useroptionSerializer = ElementSerializerFactory.BuildSerializer<UserOption>().AddValue<string>(
            "optionname",o => o.Optionname).AddValue<string>("value",o => o.GetValue()).AddValue<string>("datatype",o => o.Type.ToString()).AddValue<ElementList>("props",(o,state) => {
            // The state is cast with "as", so any state that is not a Session reaches
            // GetProperties as null. GetOption passes Session for this reason.
            var session = state as Session;
            // The property serializer is declared below this field. The lambda reads it only when
            // an option is serialized, and by then both static fields have been initialized.
            return _useroptionPropertySerializer.CreateElementList(o.GetProperties(session));
        }).CreateSerializer();
        /// <summary>
        /// Maps each UserOptionProperty to a name/value element pair. SetOption reads these same
        /// two keys back from the request.
        /// </summary>
        private static readonly ElementSerializer<UserOptionProperty> _useroptionPropertySerializer = ElementSerializerFactory.BuildSerializer<UserOptionProperty>().AddValue<string>(
            "name", fp => fp.PropertyName).AddValue<string>("value", fp => fp.PropertyValue).CreateSerializer();

        /// <summary>
        ///     Handle the GetOption method.
        /// </summary>
        [ServiceMethod("GetOption")]
        [ServiceParameter("optionname",true,ServiceParameterDirection.In)]
        [ServiceParameter("option",true,ServiceParameterDirection.Out)]
        public void GetOption() {
            var optionname =  Convert.ToString(SoaRequest["optionname"]);
            // The option is looked up by name for the current session. Whatever GetOption returns
            // is handed straight to the serializer.
            var option = UserOption.GetOption(Session,optionname);
            SoaResponse.AddParameter("option",_useroptionSerializer.CreateElement(option,Session));
        }

        /// <summary>
        ///     Handle the SetOption method.
        /// </summary>
        [ServiceMethod("SetOption")]
        [ServiceParameter("optionname",true,ServiceParameterDirection.In)]
        [ServiceParameter("value",true,ServiceParameterDirection.In)]
        [ServiceParameter("props",true,ServiceParameterDirection.In)]
        public void SetOption()
        {
            var optionname =  Convert.ToString(SoaRequest["optionname"]);
            var value = Convert.ToString(SoaRequest["value"]);
            // Rebuilds the property list from the request. Each element's "name" and "value"
            // become one property tagged with this option's name.
            var props = new UserOptionPropertyList();

            foreach(Element el in SoaRequest.Parameters.AccessList("props") as ElementList) {
                var propname = Convert.ToString(el["name"]);
                var propvalue = Convert.ToString(el["value"]);
                props.Add(new UserOptionProperty{PropertyName=propname,PropertyValue=propvalue,Optionname=optionname});
            }
            // Writes the value and properties together. The cache below is cleared only after this
            // call returns, so a failed write leaves the cache untouched.
            UserOption.SetOption(Session,optionname,value,props);

            // clear the options cache, since we just changed one
            Session.Cache.RemoveItem(CacheKey.CACHE_USEROPTIONS, true);
        }

        /// <summary>
        ///     Handle the LoadOptions method.
        /// </summary>
        [ServiceMethod("LoadOptions")]
        [ServiceParameter("useroptions",true,ServiceParameterDirection.Out)]
        public void LoadOptions()
        {
            // The module returns a model list. The response carries its backing "items" element
            // list rather than the model objects; the policy handlers below follow the same
            // pattern.
            var options = new UserOptionModule(Session).LoadUserOptions();
            SoaResponse.AddParameter("useroptions",options.GetBackingElementList("items"));
        }

        /// <summary>
        /// Handle the GetUserConfigSettings method
        /// </summary>
        [ServiceMethod("GetUserConfigSettings")]
        [ServiceParameter("disableChangePassword", true, ServiceParameterDirection.Out)]
        public void GetUserConfigSettings() {
            SoaResponse.AddParameter("disableChangePassword", Session.User.Settings.DisableChangePassword);
        }
        
        [ServiceMethod("GetGridSettings")]
        [ServiceParameter("context",true,ServiceParameterDirection.In)]
        [ServiceParameter("key",true,ServiceParameterDirection.In)]
        [ServiceParameter("settings",true,ServiceParameterDirection.Out)]
        public void GetGridSettings() {
            // A missing context or key becomes an empty string rather than failing the request.
            var context = GetRequestProperty("context",string.Empty);
            var key = GetRequestProperty("key",string.Empty);
            var stream = UserGridSettings.GetGridSettings(Session,context,key);
            // No stored settings is reported as an empty string, not as an error.
            if (stream==null) {
                SoaResponse.AddParameter("settings",string.Empty);
            } else {
                // The stream's Length, cast to int, sets how many bytes are read. The bytes are
                // returned as a base64 string.
                var buffer = new BinaryReader(stream).ReadBytes((int)stream.Length);
                SoaResponse.AddParameter("settings",StringUtils.ConvertToBase64String(buffer));                
            }
        }

        [ServiceMethod("SetGridSettings")]
        [ServiceParameter("context",true,ServiceParameterDirection.In)]
        [ServiceParameter("key",true,ServiceParameterDirection.In)]
        [ServiceParameter("settings",true,ServiceParameterDirection.In)]
        public void SetGridSettings() {
            var context = GetRequestProperty("context",string.Empty);
            var key = GetRequestProperty("key",string.Empty);
            // Grid settings arrive through SoaRequest.GetBytes. SetLayoutSettings instead reads a
            // string and decodes the base64 itself.
            var buffer = SoaRequest.GetBytes("settings");
            // The MemoryStream wraps the received buffer only for the write and is disposed once
            // WriteGridSettings returns.
            using(var stream=new MemoryStream(buffer)) {
                UserGridSettings.WriteGridSettings(Session,context,key,stream);   
            }
        }
        
        [ServiceMethod("GetLayoutSettings")]
        [ServiceParameter("context",true,ServiceParameterDirection.In)]
        [ServiceParameter("settings",true,ServiceParameterDirection.Out)]
        public void GetLayoutSettings() {
            var context = GetRequestProperty("context", string.Empty);
            var stream = UserLayoutSettings.GetLayoutSettings(Session,context);
            if (stream==null) {
                SoaResponse.AddParameter("settings",string.Empty);
            } else {
                // Same read-and-encode path as GetGridSettings, but keyed by context only.
                var buffer = new BinaryReader(stream).ReadBytes((int)stream.Length);
                SoaResponse.AddParameter("settings",StringUtils.ConvertToBase64String(buffer));                
            }
        }

        [ServiceMethod("SetLayoutSettings")]
        [ServiceParameter("context",true,ServiceParameterDirection.In)]
        [ServiceParameter("settings",true,ServiceParameterDirection.In)]
        public void SetLayoutSettings() {
            var context = GetRequestProperty("context",string.Empty);
            // An absent "settings" defaults to an empty string, which decodes to a zero-length
            // array, so an empty stream is written. Text that is not valid base64 makes
            // FromBase64String throw before anything is written.
            var buffer = Convert.FromBase64String(GetRequestProperty("settings",string.Empty));
            using(var stream=new MemoryStream(buffer)) {
                UserLayoutSettings.WriteLayoutSettings(Session,context,stream);   
            }
        }
        
        [ServiceMethod("GetAllPolicies")]
        [ServiceParameter("Policies",true,ServiceParameterDirection.Out)]
        public void GetAllPolicies() {
            // All policies in the module's own order. GetAllPoliciesOrderedByPriority below
            // returns them in priority order.
            var policies = new UserOptionModule(Session).GetAllPolicies();
            SoaResponse.AddParameter("Policies",policies.GetBackingElementList("items"));
        }
        
        [ServiceMethod("GetAllPoliciesOrderedByPriority")]
        [ServiceParameter("Policies",true,ServiceParameterDirection.Out)]
        public void GetAllPoliciesOrderedByPriority() {
            var policies = new UserOptionModule(Session).GetAllPoliciesOrderedByPriority();
            SoaResponse.AddParameter("Policies",policies.GetBackingElementList("items"));
        }
        
        [ServiceMethod("GetPolicy")]
        [ServiceParameter("PolicyId",true,ServiceParameterDirection.In)]
        [ServiceParameter("Policy",true,ServiceParameterDirection.Out)]
        public void GetPolicy() {
            // PolicyId defaults to 0 when the request omits it. The same default is used by the
            // other handlers that take a policy id.
            var policyId = GetRequestProperty("PolicyId", 0L);
            var module = new UserOptionModule(Session);
            
            var policy = module.GetPolicy(policyId);
            SoaResponse.AddParameter("Policy",policy.BackingElement);
        }
        
        [ServiceMethod("GetPolicySummary")]
        [ServiceParameter("PolicyId",true,ServiceParameterDirection.In)]
        [ServiceParameter("Policy",true,ServiceParameterDirection.Out)]
        [ServiceParameter("UserGroups",true,ServiceParameterDirection.Out)]
        public void GetPolicySummary() {
            var policyId = GetRequestProperty("PolicyId", 0L);
            var module = new UserOptionModule(Session);
            
            var policy = module.GetPolicy(policyId);
            // Both lookups use the same id, so the summary pairs a policy with its own assigned
            // groups.
            var userGroups = module.GetAssignedUserGroupsForPolicy(policyId);
            
            SoaResponse.AddParameter("Policy",policy.BackingElement);
            SoaResponse.AddParameter("UserGroups",userGroups.GetBackingElementList("items"));
        }

        [ServiceMethod("GetNewPolicy")]
        [ServiceParameter("Policy",true,ServiceParameterDirection.Out)]
        public void GetNewPolicy() {
            // Takes no input and returns whatever policy model the module builds for a new policy.
            var policy = new UserOptionModule(Session).GetNewPolicy();
            SoaResponse.AddParameter("Policy",policy.BackingElement);
        }

        [ServiceMethod("CreatePolicy")]
        [ServiceParameter("Policy",true,ServiceParameterDirection.In)]
        [ServiceParameter("assignedUserGroups",true,ServiceParameterDirection.In)]
        [ServiceParameter("priorityOrder",true,ServiceParameterDirection.In)]
        [ServiceParameter("Policy",true,ServiceParameterDirection.Out)]
        public void CreatePolicy() {
            var module = new UserOptionModule(Session);
            // The requested user groups are wrapped as UserGroupConfiguration models for the
            // module.
            var assignedUserGroups = new ModelListBase<UserGroupConfiguration>(GetRequestElementList("assignedUserGroups"));
            // Select is lazy, so each priority element becomes a UserOptionPolicyModel only when
            // CreatePolicy enumerates the sequence.
            var policies = GetRequestElementList("priorityOrder").Select(e => new UserOptionPolicyModel(e));
            // "Policy" is both an input and an output. The response carries the policy returned by
            // the module, not the request's element.
            var policy = module.CreatePolicy(new UserOptionPolicyModel(GetRequestElement("Policy")),assignedUserGroups,policies);
            SoaResponse.AddParameter("Policy",policy.BackingElement);
        }
        
        [ServiceMethod("UpdatePolicy")]
        [ServiceParameter("Policy",true,ServiceParameterDirection.In)]
        [ServiceParameter("Policy",true,ServiceParameterDirection.Out)]
        public void UpdatePolicy() {
            // The response carries the policy model that UpdatePolicy returns.
            var policy = new UserOptionModule(Session).UpdatePolicy(new UserOptionPolicyModel(GetRequestElement("Policy")));
            SoaResponse.AddParameter("Policy",policy.BackingElement);
        }
        
        [ServiceMethod("DeletePolicy")]
        [ServiceParameter("PolicyId",true,ServiceParameterDirection.In)]
        public void DeletePolicy() {
            // With no PolicyId in the request, the module is asked to delete id 0.
            new UserOptionModule(Session).DeletePolicy(GetRequestProperty("PolicyId", 0L));
        }
        
        [ServiceMethod("UpdatePolicyPriorities")]
        [ServiceParameter("Policies",true,ServiceParameterDirection.In)]
        public void UpdatePolicyPriorities() {
            var module = new UserOptionModule(Session);
            // Lazy projection: models are built as UpdatePolicyPriorities iterates, in the order
            // of the request's list.
            var policies = GetRequestElementList("Policies").Select(e => new UserOptionPolicyModel(e));
            module.UpdatePolicyPriorities(policies);
        }
        
        [ServiceMethod("GetPolicyUserGroupConfiguration")]
        [ServiceParameter("PolicyId",true,ServiceParameterDirection.In)]
        [ServiceParameter("assignedUserGroups",true,ServiceParameterDirection.Out)]
        [ServiceParameter("availableUserGroups",true,ServiceParameterDirection.Out)]
        public void GetPolicyUserGroupConfiguration() {
            var module = new UserOptionModule(Session);
            var policyId = GetRequestProperty("PolicyId", 0L);
            // One module call supplies both lists, assigned and available, for the given policy.
            var policy = module.GetPolicyUserGroupConfiguration(policyId);
            SoaResponse.AddParameter("assignedUserGroups", policy.AssignedUserGroups.GetBackingElementList("items"));
            SoaResponse.AddParameter("availableUserGroups", policy.AvailableUserGroups.GetBackingElementList("items"));
        }
        
        [ServiceMethod("UpdateUserGroupsForPolicy")]
        [ServiceParameter("policyId",true,ServiceParameterDirection.In)]
        [ServiceParameter("addedUserGroups",true,ServiceParameterDirection.In)]
        [ServiceParameter("removedUserGroups",true,ServiceParameterDirection.In)]
        private void UpdateUserGroupsForPolicy() {
            var policyId = GetRequestProperty("PolicyId",0L);
            // Added and removed groups come from two separate request lists, and both go to the
            // module in one update call.
            var added = new ModelListBase<UserGroupConfiguration>(SoaRequest.Parameters.AccessList("addedUserGroups") as ElementList);
            var removed = new ModelListBase<UserGroupConfiguration>(SoaRequest.Parameters.AccessList("removedUserGroups") as ElementList);
            new UserOptionModule(Session).UpdatePolicyUserGroupConfiguration(policyId,added,removed);
        }
        
        [ServiceMethod("GetTestDriveUserOptions")]
        [ServiceParameter("UserGroupIds",true,ServiceParameterDirection.In)]
        [ServiceParameter("UserOptions",true,ServiceParameterDirection.Out)]
        public void GetTestDriveUserOptions() {
            // Group ids arrive as one separated string and are parsed by GetRequestLongList.
            var ids = GetRequestLongList("UserGroupIds");
            // Computes the combined options these groups would get. The result is returned like
            // LoadOptions output.
            var userOptions = new UserOptionModule(Session).GetResultantSetForUserGroups(ids);
            SoaResponse.AddParameter("UserOptions",userOptions.GetBackingElementList("items"));
        }
        
        [ServiceMethod("GetAllUserGroups")]
        [ServiceParameter("UserGroups",true,ServiceParameterDirection.Out)]
        public void GetAllUserGroups() {
            var module = new UserOptionModule(Session);
            SoaResponse.AddParameter("UserGroups",module.GetAllUserGroups().GetBackingElementList("items"));
        }
        
        [ServiceMethod("IsPolicyNameValid")]
        [ServiceParameter("Name",true,ServiceParameterDirection.In)]
        [ServiceParameter("PolicyId",true,ServiceParameterDirection.In)]
        [ServiceParameter("IsValid",true,ServiceParameterDirection.Out)]
        public void IsPolicyNameValid() {
            var name = GetRequestProperty("Name",string.Empty);
            var policyId = GetRequestProperty("PolicyId",0L);
            var module = new UserOptionModule(Session);
            // The name is checked together with the policy id, and the module's boolean answer is
            // returned as-is.
            SoaResponse.AddParameter("IsValid",module.IsPolicyNameValid(name,policyId));
        }

        /// <summary>
        /// Splits the request string on the separator and drops empty pieces. For example, "12,,5"
        /// gives [12, 5], and a missing or empty value gives an empty list.
        /// </summary>
        private List<long> GetRequestLongList(string propertyName,char separator=',') {
            var tokens = GetRequestProperty(propertyName,string.Empty).Split(new[] {separator}, StringSplitOptions.RemoveEmptyEntries);
            
            var list = new List<long>();
            if (tokens.Any()) {
                // Convert.ToInt64 throws FormatException on any token that is not an integer, and
                // OverflowException on one outside the long range.
                list.AddRange(tokens.Select(fragment => Convert.ToInt64(fragment)));
            }
            return list;
        }
    }
}

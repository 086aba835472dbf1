/*
 * Turns the timer configuration section into a Hashtable with the keys registrations, handlers,
 * port and verbosity. Each Datasource element becomes a RegistrationInfo. Its user name and
 * password are either plain text or a pointer to an encrypted registry value, and ResolveValue
 * resolves them. The handler list starts with two built-in handlers, then adds configured handlers
 * whose names are not yet taken.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Diagnostics;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Microsoft.Win32;

namespace Meldanix.Core.Timers
{
	public class ConfigurationHandler : IConfigurationSectionHandler
	{
		public ConfigurationHandler()
		{
		}

		#region Internal Implementation
		/// <summary>
		/// Values of the form registry:HKLM\subkey,entry are read from the local-machine registry
		/// and decrypted; any other value is returned unchanged. For registry:HKLM\Sub\Key,Pwd the
		/// lazy first group stops at the first comma, which gives subkey Sub\Key and entry Pwd.
		/// </summary>
		private string ResolveValue(string value)
		{
            Regex registryMatchPattern = new Regex(@"^registry:HKLM\\(.*?),(.*)$");
            string result = value;
            Match match = registryMatchPattern.Match(value);
            if (match.Success)
            {
                string errMessage = string.Empty;
                string subKeyName = string.Empty;
                string entryName = string.Empty;

                if (match.Groups.Count > 1)
                {
                    subKeyName = match.Groups[1].Value;
                }

                if (match.Groups.Count > 2)
                {
                    entryName = match.Groups[2].Value;
                }

                // Registry errors are logged and leave entryValue null, so a missing key, a
                // missing entry or an unreadable key all give an empty string instead of the
                // original text.
                object entryValue = null;
                try
                {
                    var key = Registry.LocalMachine.OpenSubKey(subKeyName,RegistryKeyPermissionCheck.ReadSubTree);
                    entryValue=key?.GetValue(entryName);
                }
                catch(System.Security.SecurityException err)
                {
                    Logging.ErrorViewerWriter.Write(err, null, Microsoft.Extensions.Logging.LogLevel.Error);
                }
                catch(System.IO.IOException err)
                {
                    Logging.ErrorViewerWriter.Write(err, null, Microsoft.Extensions.Logging.LogLevel.Error);
                }
                catch(System.ArgumentException err)
                {
                    Logging.ErrorViewerWriter.Write(err, null, Microsoft.Extensions.Logging.LogLevel.Error);
                }

                if(entryValue != null)
                {
                    // The entry must hold a binary value protected with machine-scope DPAPI, and
                    // the decrypted bytes are read as UTF-16 text.
                    byte[] byteEncryptedText = (byte[])entryValue;
                    byte[] byteDecryptedText = ProtectedData.Unprotect(byteEncryptedText, null,DataProtectionScope.LocalMachine);
                    result = UnicodeEncoding.Unicode.GetString(byteDecryptedText);
                }
                else
                {
                    result = string.Empty;
                }
			}
			return result;
		}
		#endregion

		#region IConfigurationSectionHandler Members

		public object Create(object parent,object configContext,XmlNode section)
		{
            ArrayList registrationInfo=new ArrayList();
            ArrayList handlerInfo=new ArrayList();
			// These defaults apply when the Remoting or Logging element is absent. When either
			// element is present, its attribute must exist and parse as an integer.
			int port=6031;
			int verbosity=0;

            var dsNode=section.SelectSingleNode("Datasources");
            var loggingNode=section.SelectSingleNode("Logging");
            if (loggingNode!=null)
            {
                verbosity=Convert.ToInt32(loggingNode.Attributes["verbosity"].Value);
            }
            var remotingNode=section.SelectSingleNode("Remoting");
            if (remotingNode!=null)
            {
                port=Convert.ToInt32(remotingNode.Attributes["port"].Value);
            }

            if (dsNode!=null)
			{
                var dsNodeStup=dsNode.SelectNodes("Datasource");
                if (dsNodeStup!=null)
				{
                    int iMax=dsNodeStup.Count;
					for (int i=0;i<iMax;i++)
					{
                        var node=dsNodeStup.Item(i);
						// Every Datasource needs the Name, UserName and Password attributes, and
						// UserName and Password go through ResolveValue.
						string ds=node.Attributes["Name"].Value;
						string user=ResolveValue(node.Attributes["UserName"].Value);
						string pwd=ResolveValue(node.Attributes["Password"].Value);
						var info=new RegistrationInfo(ds,user,pwd);
                        registrationInfo.Add(info);
					}
				}
			}
            // The built-in handlers are added first, so a configured TimerHandler that reuses the
            // name Workview or Script is skipped with a warning and does not replace them.
            TimerHandlerInfo handler=new TimerHandlerInfo("Workview","Meldanix.Core.dll","Meldanix.Core.Timers.WorkViewTimerHandler");
			handlerInfo.Add(handler);
			handler=new TimerHandlerInfo("Script","Meldanix.Core.dll","Meldanix.Core.Timers.ScriptTimerHandler");
			handlerInfo.Add(handler);
            var handlerNode=section.SelectSingleNode("TimerHandlers");
			if (handlerNode!=null)
			{
                var handlerNodeStup=handlerNode.SelectNodes("TimerHandler");
                if (handlerNodeStup!=null)
				{
                    int iMax=handlerNodeStup.Count;
					for (int i=0;i<iMax;i++)
					{
                        var node=handlerNodeStup.Item(i);
						string hname=node.Attributes["Name"].Value;
						string asmName=node.Attributes["Assembly"].Value;
						string className=node.Attributes["Class"].Value;
						// Handler details are traced only when verbosity is above zero.
						if (verbosity>0)
						    Trace.WriteLine("Handler: "+hname+":"+className);
						// The name comparison is case-sensitive and the first entry wins, so a
						// later duplicate among the configured handlers is also ignored.
						bool alreadyExists=false;
						foreach (TimerHandlerInfo curHandler in handlerInfo)
						{
							if (curHandler.HandlerName==hname)
							{
								alreadyExists=true;
								break;
							}
						}
						if (alreadyExists)
                            Trace.WriteLine("Warning: Handler named \""+hname+"\" already defined - ignoring.");
						else
						{
							var myhandler=new TimerHandlerInfo(hname,asmName,className);
                            handlerInfo.Add(myhandler);
						}
					}
				}

			}

            // Callers read the result by these string keys. Port and verbosity are boxed ints, and
            // the two lists are ArrayLists.
            var returnInfo = new Hashtable();
            returnInfo["registrations"] = registrationInfo;
            returnInfo["handlers"] = handlerInfo;
            returnInfo["port"] = port;
            returnInfo["verbosity"] = verbosity;
			return returnInfo;
		}
		#endregion
	}
}

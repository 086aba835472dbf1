/*
 * Holds timer configuration as two lists, data-source registrations and timer handler
 * descriptions, which XmlSerializer writes under Registrations and TimerHandlers elements.
 * Registrations are matched by DataSource when they are removed or given timers. Handler names are
 * resolved to types by loading the named assembly, and the types are cached in a private table
 * guarded by a lock on the instance. Write serializes the whole object and overwrites the target
 * file.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace Meldanix.Core.Timers
{
	[XmlRoot]
	public class Configuration
	{
		#region member
		/// <summary>
		/// These are public ArrayList fields so XmlSerializer writes them, and XmlArrayItem gives
		/// it the item type of the untyped entries.
		/// </summary>
		[XmlArray("Registrations"),XmlArrayItem("Registration",typeof(RegistrationInfo))]
		public ArrayList registrations;
		[XmlArray("TimerHandlers"),XmlArrayItem("TimerHandler",typeof(TimerHandlerInfo))]
		public ArrayList timerHandlers;

		/// <summary>
		/// Maps a handler name to its loaded Type. XmlSerializer skips it because it is private,
		/// and only GetTimerHandlerByName fills it.
		/// </summary>
		private Hashtable handlerTypes;
		#endregion

		#region ctor
		public Configuration()
		{
			registrations=new ArrayList();
			timerHandlers=new ArrayList();
			handlerTypes=new Hashtable();
		}
		#endregion

		#region methods
		public RegistrationInfo[] Registrations{
			get{
				return (RegistrationInfo[])registrations.ToArray(typeof(RegistrationInfo));
			}
		}

		public void AddHandler(TimerHandlerInfo info)
		{
			timerHandlers.Add(info);
		}
		public void Add(RegistrationInfo registration)
		{
			registrations.Add(registration);
		}

		/// <summary>
		/// Removes only the first registration whose DataSource equals the argument's. When none
		/// matches, the loop ends with index equal to Count and nothing is removed.
		/// </summary>
		public void Remove(RegistrationInfo registration)
		{
			int index=0;
			foreach (RegistrationInfo curInfo in registrations) {
				if (curInfo.DataSource==registration.DataSource) break;
				index++;
			}
			if (index<registrations.Count)
				registrations.RemoveAt(index);
		}

		/// <summary>
		/// Passes the timer id to the first registration with the same DataSource; the argument
		/// itself is not changed, and when nothing matches the call does nothing.
		/// </summary>
		public void AddTimer(RegistrationInfo regInfo,int timerId)
		{
			for (int i=0;i<registrations.Count;i++)
			{
				var ri=(RegistrationInfo)registrations[i];
				if (ri.DataSource==regInfo.DataSource)
				{
					ri.AddTimer(timerId);
					break;
				}
			}
		}

		#region static methods

		public static Configuration Read(string configFile)
		{
            return null;
		}

		public static void Write(string configFile,Configuration config)
		{
			using (FileStream fs=new FileStream(configFile,FileMode.Create))
			{
				XmlSerializer ser=new XmlSerializer(typeof(Configuration));
				ser.Serialize(fs,config);
				fs.Close();
			}
		}
		#endregion

		public TimerHandlerInfo FindTimerHandlerByName(string handlerName)
		{
			foreach (TimerHandlerInfo curInfo in timerHandlers)
			{
				if (curInfo.HandlerName==handlerName)
					return curInfo;
			}
			return null;
		}

		/// <summary>
		/// Returns the cached type when there is one; otherwise it looks the name up, loads the
		/// assembly and caches the type. Only successes are cached, so a failing name is retried
		/// and logged on every call and returns null.
		/// </summary>
		public Type GetTimerHandlerByName(string handlerName)
		{
			Type handlerType;
			lock (this) {
				handlerType=(Type)handlerTypes[handlerName];
				if (handlerType==null)
				{
					TimerHandlerInfo info=FindTimerHandlerByName(handlerName);
					if (info==null)
					{
						string msg=string.Format("Error: Unknown Handler Name Found: {0}, cannot match to processor",handlerName);
						Logging.ErrorViewerWriter.Write(-1, msg, Microsoft.Extensions.Logging.LogLevel.Error);
						Console.WriteLine(msg);
					}
					else
					{
						string assemblyName=info.AssemblyName;
						// A bare assembly name gets the extension, so Meldanix.Core becomes
						// Meldanix.Core.dll.
						if (!assemblyName.EndsWith(".dll"))
							assemblyName=assemblyName+".dll";
						try
						{
							Assembly asm=Assembly.LoadFrom(assemblyName);
							handlerType=asm.GetType(info.ClassName);
							if (handlerType==null)
							{
								string msg=string.Format("Error: Handler class cannot be loaded: {0} ({1}).",handlerName,info.ClassName);
								Logging.ErrorViewerWriter.Write(-1, msg, Microsoft.Extensions.Logging.LogLevel.Error);
								Console.WriteLine(msg);
							}
							else handlerTypes[handlerName]=handlerType;
						}
						catch(Exception ex)
						{
							Logging.ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
							string msg=string.Format("Error: Handler Assembly cannot be loaded: {0} ({1}).",handlerName,assemblyName);
							Logging.ErrorViewerWriter.Write(-1, msg, Microsoft.Extensions.Logging.LogLevel.Error);
							Console.WriteLine(msg);
							return null;
						}
					}
				}
			}
			return handlerType;
		}
		#endregion

	}
}

using System;
using System.Linq;
using System.Collections.Concurrent;
using System.Reflection;
using System.Text;
using System.Net;
using System.Web;
using Meldanix.Core;
using Meldanix.Logging;
using Meldanix.WorkView.Providers;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.Resources
{
	/// <summary>
	/// Builds the client script that defines global constant objects and input-mask definitions,
	/// and caches it for later requests.
	/// </summary>
	internal class ConfigurationScript
	{
		#region Private Members

		/// <summary>
		/// Read while writing each object: when true, entries go on separate lines and are
		/// indented.
		/// </summary>
		private static bool _isDebugging = false;
		/// <summary>
		/// Holds the last script built; null until CreateScript first runs.
		/// </summary>
		private static string _configurationScript = null;
		/// <summary>
		/// Holds the script built for each data source, keyed by data source name.
		/// </summary>
		private static readonly ConcurrentDictionary<string, string> _configurationScripts = new ConcurrentDictionary<string, string>();

		#endregion
		#region Enums

		/// <summary>
		/// WorkView Javascript does not have Enumerations. This mimics the enum type with
		/// a Object literal. 
		/// NOTE!!! This Enumeration is for CLIENT SIDE USAGE!!!!
		/// </summary>
		private enum ServiceProviderType
		{
			ServiceProviderBase = 1,
			ObjectServiceProvider = 2,
			DocumentserviceProvider = 100,
			DebugServiceProvider = 101
		}

		/// <summary>
		/// This Enumeration is used when calling the First(), Previous(), Next(), and Last() methods of 
		/// the Data Navigator 
		/// </summary>
		private enum NavigateDirection
		{
			First,
			Previous,
			Next,
			Last
		}

		/// <summary>
		/// Enumeration of the possible types of elements that can contain other ViewItems (Lists)
		/// </summary>
		private enum ViewItemType
		{
			Fields,
			Filters,
			Folders,
			Buttons,
			Documents
		}

		/// <summary>
		/// This is a subset of the WorkView.Controls.WVObjectViewer.EnumerationObjectViewerSet that contains
		/// only those enumerations that need to be exposed as globalvariables.
		/// </summary>
		private enum ObjectViewerSet
		{
			AddToWorkspaceCommand,
			CancelObjectCommand,
			ComposeDocumentCommand,
			CopyObjectCommand,
			CopyObjectURLCommand,
			CreateEFormCommand,
			DeleteObjectCommand,
			DisplayTasksCommand,
			ExecuteActionCommand,
			ImportStaticDocumentCommand,
			NavigateFirstCommand,
			NavigateLastCommand,
			NavigateNextCommand,
			NavigatePreviousCommand,
			PrintObjectCommand,
			PrintPreviewCommand,
			RefreshObjectCommand,
			SaveAndNewObjectCommand,
			SaveAndCloseObjectCommand,
			SaveObjectCommand,
			SendEmailCommand,
			ShowCollaborationThreadsCommand,
			SubscribeToAllChangesCommand,
			SubscriptionConfigurationCommand,
			ToggleFavoriteCommand,
			AddToPersionalPageCommand,
			DisplayAssociatedOnBaseFoldersCommand
		}

		/// <summary>
		/// The possible results of a client message box, exposed as the MessageBoxResult global variable.
		/// </summary>
		private enum MessageBoxResult
		{
			None = 0x00000000,
			OK = 0x00000001,
			Cancel = 0x00000002,
			Yes = 0x00000006,
			No = 0x00000007
		}

		/// <summary>
		/// The possible button sets of a client message box, exposed as the MessageBoxButton global variable.
		/// </summary>
		private enum MessageBoxButton
		{
			OK = 0x00000000,
			OKCancel = 0x00000001,
			YesNoCancel = 0x00000003,
			YesNo = 0x00000004
		}

		/// <summary>
		/// The possible images of a client message box.
		/// </summary>
		private enum MessageBoxImage
		{
			None = 0x00000000,
			Error = 0x00000001,
			Hand = 0x00000002,
			Stop = 0x00000003,
			Question = 0x00000004,
			Exclamation = 0x00000005,
			Warning = 0x00000006,
			Information = 0x00000007,
			Asterisk = 0x00000008
		}

		/// <summary>
		/// This Enumeration contains the different Mouse Button choices that are avaliable
		/// </summary>
		private enum MouseButtons
		{
			LEFT_MOUSE_BUTTON = 1,
			MIDDLE_MOUSE_BUTTON = 2,
			RIGHT_MOUSE_BUTTON = 3,
		}


		#endregion
		#region Private Methods

		/// <summary>
		/// Takes all the known static Enumerations classes and creates Object Literals in OnBase's Global Namespace
		/// </summary>
		protected static void WriteEnumerationAsJavaScriptObject(StringBuilder script, Type enumType, string jsObjectName = null)
		{
			const string defaultSpacer = "    ";

			// An enum's public fields are its named constants plus the instance field "value__"
			// that holds the underlying value, which is skipped below.
			FieldInfo[] enumTypeInfo = enumType.GetFields();

			//This will set up defualt spacing based on the "debug" property. If we are not debugging then the spacing will be an empty string.
			string lineBreak = (_isDebugging) ? Environment.NewLine : string.Empty;
			string spacer = (_isDebugging) ? defaultSpacer : string.Empty;

			//If the passed jsObjectName string param is null then use the enumType.Name as its reference.
			if (jsObjectName == null) jsObjectName = enumType.Name;
			// Writes the object onto window so the client can reach it by name, e.g.
			// "window.NavigateDirection={".
			script.AppendFormat("window.{0}=", jsObjectName).Append("{").AppendFormat("{0}", lineBreak);

			foreach (FieldInfo info in enumTypeInfo)
			{
				// "value__" is the enum's storage field, not a named member, so it must not appear
				// in the client object.
				if (!info.Name.Equals("value__"))
				{
					//Check the value type and assign it as a string or an int
					object enumTypeValue = info.GetRawConstantValue();
					// Int64 values are written quoted because a JavaScript number cannot hold
					// every 64-bit integer exactly. Int32 values are written bare, so
					// NavigateDirection gives "First:0,Previous:1,...".
					if (enumTypeValue is string || enumTypeValue is Int64)
						script.AppendFormat("{0}{1}:\"{2}\"", spacer, info.Name, info.GetRawConstantValue());
					else if (enumTypeValue is Int32)
						script.AppendFormat("{0}{1}:{2}", spacer, info.Name, info.GetRawConstantValue());
					else if (enumTypeValue == null)
						script.AppendFormat("{0}{1}", spacer, info.Name);
					else
						script.AppendFormat("{0}{1}:\"{2}\"", spacer, info.Name, info.GetRawConstantValue());

					// Puts commas between entries but none after the last, so the literal stays
					// valid JavaScript.
					if (enumTypeInfo.Last() != info) script.Append(',');
					script.AppendFormat("{0}", lineBreak);
				}
			}
			script.Append("};").AppendFormat("{0}", lineBreak);
		}

		/// <summary>
		/// Checks the system properties to see if we are using an encoding method that may encounter weirdness.
		/// </summary>
		protected static bool IsUnicodeDB(Session session)
		{
			// Returns false when no system properties exist for the session's data source.
			SystemProperties systemProperties = SystemProperties.GetSystemProperties(session.DataSourceName);
			if (systemProperties != null)
				return systemProperties.UseUnicode;

			return false;
		}

		#endregion
		#region Internal Methods

		/// <summary>
		/// This method will generate the all of the Global namespace Objects and constants that the client needs.
		/// Since most of the constants are staight enumerations and will never change, this method stores the value
		/// in a static cache to eliminate per-request expense.
		/// </summary>
		internal static string CreateScript(Session session, bool debug = false)
		{
			// When debug is true the cache is bypassed, so the script is rebuilt with line breaks
			// and indenting.
			string cachedScript;
			if (!debug && _configurationScripts.TryGetValue(session.DataSourceName ?? string.Empty, out cachedScript))
				return cachedScript;

			// Must be set before any Write call, because they read this static field for spacing.
			_isDebugging = debug;
			StringBuilder script = new StringBuilder();

			///All varibles taken from some sort of Enum need to be exposed on the client as global namespace variables.
			///So these constants NEED to stay in synch with the what the wvViewWriter.js is expecting.
			WriteEnumerationAsJavaScriptObject(script, typeof(ViewerType), null);
			// The order of these objects does not matter, but their names and members must match
			// what the client script expects.
			WriteEnumerationAsJavaScriptObject(script, typeof(ChildWindowEvent), null);
			WriteEnumerationAsJavaScriptObject(script, typeof(AccessRight), null);
			WriteEnumerationAsJavaScriptObject(script, typeof(ViewItemAttributeType), null);
			WriteEnumerationAsJavaScriptObject(script, typeof(DisplayDataContentType), null);
			WriteEnumerationAsJavaScriptObject(script, typeof(ViewItemType), null);
			WriteEnumerationAsJavaScriptObject(script, typeof(NavigateDirection), null);
			WriteEnumerationAsJavaScriptObject(script, typeof(ServiceProviderType), null);
			WriteEnumerationAsJavaScriptObject(script, typeof(ViewItemEventType), null);
			WriteEnumerationAsJavaScriptObject(script, typeof(DocumentViewType), null);
			WriteEnumerationAsJavaScriptObject(script, typeof(ViewerFeature), null);
			WriteEnumerationAsJavaScriptObject(script, typeof(ObjectEventType), null);
			WriteEnumerationAsJavaScriptObject(script, typeof(ObjectStatus), null);
			WriteEnumerationAsJavaScriptObject(script, typeof(Meldanix.WorkView.DataSetValueTypes), null);
			WriteEnumerationAsJavaScriptObject(script, typeof(ObjectViewerEnvironment), null);
			WriteEnumerationAsJavaScriptObject(script, typeof(Meldanix.WorkView.ObjectDisplaySourceType), "DisplayObjectType");
			WriteEnumerationAsJavaScriptObject(script, typeof(WorkViewClientTarget), null);
			WriteEnumerationAsJavaScriptObject(script, typeof(FolderType), null);
			WriteEnumerationAsJavaScriptObject(script, typeof(ViewerSavePrompt), null);
			WriteEnumerationAsJavaScriptObject(script, typeof(Meldanix.WorkView.ActionType), null);
			WriteEnumerationAsJavaScriptObject(script, typeof(UIActionType), null);
			WriteEnumerationAsJavaScriptObject(script, typeof(MouseButtons), null);
			WriteEnumerationAsJavaScriptObject(script, typeof(JsonQueryResultWriterColumnEnum), null);
			WriteEnumerationAsJavaScriptObject(script, typeof(Enumerations.BatchFilterOperationTypes), null);
			WriteEnumerationAsJavaScriptObject(script, typeof(Meldanix.WorkView.ItemType), null);
			WriteEnumerationAsJavaScriptObject(script, typeof(MessageBoxButton), null);
			script.Append("window.MessageBoxImage ={" +
							"None: \"None\"," +
							"Error: \"Error\"," +
							"Hand: \"Hand\"," +
							"Stop: \"Stop\"," +
							"Question: \"Question\"," +
							"Exclamation: \"Exclamation\"," +
							"Warning: \"Warning\", " +
							"Information: \"Information\", " +
							"Asterisk: \"Asterisk\"};");
			WriteEnumerationAsJavaScriptObject(script, typeof(MessageBoxResult), null);
			WriteEnumerationAsJavaScriptObject(script, typeof(ButtonMode), null);
			WriteEnumerationAsJavaScriptObject(script, typeof(ScriptScope), null);
			WriteEnumerationAsJavaScriptObject(script, typeof(Meldanix.WorkView.AttributeMaskFlags), null);
			WriteEnumerationAsJavaScriptObject(script, typeof(HttpStatusCode), null);
			WriteEnumerationAsJavaScriptObject(script, typeof(SortType), null);
			WriteEnumerationAsJavaScriptObject(script, typeof(Meldanix.WorkView.LookupFilterResult), null);
			WriteEnumerationAsJavaScriptObject(script, typeof(PaginationType), null);
			WriteEnumerationAsJavaScriptObject(script, typeof(Meldanix.WorkView.SaveObjectOption), null);
			WriteEnumerationAsJavaScriptObject(script, typeof(FilterSet), null);
			WriteEnumerationAsJavaScriptObject(script, typeof(FilterExecutionContext), null);
			WriteEnumerationAsJavaScriptObject(script, typeof(ResizableDirections), null);
			WriteEnumerationAsJavaScriptObject(script, typeof(ComponentDataPresenterBehaviors), null);

			//Write the attributeMask Data out.
			WriteAttributeMaskData(script, Meldanix.Common.Core.ServiceProvider.GetRequiredService<IAttributeMaskDefinitionProvider>().GetAttributeMaskDefinitionsWithStock(session.DataSourceName));

			// The client build is expected to strip the lines between these markers outside debug
			// builds.
			script.AppendLine("///#DEBUG");
			WriteEnumerationAsJavaScriptObject(script, typeof(ViewerDebugMessageType), null);
			script.AppendLine("///#ENDDEBUG");

			// The cache holds whatever this call built, including debug spacing when debug was
			// true.
			_configurationScript = script.ToString();
			_configurationScripts[session.DataSourceName ?? string.Empty] = _configurationScript;
			return _configurationScript;
		}

		/// <summary>
		/// Writes out the client AttributeMask data including mask Defintions.
		/// </summary>
		protected static void WriteAttributeMaskData(StringBuilder json, System.Collections.Generic.IEnumerable<Meldanix.WorkView.IAttributeMaskDefinition> definitions)
		{
			// Only the newline between mask entries changes with debug mode.
			string lineBreak = (_isDebugging) ? Environment.NewLine : String.Empty;

			// Creates $.mask.definitions when no mask plugin is loaded, so the assignments below
			// cannot fail.
			json.Append("if (!$.mask){ $.mask = { definitions : {}};}");

			foreach (Meldanix.WorkView.IAttributeMaskDefinition mask in definitions)
			{
				//First check if it's a system Mask since we don't need to serialize those
				if (Meldanix.Common.FlagUtility.IsFlagSet(mask.Flags, Meldanix.WorkView.AttributeMaskDefinitionFlags.NotNeededForJavaScript)) continue;

				//This is a workaround since our client uses the [] character to denote an optional character.
				string definition = mask.Match;
				// Masks stored as "[...]" lose their outer brackets here, because the client
				// treats [] as marking an optional character. Most masks are then re-wrapped as a
				// character class below, so "[0-9]" becomes "0-9" and is written back as "[0-9]".
				if (mask.Match.StartsWith("[", StringComparison.OrdinalIgnoreCase) &&
					mask.Match.EndsWith("]", StringComparison.OrdinalIgnoreCase))
				{
					// Removes exactly one character from each end; a Match of "[]" becomes an
					// empty string.
					definition = definition.Substring(1, definition.Length - 2);
				}

				//Line break is only preset if we are in debug mode.
				if (mask.ID == 5) //Currency Attribute Mask
					json.AppendFormat("$.mask.definitions[\"{0}\"] = \"{1}\";{2}",
										HttpUtility.JavaScriptStringEncode(mask.Placeholder),
										HttpUtility.JavaScriptStringEncode(definition.Replace("]", "\\]")),
										lineBreak);
				else
					json.AppendFormat("$.mask.definitions[\"{0}\"] = \"[{1}]\";{2}",
										HttpUtility.JavaScriptStringEncode(mask.Placeholder),
										HttpUtility.JavaScriptStringEncode(definition.Replace("]", "\\]")),
										lineBreak);
			}
		}

		#endregion
	}
}

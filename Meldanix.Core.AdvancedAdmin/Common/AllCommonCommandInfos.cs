namespace Meldanix.Core.AdvancedAdmin.Common
{
	using System.Collections.Generic;
	using Enums = Meldanix.Core.AdvancedAdmin.Common.Enumerations;
	using Strings = Meldanix.Localization.Strings;

	/// <summary>Class: complete list of all Command types</summary>
	public static class AllCommonCommandInfos
	{
		#region All Commands by CommandId

		/// <summary>Standard list of all CommandInfo, sorted by CommandId</summary>
		public static readonly CommonCommandInfoCollection ById =
			new CommonCommandInfoCollection(new List<CommandIdentity>
			{
				// Help
				new CommandIdentity(Enums.CommandId.Help,  "help", Strings.GetString("STR_USS_COMMAND_HELP")),

				// Service
				new CommandIdentity(Enums.CommandId.Create,                "create",      Strings.GetString("STR_USS_COMMAND_CREATE")),
				new CommandIdentity(Enums.CommandId.CreateServiceOnly,     "createso",    Strings.GetString("STR_USS_COMMAND_CREATESO")),
				new CommandIdentity(Enums.CommandId.CreateDataEntriesOnly, "createdo",    Strings.GetString("STR_USS_COMMAND_CREATEDO")),

				new CommandIdentity(Enums.CommandId.Delete,                "delete",      Strings.GetString("STR_USS_COMMAND_DELETE")),
				new CommandIdentity(Enums.CommandId.DeleteServiceOnly,     "deleteso",    Strings.GetString("STR_USS_COMMAND_DELETESO")),
				new CommandIdentity(Enums.CommandId.DeleteDataEntriesOnly, "deletedo",    Strings.GetString("STR_USS_COMMAND_DELETEDO")),

				new CommandIdentity(Enums.CommandId.Update,                "update",      Strings.GetString("STR_USS_COMMAND_UPDATE")),

				new CommandIdentity(Enums.CommandId.DeleteAll,             "deleteall",   Strings.GetString("STR_USS_COMMAND_DELETEALL")),
				new CommandIdentity(Enums.CommandId.UndeleteAll,           "undeleteall", Strings.GetString("STR_USS_COMMAND_UNDELETEALL")),

				new CommandIdentity(Enums.CommandId.Show,                  "show",        Strings.GetString("STR_DEP_COMMAND_SHOW")),
				new CommandIdentity(Enums.CommandId.ShowAll,               "showall",     Strings.GetString("STR_USS_COMMAND_SHOWALL")),

				new CommandIdentity(Enums.CommandId.Script,                "script",      Strings.GetString("STR_DEP_COMMAND_SCRIPT")),
				new CommandIdentity(Enums.CommandId.ScriptAll,             "scriptall",   Strings.GetString("STR_USS_COMMAND_SCRIPTALL")),

				// Connect
				new CommandIdentity(Enums.CommandId.CreateConnect, "createconnect",   Strings.GetString("STR_USS_COMMAND_CREATECONNECT")),
				new CommandIdentity(Enums.CommandId.DeleteConnect, "deleteconnect",   Strings.GetString("STR_USS_COMMAND_DELETECONNECT")),
				new CommandIdentity(Enums.CommandId.UpdateConnect, "updateconnect",   Strings.GetString("STR_USS_COMMAND_UPDATECONNECT")),
				new CommandIdentity(Enums.CommandId.TestConnect,   "testconnect",     Strings.GetString("STR_USS_COMMAND_TESTCONNECT")),
				new CommandIdentity(Enums.CommandId.ShowConnects,  "showconnects",    Strings.GetString("STR_USS_COMMAND_SHOWCONNECTS")),
				new CommandIdentity(Enums.CommandId.ScriptConnects,"scriptconnects",  Strings.GetString("STR_USS_COMMAND_SCRIPTCONNECTS")),
				new CommandIdentity(Enums.CommandId.ProtectConnects,"protectconnects",Strings.GetString("STR_USS_COMMAND_PROTECTCONNECTS"))
			});

		#endregion
	}
}

using System;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DigitalSignatures.Actions
{
	/// <summary>
	/// The value 8 is skipped, so IncludeAutoNameString is bit 16. Keyword | IncludeAutoNameString
	/// is 17.
	/// </summary>
	[Flags]
	public enum SendToSecurePackageActionFlags
	{
		Keyword = 1,
		Property = 2,
		Constant = 4,
		IncludeAutoNameString = 16,

		// Names the callers use; no caller or data shows their numbers, so they take unused ones.
		SaveToFileFromConstant = 0x8,
		SaveToFileFromKeyword = 0x20,
		SaveToFileFromProperty = 0x40,
		SignOnSend = 0x80,
	}
}

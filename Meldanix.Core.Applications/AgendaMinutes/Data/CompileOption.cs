/*
 * Wraps one compile option row, exposing its number, level, option kind and value, and loads the
 * options that apply to a meeting by asking the module service, which returns them as a
 * CompileOptionList.
 */
using Meldanix.Core.Applications.AgendaMinutes.Services;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
	public class CompileOption : DataObjectContainer<amcompile>
	{
		public long ID
		{
			get { return dataObject.amcompilenum; }
			set { dataObject.amcompilenum = value; }
		}

		public long ItemLevel
		{
			get { return dataObject.amcompilelevel; }
			set { dataObject.amcompilelevel = value; }
		}

		public long OptionType
		{
			get { return dataObject.amcompileitem; }
			set { dataObject.amcompileitem = value; }
		}

		public long Value
		{
			get { return dataObject.amcompilevalue; }
			set { dataObject.amcompilevalue = value; }
		}

		public CompileOption()
		{
		}

		public CompileOption(amcompile compileOption)
		{
			dataObject = compileOption;
		}
		
		/// <summary>
		/// Options are loaded per meeting through the module service, not a data-access class.
		/// </summary>
		public static CompileOptionList GetCompileOptions(Session session, long meetingID)
		{
			Services.Module module = new Services.Module(session);
			
			return module.GetCompileOptions(meetingID);
		}
	}
}

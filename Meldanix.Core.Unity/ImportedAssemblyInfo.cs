using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Unity
{
	internal class ImportedAssemblyInfo : AssemblyInfo
	{
		private IList<AssemblyData> _assemblyDataList = new List<AssemblyData>();

		internal ImportedAssemblyInfo(unityassemblyinfo unityassemblyinfo, List<unityassemblydata> unityassemblydata)
		{
			DataObject = unityassemblyinfo; 
			foreach (var assemblyData in unityassemblydata)
			{
				_assemblyDataList.Add(new AssemblyData(assemblyData));
			}
		}

		public override void GetDataBytes(Session session, out List<byte[]> dllFragments, 
			out List<byte[]> pdbFragments, out List<byte[]> xmlDocFragments) 
		{
			AssemblyDataDataAccess.GetDataBytes(_assemblyDataList, out dllFragments, out pdbFragments, out xmlDocFragments);
		}
	}
}

using System.Collections.Generic;

namespace DwgGrillTool
{
	/// <summary>
	/// A cabinet as it is exported: its name and its component types with their counts.
	/// </summary>
	public class ExportCabInfo
	{
		public string sCabName = "";
		public List<ExportBomInfo> bomList = new List<ExportBomInfo> ();
	}

	public class ExportBomInfo
	{
		public string sBomType = "";
		public int num = 0;
	}
}

/*
 * Groups one cab's name texts with its pdListInfo entries. extents stays at default(Extents3d)
 * until it is filled from member texts, and ReadTmpData tests that default to detect an unset box.
 */
using System.Collections.Generic;
using Teigha.Runtime;
using Teigha.Geometry;
using Teigha.GraphicsInterface;
using Teigha.DatabaseServices;
using Teigha.GraphicsSystem;
using System.Windows.Forms;
namespace DwgGrillTool
{
	public class cabInfo
	{
		public string CurrentLayout;
		public string sName = "";
		public List<textInfo> cabNameTextList = new List<textInfo> ();
		public Extents3d extents = default(Extents3d);
		public List<pdListInfo> pdListInfoArray = new List<pdListInfo> ();
	}
}

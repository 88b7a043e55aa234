/*
 * An entry under a cabInfo with a Type, two ints num and oldNum, a Flag and its pdBomInfo groups;
 * cab links back to the owner, and DataHelper saves every field.
 */
using System;
using Teigha.Runtime;
using Teigha.Geometry;
using Teigha.GraphicsInterface;
using Teigha.DatabaseServices;
using Teigha.GraphicsSystem;
using System.Windows.Forms;
using System.Collections.Generic;
namespace DwgGrillTool
{
	public class pdListInfo
	{
		public string Type = "";
		public int num = 0;
		public bool isBom = false;
		public int Flag = 0;
		public List<pdBomInfo> bomArray = new List<pdBomInfo> ();
		public cabInfo cab = null;
		public int oldNum = 0;
	}
}

/*
 * Holds a Type string, an isBom flag and the texts grouped under it, with extents covering them
 * once ReadTmpData has grown it from the first text onward.
 */
using System;
using System.Collections.Generic;
using Teigha.Runtime;
using Teigha.Geometry;
using Teigha.GraphicsInterface;
using Teigha.DatabaseServices;
using Teigha.GraphicsSystem;
using System.Windows.Forms;
namespace DwgGrillTool
{
	public class pdBomInfo
	{
		public string Type = "";
		public List<textInfo> txtList = new List<textInfo> ();
		public Extents3d extents = default(Extents3d);
		public bool isBom = false;
	}
}

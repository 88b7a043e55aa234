/*
 * One text from the drawing with its string values, bounds, ObjectId, handle and 2D point. handle
 * is the key DataHelper matches on, and bom, pdInfo and cab link it to its groups.
 */
using Teigha.Runtime;
using Teigha.Geometry;
using Teigha.GraphicsInterface;
using Teigha.DatabaseServices;
using Teigha.GraphicsSystem;
using System.Windows.Forms;
namespace DwgGrillTool
{
	public class textInfo
	{
		public string sText;
		public string sVal;
		public Extents3d extents;
		public ObjectId ID;
		public string handle;
		public Point2d point;
		public pdBomInfo bom = null;
		public pdListInfo pdInfo = null;
		public cabInfo cab = null;
		public TxtType txtType = TxtType.UNUSED;
	}
}

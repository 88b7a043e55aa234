using System.IO;
using Teigha.DatabaseServices;

namespace DwgGrillTool
{
	/// <summary>
	/// Host services of the drawing engine: a file such as a plot style table is found as given or
	/// beside the drawing, otherwise the answer is an empty string.
	/// </summary>
	public class HostAppServ : HostApplicationServices
	{
		public HostAppServ (Teigha.Runtime.Services services)
		{
		}

		public override string FindFile (string fileName, Database database, FindFileHint hint)
		{
			if (File.Exists (fileName)) {
				return fileName;
			}
			if (database != null && !string.IsNullOrEmpty (database.Filename)) {
				string besideDrawing = Path.Combine (Path.GetDirectoryName (database.Filename), Path.GetFileName (fileName));
				if (File.Exists (besideDrawing)) {
					return besideDrawing;
				}
			}
			return "";
		}
	}
}

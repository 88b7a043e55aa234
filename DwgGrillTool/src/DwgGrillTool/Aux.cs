using System;
using Teigha.Runtime;
using Teigha.Geometry;
using Teigha.GraphicsInterface;
using Teigha.DatabaseServices;
using Teigha.GraphicsSystem;
namespace DwgGrillTool
{
	internal class Aux
	{
		/// <summary>
		/// Returns the viewport that drawing should use: in model space (TileMode true) the
		/// database's current viewport record, otherwise the current viewport of the active
		/// paper-space layout.
		/// </summary>
		public static ObjectId active_viewport_id (Database database)
		{
			bool flag1 = !database.TileMode;
			if (!flag1) {
				return database.CurrentViewportTableRecordId;
			} else {
				// The block record is opened only to reach its layout; both are disposed in the
				// finally blocks even when the cast or lookup throws.
				BlockTableRecord blockTableRecord = (BlockTableRecord)(database.CurrentSpaceId.GetObject (OpenMode.ForRead));
				try {
					Layout layout = (Layout)(blockTableRecord.LayoutId.GetObject (Teigha.DatabaseServices.OpenMode.ForRead));
					try {
						return layout.CurrentViewportId;
					} finally {
						bool flag3 = layout != null;
						if (flag3) {
							((IDisposable)layout).Dispose ();
						}
					}
				} finally {
					bool flag2 = blockTableRecord != null;
					if (flag2) {
						((IDisposable)blockTableRecord).Dispose ();
					}
				}
			}
		}
		/// <summary>
		/// Loads the layout's plot style table into the context only when styles are switched on
		/// for the current mode: plot styles when generating a plot, shown styles otherwise.
		/// </summary>
		public static void preparePlotstyles (Database database, ContextForDbDatabase ctx)
		{
			BlockTableRecord blockTableRecord = (BlockTableRecord)(database.CurrentSpaceId.GetObject (OpenMode.ForRead));
			try {
				Layout layout = (Layout)(blockTableRecord.LayoutId.GetObject (OpenMode.ForRead));
				try {
					bool flag1 = ctx.IsPlotGeneration ? layout.PlotPlotStyles : layout.ShowPlotStyles;
					if (flag1) {
						string currentStyleSheet = layout.CurrentStyleSheet;
						// An empty style sheet name or a file that FindFile cannot resolve leaves
						// the context without a style table instead of failing.
						bool flag2 = currentStyleSheet.Length > 0;
						if (flag2) {
							string text = ((HostAppServ)HostApplicationServices.Current).FindFile (currentStyleSheet, database, FindFileHint.Default);
							bool flag3 = text.Length > 0;
							if (flag3) {
								FileStreamBuf fileStreamBuf = new FileStreamBuf (text);
								try {
									ctx.LoadPlotStyleTable (fileStreamBuf);
								} finally {
									bool flag4 = fileStreamBuf != null;
									if (flag4) {
										((IDisposable)fileStreamBuf).Dispose ();
									}
								}
							}
						}
					}
				} finally {
					bool flag5 = layout != null;
					if (flag5) {
						((IDisposable)layout).Dispose ();
					}
				}
			} finally {
				bool flag6 = blockTableRecord != null;
				if (flag6) {
					((IDisposable)blockTableRecord).Dispose ();
				}
			}
		}
	}
}

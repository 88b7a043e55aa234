/*
 * Reads layout settings of a Teigha drawing database: which viewport is current, and which plot
 * style table a rendering context should load. Both methods open the current space's block record
 * and its layout read-only and dispose them in finally blocks.
 */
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
		public static ObjectId active_viewport_id (Database database)
		{
			// In tiled model space the database's current viewport record is the answer; in a
			// layout, the layout's own current viewport is.
			if (database.TileMode) {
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
						if (layout != null) {
							layout.Dispose ();
						}
					}
				} finally {
					if (blockTableRecord != null) {
						blockTableRecord.Dispose ();
					}
				}
			}
		}
		public static void preparePlotstyles (Database database, ContextForDbDatabase ctx)
		{
			BlockTableRecord blockTableRecord = (BlockTableRecord)(database.CurrentSpaceId.GetObject (OpenMode.ForRead));
			try {
				Layout layout = (Layout)(blockTableRecord.LayoutId.GetObject (OpenMode.ForRead));
				try {
					// Plot generation follows the layout's plot flag and on-screen display follows
					// its show flag. An empty style-sheet name or an empty FindFile result loads
					// nothing.
					if (ctx.IsPlotGeneration ? layout.PlotPlotStyles : layout.ShowPlotStyles) {
						string currentStyleSheet = layout.CurrentStyleSheet;
						if (currentStyleSheet.Length > 0) {
							string text = HostApplicationServices.Current.FindFile (currentStyleSheet, database, FindFileHint.Default);
							if (text.Length > 0) {
								FileStreamBuf fileStreamBuf = new FileStreamBuf (text);
								try {
									ctx.LoadPlotStyleTable (fileStreamBuf);
								} finally {
									if (fileStreamBuf != null) {
										fileStreamBuf.Dispose ();
									}
								}
							}
						}
					}
				} finally {
					if (layout != null) {
						layout.Dispose ();
					}
				}
			} finally {
				if (blockTableRecord != null) {
					blockTableRecord.Dispose ();
				}
			}
		}
	}
}

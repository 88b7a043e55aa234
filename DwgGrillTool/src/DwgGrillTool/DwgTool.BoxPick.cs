/*
 * Drives mouse navigation and box picking on the drawing panel. Points move between world
 * coordinates and panel pixels through the active view's world-to-device matrix, and that
 * conversion also serves zooming to a box or to the whole layout and panning by drag. On left
 * release the box's world corners go to textsInBox. Then a pending zoom or the pick mode in
 * iPickFlag (1, 2 or 3) decides whether the labels become a new cabinet, components of the
 * selected cabinet, or a replacement cabinet name. After each of these, updateCabExtents
 * recomputes the cabinet's enclosing box.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace DwgGrillTool
{
    public partial class DwgTool : Form
    {
        private void DwgTool_Load(object sender, EventArgs e)
        {
            cur_hand = Cursors.Hand;
            cur_cab = Cursors.Cross;
            cur_bom = Cursors.UpArrow;
            cur_sel = Cursors.Cross;
            // The double-click hint follows the mouse over the placeholder and opens a drawing too.
            picDbl.Image = Properties.Resources.dblClick;
            picDbl.SizeMode = PictureBoxSizeMode.AutoSize;
            picDbl.Visible = false;
            picDbl.DoubleClick += new EventHandler(openDrawingPicture_DoubleClick);
            // Adding the hint as a child of the placeholder makes its position relative to the
            // placeholder and draws it above it.
            openDrawingPicture.Controls.Add(picDbl);
            labelTitle.Text = "";
            label1.Text = "提示：双击图纸区域可以打开CAD图纸。";
        }

        /// <summary>
        /// World point to panel pixels through the active view.
        /// </summary>
        private Point3d toWorldToEye(Point3d wcsPt)
        {
            // Each helper fetches the active view on its own and disposes that wrapper when done.
            using (Teigha.GraphicsSystem.View v = helperDevice.ActiveView)
            {
                return wcsPt.TransformBy(v.WorldToDeviceMatrix);
            }
        }

        /// <summary>
        /// Panel pixels to the world point under them.
        /// </summary>
        private Point3d toEyeToWorld(int x, int y)
        {
            using (Teigha.GraphicsSystem.View v = helperDevice.ActiveView)
            {
                // The inverse of the same matrix used by toWorldToEye maps a pixel back to world
                // space, with pixel depth taken as 0.
                return new Point3d(x, y, 0.0).TransformBy(v.WorldToDeviceMatrix.Inverse());
            }
        }

        /// <summary>
        /// Fits the world box spanned by the two corners, in any order, into the panel.
        /// </summary>
        private void ZoomWindow(Point3d pt1, Point3d pt2)
        {
            using (Teigha.GraphicsSystem.View v = helperDevice.ActiveView)
            {
                // Corners are normalised to min and max per axis: (10,50) and (40,20) become
                // (10,20) and (40,50).
                v.ZoomExtents(new Point3d(Math.Min(pt1.X, pt2.X), Math.Min(pt1.Y, pt2.Y), 0.0),
                    new Point3d(Math.Max(pt1.X, pt2.X), Math.Max(pt1.Y, pt2.Y), 0.0));
            }
        }

        /// <summary>
        /// Fits the whole drawing of the current layout into the panel.
        /// </summary>
        private void fullscreen()
        {
            if (helperDevice == null) return;
            // TileMode true means model space, whose extents are Extmin/Extmax; a paper layout
            // uses Pextmin/Pextmax.
            if (database.TileMode)
                ZoomWindow(database.Extmin, database.Extmax);
            else
                ZoomWindow(database.Pextmin, database.Pextmax);
            // Zooming changes only the view; the panel must be repainted to show it.
            paintPanel1();
        }

        private void panel1_MouseMove(object sender, MouseEventArgs e)
        {
            if (helperDevice != null)
            {
                if (isPan && (e.Button == MouseButtons.Left || e.Button == MouseButtons.Middle))
                {
                    using (Teigha.GraphicsSystem.View v = helperDevice.ActiveView)
                    {
                        // The delta is measured from the previous move event, so each event pans
                        // only the distance moved since the last one.
                        dollyEx(v, e.X - mouseX, e.Y - mouseY);
                    }
                    paintPanel1();
                }
                else if (isSelectRect)
                {
                    endSelPoint = toEyeToWorld(e.X, e.Y);
                    // The flag is set before the repaint, so that repaint knows a box is being
                    // dragged.
                    bPaintRect = true;
                    paintPanel1();
                }
            }
            // Updated on every move, even without a device, so the next pan delta starts from the
            // current position.
            mouseX = e.X;
            mouseY = e.Y;
        }

        private void panel1_MouseUp(object sender, MouseEventArgs e)
        {
            mouseX = e.X;
            mouseY = e.Y;
            // Releasing any button ends panning.
            isPan = false;
            if (e.Button == MouseButtons.Left && isSelectRect && helperDevice != null)
            {
                endSelPoint = toEyeToWorld(e.X, e.Y);
                bPaintRect = false;
                isSelectRect = false;
                // A pending zoom box wins over every pick mode; afterwards both zoom flags are
                // reset and picking stops.
                if (bSelZoom || bZoomWindow == 0)
                {
                    SelZoom(startSelPoint, endSelPoint);
                    bSelZoom = false;
                    bZoomWindow = -1;
                    stopPick();
                }
                else if (iPickFlag == 1)
                {
                    pickCab(textsInBox(startSelPoint, endSelPoint));
                }
                else if (iPickFlag == 2)
                {
                    // A set, so a label caught twice counts once; extents are recomputed and saved
                    // only when getBom reports true.
                    HashSet<int> ids = new HashSet<int>();
                    foreach (textInfo t in textsInBox(startSelPoint, endSelPoint))
                    {
                        ids.Add(int.Parse(t.ID.ToString()));
                    }
                    if (ids.Count > 0 && getBom(ids))
                    {
                        // Assumes the selected tree node carries the cabinet that components are
                        // being picked for.
                        updateCabExtents((cabInfo)advTree1.SelectedNode.Tag);
                        SaveTmpData();
                    }
                }
                else if (iPickFlag == 3)
                {
                    pickCabName(textsInBox(startSelPoint, endSelPoint));
                }
                paintPanel1();
            }
            else if (e.Button == MouseButtons.Right)
            {
                // In component mode, when picking is paused and no zoom is pending, right release
                // resumes picking. Otherwise any active mode or zoom is ended.
                if (iPickFlag == 2 && !isPickBom && !bSelZoom)
                {
                    startPick();
                }
                else if (iPickFlag != 0 || bSelZoom)
                {
                    bSelZoom = false;
                    stopPick();
                }
                else if (Math.Abs(e.X - downX) <= 2 && Math.Abs(e.Y - downY) <= 2)
                {
                    drawingMenu.Show(panel1, e.Location);
                }
            }
        }

        /// <summary>
        /// The drawing's labels of the current layout whose centre lies inside the box, by the area
        /// rule of DbDumper (upper-left and lower-right corners, borders left out), in pdSort order.
        /// </summary>
        private List<textInfo> textsInBox(Point3d pt1, Point3d pt2)
        {
            List<textInfo> result = new List<textInfo>();
            DbDumper box = new DbDumper();
            // The corners are passed as upper-left (min X, max Y) and lower-right (max X, min Y),
            // whichever order they were dragged in.
            box.dumpBlocks(database, new Point3d(Math.Min(pt1.X, pt2.X), Math.Max(pt1.Y, pt2.Y), 0.0),
                new Point3d(Math.Max(pt1.X, pt2.X), Math.Min(pt1.Y, pt2.Y), 0.0));
            string space;
            using (BlockTableRecord btr = (BlockTableRecord)database.CurrentSpaceId.GetObject(OpenMode.ForRead))
            {
                space = btr.Name;
            }
            foreach (textInfo t in box.textArray)
            {
                using (Entity ent = (Entity)t.ID.GetObject(OpenMode.ForRead))
                {
                    // Labels owned by another layout's block are skipped.
                    if (ent.BlockName != space) continue;
                }
                // The matching object from the main dumper's list is returned, not the box's copy,
                // so type and cabinet changes stick to the shared labels. Labels absent there are
                // dropped.
                textInfo text = dumper.textArray.Find(x => x.ID == t.ID);
                if (text != null) result.Add(text);
            }
            return result;
        }

        /// <summary>
        /// The unused labels picked become a new cabinet's name; a name another cabinet has is
        /// refused. Component picking for the new cabinet follows.
        /// </summary>
        private void pickCab(List<textInfo> picked)
        {
            // Only unused labels count; if none remain, the pick does nothing and shows no
            // message.
            picked.RemoveAll(t => t.txtType != TxtType.UNUSED);
            if (picked.Count == 0) return;
            string name = labelValues(picked);
            // Uniqueness is checked on the joined string, so labels "A" and "B" clash with a
            // single label "A B".
            foreach (cabInfo c in cabList)
            {
                if (c.sName == name)
                {
                    MessageBox.Show("柜名不能重名！", "示例CAD扒图", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
            }
            cabInfo cab = new cabInfo();
            cab.sName = name;
            cab.CurrentLayout = tabControl1.SelectedTab.Text;
            foreach (textInfo t in picked)
            {
                t.txtType = TxtType.CABNAME;
                t.cab = cab;
                cab.cabNameTextList.Add(t);
            }
            updateCabExtents(cab);
            cabList.Add(cab);
            DevComponents.AdvTree.Node node = new DevComponents.AdvTree.Node(name);
            node.Tag = cab;
            node.ImageIndex = 1;
            advTree1.Nodes[0].Nodes.Add(node);
            advTree1.ExpandAll();
            advTree1.SelectedNode = node;
            UpdateList();
            // Switches to component mode with picking paused; the next right release resumes it,
            // as the mouse-up handler shows.
            iPickFlag = 2;
            isPickBom = false;
            panel1.Cursor = cur_bom;
            label1.Text = "提示：屏柜拾取成功，请拾取元件。点右键拾取新屏柜。";
            SaveTmpData();
        }

        /// <summary>
        /// The labels picked become the name of the cabinet being re-picked; its old name labels go
        /// back to unused.
        /// </summary>
        private void pickCabName(List<textInfo> picked)
        {
            // A label is dropped only if it is both in use and not owned by newTmpCab.
            picked.RemoveAll(t => t.txtType != TxtType.UNUSED && t.cab != newTmpCab);
            if (picked.Count == 0 || curNode == null) return;
            cabInfo cab = (cabInfo)curNode.Tag;
            // The old labels are reset first. A label that is in both the old list and the pick
            // therefore ends up as a name label.
            foreach (textInfo t in oldTextList)
            {
                t.txtType = TxtType.UNUSED;
                t.cab = null;
            }
            cab.cabNameTextList.Clear();
            foreach (textInfo t in picked)
            {
                t.txtType = TxtType.CABNAME;
                t.cab = cab;
                cab.cabNameTextList.Add(t);
            }
            cab.sName = labelValues(picked);
            curNode.Text = cab.sName;
            updateCabExtents(cab);
            // Clearing the re-pick state ends this mode before stopPick runs.
            newTmpCab = null;
            oldTextList.Clear();
            curNode = null;
            SaveTmpData();
            stopPick();
        }

        /// <summary>
        /// A cabinet's name: its labels' values in order, joined by spaces.
        /// </summary>
        private static string labelValues(List<textInfo> labels)
        {
            // Trim strips only the ends: values "1#" and "" join to "1# ", which becomes "1#".
            return string.Join(" ", labels.ConvertAll(t => t.sVal)).Trim();
        }

        /// <summary>
        /// A cabinet's extents enclose its name labels and all its component labels; the drawing
        /// menu finds the cabinet under the click by them.
        /// </summary>
        private static void updateCabExtents(cabInfo cab)
        {
            List<Extents3d> all = new List<Extents3d>();
            foreach (textInfo t in cab.cabNameTextList) all.Add(t.extents);
            foreach (pdListInfo pd in cab.pdListInfoArray)
                foreach (pdBomInfo bom in pd.bomArray) all.Add(bom.extents);
            // The first extents seed the box and later ones widen it; a cabinet with no labels
            // keeps a freshly constructed Extents3d.
            cab.extents = new Extents3d();
            for (int i = 0; i < all.Count; i++)
            {
                if (i == 0) cab.extents = all[i];
                else cab.extents.AddExtents(all[i]);
            }
        }
    }
}

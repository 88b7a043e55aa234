/*
 * Handles the form's UI events for picking cabinets and their component entries from a drawing,
 * showing them in a tree and a grid, outlining their extents on panel1, and exporting them. The
 * data is a hierarchy held in cabList: each cabInfo owns pdListInfoArray, each pdListInfo owns
 * bomArray, and each pdBomInfo owns txtList of textInfo items that point back to their owners.
 * Level-1 tree nodes carry a cabInfo in Tag and grid rows carry a pdListInfo in Tag, so handlers
 * reach the data through those tags. Edits are followed by SaveTmpData, and InitTmpData reloads
 * the saved data and rebuilds the tree, grid and overlay. Export runs on a worker thread while the
 * main controls stay disabled.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.OleDb;
using System.Threading;

using NPOI.HPSF;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.POIFS.FileSystem;
using NPOI.Util;

using Microsoft.Win32; //注册表操作空间

using log4net;

using Teigha.DatabaseServices;
using TTexception = Teigha.Runtime.Exception;

namespace DwgGrillTool
{
    public partial class DwgTool : Form
    {
        /// <summary>
        /// Deletes the entry behind each selected grid row from its cabinet. If a cabinet node is
        /// selected, it then rebuilds that cabinet's highlight box from what remains and saves the
        /// temporary data.
        /// </summary>
        private void deleteComponentsItem_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in dataGridView1.SelectedRows)
            {
                // The row Tag must hold the pdListInfo that was stored when the row was added, as
                // in InitPaintPanel. The entry reaches its cabinet through pdInfo.cab.
                pdListInfo pdInfo = (pdListInfo)row.Tag;
                cabInfo cab = pdInfo.cab;

                foreach (pdBomInfo bInfo in pdInfo.bomArray)
                {
                    // Clears every back-link on each text and marks it UNUSED, so no text still
                    // refers to the entry being removed.
                    foreach (textInfo txt in bInfo.txtList)
                    {
                        txt.bom = null;
                        txt.cab = null;
                        txt.pdInfo = null;
                        txt.txtType = TxtType.UNUSED;
                    }
                    bInfo.txtList.Clear();
                }
                pdInfo.bomArray.Clear();
                // Only the cabinet's list is changed here; the loop walks the grid's selected
                // rows, so removing from pdListInfoArray does not disturb it.
                cab.pdListInfoArray.Remove(pdInfo);
            }
            UpdateList();

            if (advTree1.SelectedNode.Level == 1)
            {
                cabInfo cab = (cabInfo)advTree1.SelectedNode.Tag;

                if (cab.pdListInfoArray.Count > 0)
                {
                    Extents3d ext = new Extents3d();

                    // bInit makes the first extents found the starting box. Merging into a default
                    // Extents3d would also stretch the box to take in its zero corner points. For
                    // example, a name text at X 100..120, Y 50..60 and a component at X 90..130, Y
                    // 10..40 give X 90..130, Y 10..60.
                    bool bInit = false;
                    foreach (textInfo info in cab.cabNameTextList)
                    {
                        if (!bInit)
                        {
                            bInit = true;
                            ext = info.extents;
                        }
                        else
                        {
                            ext.AddExtents(info.extents);
                        }
                    }

                    foreach (pdListInfo info in cab.pdListInfoArray)
                    {
                        foreach (pdBomInfo bInfo in info.bomArray)
                        {
                            if (!bInit)
                            {
                                ext = bInfo.extents;
                                bInit = true;
                            }
                            else
                            {
                                ext.AddExtents(bInfo.extents);
                            }
                        }
                    }

                    // selectCabExt keeps the combined box so it outlasts this handler.
                    selectCabExt = ext;
                    showSelectBom(ext);
                }
            }

            // Saved after the tree and grid reflect the removal, so the stored data matches what
            // is shown.
            SaveTmpData();
        }

        /// <summary>
        /// Forwards to the title panel handler, so presses on the title label are handled the same
        /// way as presses on the panel.
        /// </summary>
        private void labelTitle_MouseDown(object sender, MouseEventArgs e)
        {
            titlePanel_MouseDown(sender, e);
        }

        private void labelTitle_MouseMove(object sender, MouseEventArgs e)
        {
            titlePanel_MouseMove(sender, e);
        }

        /// <summary>
        /// The logo forwards to the title panel handlers in the same way as the title label.
        /// </summary>
        private void logoPicture_MouseDown(object sender, MouseEventArgs e)
        {
            titlePanel_MouseDown(sender, e);
        }

        private void logoPicture_MouseMove(object sender, MouseEventArgs e)
        {
            titlePanel_MouseMove(sender, e);
        }


        /// <summary>
        /// Renames a cabinet after its tree cell is edited. Another cabinet with exactly the same
        /// name (case-sensitive string equality) cancels the edit with a message. The cabinet being
        /// edited is skipped by reference, so keeping its own name is allowed.
        /// </summary>
        private void advTree1_AfterCellEdit(object sender, DevComponents.AdvTree.CellEditEventArgs e)
        {
            // BeforeCellEdit cancels edits on any node that is not level 1, so the edited cell's
            // node Tag is a cabInfo here.
            cabInfo preCab = (cabInfo)e.Cell.Parent.Tag;

            foreach (cabInfo cab in cabList)
            {
                if (cab == preCab)
                {
                    continue;
                }

                if (cab.sName == e.NewText)
                {
                    MessageBox.Show("柜名不能重名！", "示例CAD扒图", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    e.Cancel = true;
                    break;
                }
            }

            // The name is stored and saved only when no clash cancelled the edit.
            if (preCab != null && !e.Cancel)
            {
                preCab.sName = e.NewText;
                SaveTmpData();
            }
        }

        /// <summary>
        /// Level 0 is the root: selecting it empties the grid, stops any pick in progress when a
        /// drawing is loaded, and clears the stored cabinet box. Level 1 is a cabinet: its entries
        /// are listed and its combined box is highlighted.
        /// </summary>
        private void advTree1_AfterNodeSelect(object sender, DevComponents.AdvTree.AdvTreeNodeEventArgs e)
        {
            if (advTree1.SelectedNode == null) return;

            if (advTree1.SelectedNode.Level == 0)
            {
                dataGridView1.Rows.Clear();

                if (database != null)
                    stopPick();

                selectCabExt = new Extents3d();
            }

            // While panel1 has focus the handler stops here, so the grid selection, selectBom and
            // the highlight are left as they are.
            if (panel1.Focused) return;

            if (dataGridView1.SelectedRows.Count > 0)
            {
                selectBom.Clear();
                foreach (DataGridViewRow row in dataGridView1.SelectedRows)
                {
                    row.Selected = false;
                }
            }

            if (advTree1.SelectedNode.Level == 1)
            {
                // Ends any open cell edit before UpdateList runs, so a pending value in the grid
                // is not left uncommitted.
                dataGridView1.EndEdit();

                UpdateList();

                cabInfo cab = (cabInfo)advTree1.SelectedNode.Tag;

                if (cab.pdListInfoArray.Count > 0)
                {
                    Extents3d ext = new Extents3d();

                    bool bInit = false;
                    foreach (textInfo info in cab.cabNameTextList)
                    {
                        if (!bInit)
                        {
                            bInit = true;
                            ext = info.extents;
                        }
                        else
                        {
                            ext.AddExtents(info.extents);
                        }
                    }

                    foreach (pdListInfo info in cab.pdListInfoArray)
                    {
                        foreach (pdBomInfo bInfo in info.bomArray)
                        {
                            if (!bInit)
                            {
                                ext = bInfo.extents;
                                bInit = true;
                            }
                            else
                            {
                                ext.AddExtents(bInfo.extents);
                            }
                        }
                    }

                    // If the merged box still equals the default value, the outline is turned off
                    // and panel1 is repainted instead of zooming to an empty box.
                    if (ext == default(Extents3d))
                    {
                        bShowCabExt = false;
                        panel1.Invalidate();
                        return;
                    }

                    selectCabExt = ext;
                    bShowCabExt = true;
                    showSelectBom(ext);
                }
            }
        }

        /// <summary>
        /// Pressing on a cabinet node brings up the tab whose text equals the cabinet's
        /// CurrentLayout. If no tab matches, the current tab stays.
        /// </summary>
        private void advTree1_NodeMouseDown(object sender, DevComponents.AdvTree.TreeNodeMouseEventArgs e)
        {
            if (e.Node.Level == 1)
            {
                cabInfo cab = (cabInfo)e.Node.Tag;
                if (cab.CurrentLayout != tabControl1.SelectedTab.Text)
                {
                    foreach (TabPage page in tabControl1.TabPages)
                    {
                        if (page.Text == cab.CurrentLayout)
                        {
                            tabControl1.SelectedTab = page;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only cabinet nodes (level 1) can be renamed; the root and any other level are refused.
        /// </summary>
        private void advTree1_BeforeCellEdit(object sender, DevComponents.AdvTree.CellEditEventArgs e)
        {
            if (e.Cell.Parent.Level != 1)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// On a right-click the node under the cursor is selected first, so the tree menu acts on
        /// that node. Cabinet nodes get no menu while database is null; the root always gets one.
        /// </summary>
        private void advTree1_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                DevComponents.AdvTree.Node node = advTree1.GetNodeAt(e.Location);
                if (node != null)
                {
                    if (!node.IsSelected)
                    {
                        advTree1.SelectedNode = node;
                    }
                    if (node.Level == 1 && database == null)
                        return;
                    treeMenu.Show(advTree1, e.Location);
                }
            }
        }

        /// <summary>
        /// Double-clicking a selected cabinet repeats the box calculation from node selection. It
        /// always turns the outline on, with no check for a default box.
        /// </summary>
        private void advTree1_NodeDoubleClick(object sender, DevComponents.AdvTree.TreeNodeMouseEventArgs e)
        {
            if (e.Node.IsSelected && e.Node.Level == 1)
            {
                cabInfo cab = (cabInfo)advTree1.SelectedNode.Tag;

                if (cab.pdListInfoArray.Count > 0)
                {
                    Extents3d ext = new Extents3d();

                    bool bInit = false;
                    foreach (textInfo info in cab.cabNameTextList)
                    {
                        if (!bInit)
                        {
                            bInit = true;
                            ext = info.extents;
                        }
                        else
                        {
                            ext.AddExtents(info.extents);
                        }
                    }

                    foreach (pdListInfo info in cab.pdListInfoArray)
                    {
                        foreach (pdBomInfo bInfo in info.bomArray)
                        {
                            if (!bInit)
                            {
                                ext = bInfo.extents;
                                bInit = true;
                            }
                            else
                            {
                                ext.AddExtents(bInfo.extents);
                            }
                        }
                    }

                    bShowCabExt = true;
                    selectCabExt = ext;
                    showSelectBom(ext);
                }
            }
        }

        /// <summary>
        /// Collapsing the left panel shows the small logo and moves the title to X 98 to make room
        /// for it. Expanding hides the logo and moves the title back to X 4. The button image
        /// switches to match the new state.
        /// </summary>
        private void fullScreenPicture_Click(object sender, EventArgs e)
        {
            splitContainer1.Panel1Collapsed = !splitContainer1.Panel1Collapsed;
            if (splitContainer1.Panel1Collapsed)
            {
                smallLogoPicture.Visible = true;
                labelTitle.Location = new Point(98, 4);
                fullScreenPicture.Image = Properties.Resources.缩小2;
            }
            else
            {
                smallLogoPicture.Visible = false;
                labelTitle.Location = new Point(4, 4);
                fullScreenPicture.Image = Properties.Resources.全屏;
            }
        }

        private void drawingPickCabinetItem_Click(object sender, EventArgs e)
        {
            // Refuses new picks once MAXPICKVALUE cabinets exist, and asks the user to submit and
            // clear the list first.
            if (cabList.Count >= MAXPICKVALUE)
            {
                MessageBox.Show(string.Format("屏柜数量太多了(>{0}台)，请先提交已拾取屏柜，清空列表之后再扒吧！", MAXPICKVALUE.ToString()), "示例CAD扒图", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
                startPick();
        }

        private void drawingOpenItem_Click(object sender, EventArgs e)
        {
            openDwg();
        }

        /// <summary>
        /// Every optional item is hidden first and then shown to suit the state. With no database
        /// the menu keeps only its always-visible items. Cabinet-specific items appear only when
        /// the cursor lies inside a cabinet.
        /// </summary>
        private void drawingMenu_Opening(object sender, CancelEventArgs e)
        {
            drawingPickCabinetItem.Visible = false;
            drawingPickComponentsItem.Visible = false;
            drawingRePickNameItem.Visible = false;
            drawingDeleteCabinetItem.Visible = false;
            drawingClearCabinetsItem.Visible = false;
            zoomWindowItem.Visible = false;

            if (database != null)
            {
                drawingPickCabinetItem.Visible = true;
                zoomWindowItem.Visible = true;
            }
            else
                return;

            if (cabList.Count > 0)
            {
                drawingClearCabinetsItem.Visible = true;
            }

            // mouseX and mouseY are turned into world coordinates. The first cabinet whose non-empty
            // extents strictly contain that point is selected. Points on the border do not count.
            Teigha.Geometry.Point3d wcsPos = toEyeToWorld(mouseX, mouseY);

            foreach (DevComponents.AdvTree.Node node in advTree1.Nodes[0].Nodes)
            {
                cabInfo cab = (cabInfo)node.Tag;

                if (cab != null && cab.extents != default(Teigha.DatabaseServices.Extents3d))
                {
                    if (wcsPos.X > cab.extents.MinPoint.X && wcsPos.X < cab.extents.MaxPoint.X &&
                        wcsPos.Y > cab.extents.MinPoint.Y && wcsPos.Y < cab.extents.MaxPoint.Y)
                    {
                        // Setting SelectedNode here raises AfterNodeSelect, so the grid and the
                        // highlight follow the cabinet under the cursor.
                        advTree1.SelectedNode = node;

                        drawingPickComponentsItem.Visible = true;
                        drawingRePickNameItem.Visible = true;
                        drawingDeleteCabinetItem.Visible = true;
                        break;
                    }
                }

            }
        }

        private void openDrawingPicture_DoubleClick(object sender, EventArgs e)
        {
            openDwg();
        }

        private void openDrawingItem_Click(object sender, EventArgs e)
        {
            openDwg();
        }

        /// <summary>
        /// Only a middle-button double-click switches panel1 to full screen; other buttons do
        /// nothing here.
        /// </summary>
        private void panel1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Middle)
            {
                fullscreen();
            }
        }

        /// <summary>
        /// The tooltip offsets move the text left of and below the icon. The last argument is the
        /// display time in milliseconds: the close and minimize tips stay 1000 ms, the others 500
        /// ms.
        /// </summary>
        private void closePicture_MouseHover(object sender, EventArgs e)
        {
            myTip.Show("关闭", closePicture, -25, 20, 1000);
        }

        /// <summary>
        /// The text depends on WindowState, so the tip names the action a click would take now.
        /// </summary>
        private void maximizePicture_MouseHover(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Maximized)
            {
                myTip.Show("退出最大化", maximizePicture, -55, 20, 500);
            }
            else
            {
                myTip.Show("最大化", maximizePicture, -35, 20, 500);
            }
        }

        private void minimizePicture_MouseHover(object sender, EventArgs e)
        {
            myTip.Show("最小化", minimizePicture, -35, 20, 1000);
        }

        private void openDrawingPicture_MouseHover(object sender, EventArgs e)
        {
            // picDbl is made visible and moved to the cursor each time the hover event fires.
            picDbl.Visible = true;
            Point pos = Control.MousePosition;
            pos = openDrawingPicture.PointToClient(pos);

            // Centres picDbl on the cursor. It is pulled back when less than half of it would fit
            // inside openDrawingPicture on the right or bottom. For example, with a 100-pixel-wide box
            // and a 40-pixel hint, pos.X is held at 80 or less.
            pos.X = pos.X - picDbl.Width/2;
            pos.Y = pos.Y - picDbl.Height/2;

            if (openDrawingPicture.Height - pos.Y < picDbl.Height/2)
            {
                pos.Y = openDrawingPicture.Height - picDbl.Height / 2;
            }

            if (openDrawingPicture.Width - pos.X < picDbl.Width/2)
            {
                pos.X = openDrawingPicture.Width - picDbl.Width / 2;
            }

            picDbl.Location = pos;
        }

        private void openDrawingPicture_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                drawingMenu.Show(openDrawingPicture, e.Location);
            }
        }

        /// <summary>
        /// Switching to Fill and straight back to None stretches the columns to the new grid width
        /// once. After that, the user's own column widths are left alone until the next resize.
        /// </summary>
        private void dataGridView1_SizeChanged(object sender, EventArgs e)
        {
            dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
        }

        private void dataGridView1_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
        }

        private void fullScreenPicture_MouseHover(object sender, EventArgs e)
        {
            if (splitContainer1.Panel1Collapsed)
            {
                myTip.Show("退出全屏", fullScreenPicture, -45, -20, 500);
            }
            else
            {
                myTip.Show("全屏", fullScreenPicture, -25, -20, 500);
            }
        }

        /// <summary>
        /// After a sort, the header cells are renumbered 1, 2, 3… in the new display order, so the
        /// numbers follow the visible rows rather than the old ones.
        /// </summary>
        private void dataGridView1_Sorted(object sender, EventArgs e)
        {
            int i = 0;
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                i++;
                row.HeaderCell.Value = i.ToString();
            }
        }

        /// <summary>
        /// Refuses to export without a loaded database or with an empty cabinet list. Otherwise it
        /// commits any open grid edit, disables the main controls, and starts the export on a
        /// background thread. IsBackground means that thread does not keep the process alive when
        /// the form closes.
        /// </summary>
        private void quotationButton_Click(object sender, EventArgs e)
        {
            if (database == null)
            {
                MessageBox.Show("请先打开图纸并识别！", "示例CAD扒图", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            if (cabList.Count < 1)
            {
                MessageBox.Show("没有数据可导出！", "示例CAD扒图", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            this.quotationButton.Enabled = false;
            dataGridView1.EndEdit();

            this.Cursor = Cursors.WaitCursor;
            panel1.Cursor = Cursors.WaitCursor;
            panel1.Enabled = false;
            titlePanel.Enabled = false;
            buttonPanel.Enabled = false;
            this.advTree1.Enabled = false;

            Thread m_thread = new Thread(new ThreadStart(ExportInBackground));
            m_thread.IsBackground = true;
            m_thread.Start();
        }

        /// <summary>
        /// Runs on a background thread. An error from Export is shown; either way the export
        /// button, panels, tree and cursors are restored on the UI thread, unless the export
        /// closed the form.
        /// </summary>
        void ExportInBackground()
        {
            try
            {
                Export();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "示例CAD扒图", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                // The restore goes through Invoke because this code runs on the worker thread and
                // the controls belong to the UI thread. The IsDisposed check avoids invoking on a
                // form that has already gone.
                if (!this.IsDisposed)
                {
                    this.Invoke((MethodInvoker)delegate
                    {
                        this.Cursor = Cursors.Default;
                        panel1.Cursor = Cursors.Default;
                        this.quotationButton.Enabled = true;
                        panel1.Enabled = true;
                        titlePanel.Enabled = true;
                        buttonPanel.Enabled = true;
                        this.advTree1.Enabled = true;
                    });
                }
            }
        }

        private void excelButton_Click(object sender, EventArgs e)
        {
            exportXls();
        }

        /// <summary>
        /// Reads InstallPath from the ExWinner add-in key, checking three places in turn: the
        /// current user hive, the local machine hive, and the local machine Wow6432Node branch. The
        /// first non-null value found is returned as a string. If all are missing, or any registry
        /// call throws, the result is an empty string.
        /// </summary>
        private string exWinnerInstallPath()
        {
            try
            {
                RegistryKey rk = Registry.CurrentUser;
                RegistryKey retKey = rk.OpenSubKey("Software\\Microsoft\\Office\\Excel\\AddIns\\ExWinner", false);
                if (retKey != null)
                {
                    object objValue = retKey.GetValue("InstallPath");
                    retKey.Close();
                    if (objValue != null)
                    {
                        return objValue.ToString();
                    }
                }
                rk = Registry.LocalMachine;
                retKey = rk.OpenSubKey("Software\\Microsoft\\Office\\Excel\\AddIns\\ExWinner", false);
                if (retKey != null)
                {
                    object objValue = retKey.GetValue("InstallPath");
                    retKey.Close();
                    if (objValue != null)
                    {
                        return objValue.ToString();
                    }
                }
                rk = Registry.LocalMachine;
                retKey = rk.OpenSubKey("Software\\Wow6432Node\\Microsoft\\Office\\Excel\\AddIns\\ExWinner", false);
                if (retKey != null)
                {
                    object objValue = retKey.GetValue("InstallPath");
                    retKey.Close();
                    if (objValue != null)
                    {
                        return objValue.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
            }

            return "";
        }

        /// <summary>
        /// Enters window-zoom picking: the form is activated and panel1 takes focus. iPickFlag is
        /// set to 2, the selection cursor is shown and bSelZoom is set; label1 shows the prompt for
        /// this mode.
        /// </summary>
        private void zoomWindowItem_Click(object sender, EventArgs e)
        {
            label1.Text = "框识别范围进行放大查看，可快速定位实体。";
            this.Activate();
            panel1.Focus();
            iPickFlag = 2;
            panel1.Cursor = cur_sel;
            bSelZoom = true;
        }

        /// <summary>
        /// Writes cabList and dumper.textArray to temporary storage through DataHelper. Any
        /// exception is ignored, so a failed save never interrupts the edit that called it.
        /// </summary>
        public void SaveTmpData()
        {
            try
            {
                DataHelper.SaveTmpData(this.cabList, dumper.textArray);
            }
            catch (System.Exception ex)
            {
            }
        }

        /// <summary>
        /// The order matters: the temporary path is set from the opened file before reading. Both
        /// collections are passed by ref, so DataHelper can replace them outright. The panel is
        /// rebuilt only after they are loaded. If any step throws, the temporary data is deleted.
        /// </summary>
        public void InitTmpData(string openedFilePath)
        {
            try
            {
                DataHelper.SetTmpDataPath(openedFilePath);

                DataHelper.ReadTmpData(ref this.cabList, ref dumper.textArray);

                InitPaintPanel();
            }
            catch (System.Exception ex)
            {
                DataHelper.DeleteTmpData();
            }
        }

        /// <summary>
        /// Rebuilds the cabinet tree and the grid from cabList, then draws the overlay straight
        /// onto panel1. Cabinets on the current tab get a red, half-white box around their name
        /// texts and dashed yellow boxes around each component. Nothing is rebuilt without both a
        /// database and a dumper. The device update beforehand ignores any exception.
        /// </summary>
        private void InitPaintPanel()
        {
            if (helperDevice != null)
            {
                try
                {
                    helperDevice.Update();
                }
                catch (System.Exception ex1)
                {
                }
            }

            if (database == null)
                return;

            if (dumper == null)
                return;

            advTree1.Nodes[0].Nodes.Clear();
            dataGridView1.Rows.Clear();

            for (int i = 0; i < cabList.Count; i++)
            {
                cabInfo cab = cabList[i];

                DevComponents.AdvTree.Node node = new DevComponents.AdvTree.Node(cab.sName);
                node.Tag = cab;
                node.ImageIndex = 1;

                advTree1.Nodes[0].Nodes.Add(node);

                // The first cabinet is selected with AfterNodeSelect detached, so selecting it
                // skips that handler's grid update and zoom. Its entries are then written to the
                // grid by hand, with 1-based row numbers.
                if (i == 0)
                {
                    advTree1.AfterNodeSelect -= advTree1_AfterNodeSelect;
                    advTree1.SelectedNode = node;
                    advTree1.AfterNodeSelect += advTree1_AfterNodeSelect;

                    for (int j = 0; j < cab.pdListInfoArray.Count; j++)
                    {
                        pdListInfo info = cab.pdListInfoArray[j];
                        int row = dataGridView1.Rows.Add(info.Type, info.num);

                        dataGridView1.Rows[row].Tag = info;

                        int index = j + 1;
                        dataGridView1.Rows[row].HeaderCell.Value = index.ToString();
                    }
                }
            }

            Graphics g = Graphics.FromHwnd(panel1.Handle);
            Pen penYellow = new Pen(Color.Yellow);
            penYellow.Width = 1.0f;

            for (int idx = 0; idx < cabList.Count; idx++)
            {
                cabInfo info = cabList[idx];

                Extents3d ext = default(Extents3d);
                // The name box starts from the first name text and grows over the rest. A cabinet
                // with no name texts keeps the default value, and no name box is drawn for it.
                for (int i = 0; i < info.cabNameTextList.Count; i++)
                {
                    textInfo text = info.cabNameTextList[i];
                    if (i == 0)
                    {
                        ext = text.extents;
                    }
                    else
                    {
                        ext.AddExtents(text.extents);
                    }
                }

                if (tabControl1.SelectedTab != null && info.CurrentLayout == tabControl1.SelectedTab.Text)
                {
                    if (ext != default(Extents3d))
                    {
                        penYellow.Color = Color.Yellow;
                        penYellow.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;

                        Teigha.Geometry.Point3d p, p2;
                        p = toWorldToEye(ext.MinPoint);
                        p2 = toWorldToEye(ext.MaxPoint);

                        // Min and Abs allow the screen corners to come out in either order.
                        // Subtracting 2 and adding 4 leaves a 2-pixel margin on every side. For
                        // example, p = (10, 50) and p2 = (30, 20) give l = 8, t = 18, w = 24, h =
                        // 34.
                        float l, t, w, h;
                        l = (float)Math.Min(p.X, p2.X) - 2;
                        t = (float)Math.Min(p.Y, p2.Y) - 2;
                        w = (float)Math.Abs(p.X - p2.X) + 4;
                        h = (float)Math.Abs(p.Y - p2.Y) + 4;

                        penYellow.Color = Color.Red;
                        using (Brush brush = new SolidBrush(Color.FromArgb(127, Color.White))) g.FillRectangle(brush, l, t, w, h);
                        g.DrawRectangle(penYellow, l, t, w, h);
                    }

                    for (int i = 0; i < info.pdListInfoArray.Count; i++)
                    {
                        penYellow.Color = Color.Yellow;
                        penYellow.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;

                        pdListInfo pdInfo = info.pdListInfoArray[i];
                        for (int j = 0; j < pdInfo.bomArray.Count; j++)
                        {
                            Extents3d ext2 = pdInfo.bomArray[j].extents;
                            Teigha.Geometry.Point3d p, p2;
                            p = toWorldToEye(ext2.MinPoint);
                            p2 = toWorldToEye(ext2.MaxPoint);

                            float l, t, w, h;
                            l = (float)Math.Min(p.X, p2.X) - 2;
                            t = (float)Math.Min(p.Y, p2.Y) - 2;
                            w = (float)Math.Abs(p.X - p2.X) + 4;
                            h = (float)Math.Abs(p.Y - p2.Y) + 4;

                            using (Brush brush = new SolidBrush(Color.FromArgb(127, Color.White))) g.FillRectangle(brush, l, t, w, h);
                            g.DrawRectangle(penYellow, l, t, w, h);
                        }
                    }
                }
            }
            // The pen and the Graphics object are created by hand, so they are disposed here after
            // all cabinets are drawn.
            penYellow.Dispose();
            g.Dispose();
        }


        /// <summary>
        /// Makes the drawing's current layout the one named by the new tab. A component pick in
        /// progress is cancelled: iPickFlag goes back to 0 and the hand cursor returns.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            Teigha.DatabaseServices.LayoutManager layoutManager = Teigha.DatabaseServices.LayoutManager.Current;
            layoutManager.CurrentLayout = tabControl1.SelectedTab.Text;

            if (isPickBom)
            {
                iPickFlag = 0;
                isPickBom = false;
                panel1.Cursor = this.cur_hand;
            }
        }

        /// <summary>
        /// Disposes the designer's component container when disposing, then lets the Form base
        /// class release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

/*
 * Belongs to the DwgTool form and handles three things: writing picked cabinets and their BOM
 * entries into a database, managing the cabinet tree and its BOM grid, and moving, resizing and
 * maximizing the borderless window. Database writes read the connection string and numeric IDs
 * from the args array and check access first with CanConnect. They then add or update one product
 * row per cabinet and one element row per BOM entry. The tree's context menu dispatches to pick,
 * add, delete, clear, rename and re-pick actions that keep cabList, the tree nodes and each text's
 * back-links (cab, bom, pdInfo, txtType) in step. Grid edits write straight into the pdListInfo
 * held in each row's Tag, and several edits end with SaveTmpData.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Teigha.DatabaseServices;
using DevComponents.AdvTree;

namespace DwgGrillTool
{
    public partial class DwgTool : Form
    {
		#region 数据库打包代码 2017-6-29

        /// <summary>
        /// Doubles every single quote so the value can sit inside a single-quoted SQL literal, for
        /// example O'Neil becomes O''Neil; a null value is returned as null.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Writes each exported cabinet as a product row and each of its BOM entries as an element
        /// row, then closes the form. The connection string and the project, class and CAD IDs come
        /// from args[0] to args[3]. Any exception is only shown in a message box, and in that case
        /// the form stays open.
        /// </summary>
        private void InsertProductElementInfoToSuperWinner(List<ExportCabInfo> ExportCabList)
        {
            try
            {              
                // CanConnect reads args[0], so it needs args to be non-null; any other result than
                // 1 stops the export before anything is written.
                int CanDo = CanConnect();

                if (CanDo != 1)
                {
                    MessageBox.Show("试用网站，不提供数据入库功能，谢谢！", "利驰CAD扒图", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // Cursor changes and Close go through Invoke, which runs them on the form's UI
                    // thread.
                    this.Invoke((MethodInvoker)delegate { this.Cursor = Cursors.Default; });
                    return;
                }

                if (args != null)
                {
                    string connStr = this.args[0];

                    DataAccess superWinner = new DataAccess();
                    int ProjectID = Convert.ToInt32(args[1]);
                    int ClassId = Convert.ToInt32(args[2]);
                    int CADID = Convert.ToInt32(args[3]);
                    if (superWinner.Open(connStr))
                    {
                        for (int i = 0; i < ExportCabList.Count; i++)
                        {
                            int ProductID = 0;
                            string CabinetCode = ExportCabList[i].sCabName;

                            // A product is identified by project, class and cabinet code together,
                            // and this same query is reused after an insert to read the new ID.
                            string strSQL = "select ProductID  from LSP_T_ProjectProductXml where ProjectID=" + ProjectID + " and ClassID=" + ClassId + "  and  CabinetCode='" + SqlText(CabinetCode) + "'";
                            DataSet ProductDS = superWinner.GetDataSet(strSQL);
                            if (ProductDS != null)
                            {
                                if (ProductDS.Tables[0].Rows.Count > 0)
                                {
                                    // Only the first matching row is used if several products
                                    // share the same key.
                                    ProductID = Convert.ToInt32(ProductDS.Tables[0].Rows[0]["ProductID"].ToString());
                                }
                            }

                            if (ProductID == 0)
                            {
                                // A new product gets the cabinet code as both CabinetCode and
                                // ProductName, with ProductCount and DrawerCount set to 1.
                                string sql = "insert into LSP_T_ProjectProductXml(ProjectID,ClassName,CabinetCode,ProductType,ProductName,PeriodName,ProductCount,ProductDwg1,ProductDwg2,DrawerCount,ProductSize,ClassID)";
                                sql += "VALUES(" + ProjectID + ",'','" + SqlText(CabinetCode) + "','','" + SqlText(CabinetCode) + "','',1,'','',1,''," + ClassId + ")";
                                if (superWinner.ExecuteSQL(sql))
                                {
                                    // The new ProductID is read back by the same project, class
                                    // and cabinet name, so a row another client inserts meanwhile
                                    // is not taken for it.
                                    DataSet ProductDS1 = superWinner.GetDataSet(strSQL);
                                    if (ProductDS1 != null)
                                    {
                                        ProductID = Convert.ToInt32(ProductDS1.Tables[0].Rows[0]["ProductID"].ToString());
                                    }
                                }
                            }

                            // ProductID stays 0 when neither the lookup nor the read-back returns
                            // a row, and then the cabinet's BOM entries are skipped.
                            if (ProductID > 0)
                            {
                                // MatchIndex numbers the processed entries from 1 and is stored in
                                // the element row's ClassID column. For example, the third entry
                                // gets 3.
                                int MatchIndex = 0;

                                for (int j = 0; j < ExportCabList[i].bomList.Count; j++)
                                {
                                    string type = ExportCabList[i].bomList[j].sBomType;
                                    int num = ExportCabList[i].bomList[j].num;
                                    // Processing stops at the first entry whose type is "型号规格", so
                                    // that entry and every entry after it are not written.
                                    if (type == "型号规格")
                                    {
                                        break;
                                    }
                                    MatchIndex++;
                                    string Macth = "0";
                                    // The element catalogue is searched by prefix on the value
                                    // that EncryAndDecry.SearchStringEncrypt returns for the type,
                                    // not on the raw type.
                                    DataSet nDS = superWinner.GetDataSet("select FactoryName,ElementName,Type from LSP_T_ElementInfo where   Type like '" + SqlText(EncryAndDecry.SearchStringEncrypt(type)) + "%'");

                                    // Macth records how many catalogue rows matched: "0" for none,
                                    // "1" for exactly one, "2" for more than one.
                                    if (nDS.Tables[0].Rows.Count > 0)
                                    {
                                        if (nDS.Tables[0].Rows.Count > 1)
                                        {
                                            Macth = "2";
                                        }
                                        else if (nDS.Tables[0].Rows.Count == 1)
                                        {
                                            Macth = "1";
                                        }
                                    }

                                    //查询这个 projectid和productID下，是否含有已经产生的元件数量
                                    string sql1 = "Select ProjectCount  from LSP_T_ProjectElementXml where  ProductID='" + ProductID + "' and  Type ='" + SqlText(type) + "' ";
                                    DataSet elecCountInProject = superWinner.GetDataSet(sql1);
                                    int count = 0;
                                    if (elecCountInProject != null)
                                    {
                                        if (elecCountInProject.Tables[0].Rows.Count > 0)
                                        {
                                            // When a row for this product and type already exists,
                                            // its count is increased by num. For example, stored 3
                                            // and num 2 gives count 5, which the update below
                                            // writes.
                                            count = Convert.ToInt32(elecCountInProject.Tables[0].Rows[0]["ProjectCount"].ToString()) + num;
                                        }

                                    }
                                    string sql = "";
                                    // A count of 0 means no existing row was found, so a new row
                                    // is inserted with ProjectCount set to num. A stored count
                                    // plus num that comes to zero also lands here.
                                    if (count != 0)
                                    {
                                        // An empty or null type updates rows whose Type is either
                                        // empty or NULL.
                                        if (type == null || type == "")
                                        {
                                            sql = "Update LSP_T_ProjectElementXml Set ProjectCount=" + count + " where ProductID='" + ProductID + "' and  (Type ='' or Type is null) ";
                                        }
                                        else
                                        {
                                            sql = "Update LSP_T_ProjectElementXml Set ProjectCount=" + count + " where ProductID='" + ProductID + "' and  Type ='" + SqlText(type) + "'  ";
                                        }
                                    }
                                    else
                                    {
                                        if (type == null || type == "")
                                        {

                                            // Empty-type rows store '' for both ElementName and
                                            // Type, the price and unit columns stay NULL, and
                                            // ClassId goes into Class_ID.
                                            sql = "INSERT INTO LSP_T_ProjectElementXml(ProductID,ProjectID,ClassName,Macth,ProjectCount,ClassID,FactoryName,ElementName,Type,PublishPrice,CalculatePrice,BuyPrice,UnitName,UserPrice,PeriodName,Class_ID)";
                                            sql += "VALUES(" + ProductID + "," + ProjectID + ",'','" + Macth + "','" + num + "'," + MatchIndex + ",NULL,'','',NULL,NULL,NULL,NULL,NULL,''," + ClassId + ")";

                                        }
                                        else
                                        {

                                            sql = "INSERT INTO LSP_T_ProjectElementXml(ProductID,ProjectID,ClassName,Macth,ProjectCount,ClassID,FactoryName,ElementName,Type,PublishPrice,CalculatePrice,BuyPrice,UnitName,UserPrice,PeriodName,Class_ID)";
                                            sql += "VALUES(" + ProductID + "," + ProjectID + ",'','" + Macth + "','" + num + "'," + MatchIndex + ",NULL,'','" + SqlText(type) + "',NULL,NULL,NULL,NULL,NULL,''," + ClassId + ")";

                                        }
                                    }

                                    // The result of the element write is not checked, so the loop
                                    // goes on with the next entry either way.
                                    superWinner.ExecuteSQL(sql);



                                }
                            }

                        }
                        superWinner.Close();
                    }

                }
                // Closing runs even when args is null and nothing was written.
                this.Invoke((MethodInvoker)this.Close);

            }
            catch (Exception ee)
            {
               
                MessageBox.Show(ee.Message, "利驰CAD扒图", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
		
		 /// <summary>
		 /// Empties LSP_T_ProjectProductXml and LSP_T_ProjectElementXml completely, with no project
		 /// or class filter. It does this only when args is set and CanConnect returns 1; otherwise
		 /// it shows the trial-site notice.
		 /// </summary>
		 private void DeleteTableXML_Material()
        {
            if (args != null)
            {
                #region 删除产品，部件表里的数据 2017-01-17


                string connStr = this.args[0];
                int CanDo = CanConnect();

                if (CanDo == 1)
                {
                    DataAccess superWinner = new DataAccess();
                    if (superWinner.Open(connStr))
                    {
                        superWinner.ExecuteSQL("Delete from LSP_T_ProjectProductXml ");
                        superWinner.ExecuteSQL("Delete from LSP_T_ProjectElementXml ");


                        superWinner.Close();



                        superWinner.Close();
                    }
                }
                else
                {
                    MessageBox.Show("试用网站，不提供数据入库功能，谢谢！", "利驰CAD扒图", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.Cursor = Cursors.Default;
                    return;
                }
                #endregion
            }
        }				

        /// <summary>
        /// Opens a throwaway DataAccess on args[0] only to get OpenReturnInt's status code, which
        /// it returns after closing; the text result is ignored. Callers treat 1 as permission to
        /// write.
        /// </summary>
        private int CanConnect()
        {
            DataAccess c = new DataAccess();
            string connd = this.args[0];
            string strTestReturn = "";
            int Result = c.OpenReturnInt(connd, out strTestReturn);
            c.Close();
            return Result;
        }

        #endregion
		
        /// <summary>
        /// Resets every cabinet by clearing its name texts, its extents and each entry's bomArray.
        /// It copies num into oldNum first, so the previous count is kept on the pdListInfo
        /// objects. Then it empties cabList and the selection extents.
        /// </summary>
        private void clearCabBom()
        {
            foreach (cabInfo cab in cabList)
            {
                cab.cabNameTextList.Clear();
                cab.extents = new Extents3d();

                foreach (pdListInfo pdInfo in cab.pdListInfoArray)
                {
                    pdInfo.oldNum = pdInfo.num;
                    pdInfo.bomArray.Clear();
                }
            }

            cabList.Clear();
            selectCabExt = new Extents3d();
        }

        /// <summary>
        /// Starts re-picking the selected cabinet's name. The current name texts are kept in
        /// oldTextList and moved onto a temporary cabinet named like the original, with the layout
        /// set to the active tab's text, and the real cabinet's name list is emptied. iPickFlag 3
        /// and the cabinet cursor put panel1 into name-picking mode.
        /// </summary>
        public void rePickCabName()
        {
            oldTextList.Clear();
            curNode = advTree1.SelectedNode;
            cabInfo cab = (cabInfo)(curNode.Tag);
            // The function returns here when the node has no cabinet, but by then oldTextList is
            // already cleared and curNode already set.
            if (cab == null) return;
            oldTextList.AddRange(cab.cabNameTextList);
            newTmpCab = new cabInfo();
            newTmpCab.sName = cab.sName;
            newTmpCab.CurrentLayout = tabControl1.SelectedTab.Text;

            //传递新的对象，取消时用于还原
            foreach (textInfo txt in oldTextList)
            {
                txt.cab = newTmpCab;
                txt.txtType = TxtType.CABNAME;
                newTmpCab.cabNameTextList.Add(txt);
            }

            cab.cabNameTextList.Clear();

            // Activating the form and focusing panel1 lets the panel receive the mouse input for
            // the new pick.
            Activate();
            panel1.Focus();
            iPickFlag = 3;

            label1.Text = "提示：重新框选屏柜名称，右键退出。";
            panel1.Cursor = cur_cab;
        }

        /// <summary>
        /// Entering the panel turns off the selection rectangle and repaints only when a layout tab
        /// is selected.
        /// </summary>
        private void panel1_Enter(object sender, EventArgs e)
        {
            bPaintRect = false;

            if (tabControl1.SelectedTab != null)
            {
                paintPanel1();
            }
        }

        private void panel1_Click(object sender, EventArgs e)
        {
            // Clicking the panel focuses it so it gets the keyboard and mouse wheel input that
            // follows.
            panel1.Focus();
        }

        /// <summary>
        /// Makes the borderless form resizable. For a non-client hit test, the base result is
        /// computed first and is then replaced near the edges.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // 除WM_NCHITTEST窗口消息外，均走默认的过程 
            // 这是由于如果重写了窗体的WndProc（）函数，默认情况下将不再处理任何窗口消息，
            //所以，对于其他的窗口消息，我们还需提交给基类的WndProc（）函数，以保证系统默认的功能正常执行。
            if (m.Msg != 0x0084)
            {
                // Every other message keeps the default handling.
                base.WndProc(ref m);
                return;
            }
            // Calling the base first sets a default m.Result, which is kept for points away from
            // the edges.
            base.WndProc(ref m);
            // 允许窗体大小调整的情况下才处理鼠标消息 
            if (WindowState == FormWindowState.Normal)
            {               
                    // 获取鼠标的座标 
                    System.Drawing.Point point = new System.Drawing.Point((int)m.LParam & 0xFFFF, (int)m.LParam >> 16 & 0xFFFF);
                    // LParam holds screen coordinates, x in the low word and y in the high word;
                    // they are converted to client coordinates to test the 5-pixel borders.
                    point = PointToClient(point);
                    //测试鼠标位于窗体四边，将鼠标消息设置为下列之一 
                    //HTLEFT, HTRIGHT, HTTOP, HTTOPLEFT, HTTOPRIGHT, 
                    //HTBOTTOM, HTBOTTOMLEFT, HTBOTTOMRIGHT，具体值请参考MSDN 
                    if (point.X <= 5) { if (point.Y <= 5) m.Result = (IntPtr)Guying_HTTOPLEFT; else if (point.Y >= ClientSize.Height - 5) m.Result = (IntPtr)Guying_HTBOTTOMLEFT; else m.Result = (IntPtr)Guying_HTLEFT; }
                    else if (point.X >= ClientSize.Width - 5) { if (point.Y <= 5) m.Result = (IntPtr)Guying_HTTOPRIGHT; else if (point.Y >= ClientSize.Height - 5) m.Result = (IntPtr)Guying_HTBOTTOMRIGHT; else m.Result = (IntPtr)Guying_HTRIGHT; }
                    else { if (point.Y <= 5) m.Result = (IntPtr)Guying_HTTOP; else if (point.Y >= ClientSize.Height - 5) m.Result = (IntPtr)Guying_HTBOTTOM; }               
            }
            // Outside the Normal state, nothing is overridden, so a maximized or minimized form
            // cannot be resized from its borders.
            return;
        }

        #region 界面按钮功能
        private void DwgTool_Paint(object sender, PaintEventArgs e)
        {
        }

        private void closePicture_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void maximizePicture_Click(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Normal)
            {
                // Limiting MaximumSize to the primary screen's working area caps the size of the
                // maximized form.
                this.MaximumSize = new Size(Screen.PrimaryScreen.WorkingArea.Width, Screen.PrimaryScreen.WorkingArea.Height);//设置窗体最大化后的大小 
                WindowState = FormWindowState.Maximized;                         
            }
            else
            {
                WindowState = FormWindowState.Normal;
            }
            // Repaints after the state change so the borderless frame is redrawn at the new size.
            Refresh();
        }

        private void minimizePicture_Click(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Minimized;
        }

        private void DwgTool_SizeChanged(object sender, EventArgs e)
        {           
        }
        #endregion

        #region 移动窗体

        private void titlePanel_MouseDown(object sender, MouseEventArgs e)
        {
            // Stores where the cursor grabbed the form, relative to the form, as the drag offset
            // used by the MouseMove handlers.
            mPoint.X = this.PointToClient(Control.MousePosition).X;
            mPoint.Y = this.PointToClient(Control.MousePosition).Y;
        }
        private void titlePanel_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Point point = Control.MousePosition;      //鼠标当前坐标：相对屏幕
                // The offset is subtracted from the cursor's screen position. For example,
                // grabbing at (40, 10) and moving to screen (500, 300) puts the form at (460,
                // 290).
                point.Offset(-mPoint.X, -mPoint.Y);

                this.Location = point;      //设置窗口的当前位置为原位置+增量。
            }
        }
        /// <summary>
        /// Dragging the left split panel moves the form the same way as dragging the title panel.
        /// </summary>
        private void splitContainer1_Panel1_MouseDown(object sender, MouseEventArgs e)
        {
            mPoint.X = this.PointToClient(Control.MousePosition).X;
            mPoint.Y = this.PointToClient(Control.MousePosition).Y;
        }
        private void splitContainer1_Panel1_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Point point = Control.MousePosition;      //鼠标当前坐标：相对屏幕
                point.Offset(-mPoint.X, -mPoint.Y);

                this.Location = point;      //设置窗口的当前位置为原位置+增量。
            }
        }

        /// <summary>
        /// Double-clicking the title toggles between maximized and normal, the same as the maximize
        /// button.
        /// </summary>
        private void titlePanel_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            maximizePicture_Click(sender, new EventArgs());
        }

        private void splitContainer1_Panel1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            maximizePicture_Click(sender, new EventArgs());
        }
        #endregion
		
		#region 屏柜节点菜单功能

        /// <summary>
        /// Rebuilds the context menu for the selected node, so SelectedNode must not be null. All
        /// items start hidden. The root (level 0) always offers opening a drawing. With a database
        /// loaded, the root also offers pick and add, plus clear when cabinets exist, and a cabinet
        /// node (level 1) offers component picking, delete and re-pick name.
        /// </summary>
        private void treeMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            pickCabinetItem.Visible = false;
            pickComponentsItem.Visible = false;
            clearCabinetsItem.Visible = false;
            deleteCabinetItem.Visible = false;
            addCabinetItem.Visible = false;
            renameCabinetItem.Visible = false;
            rePickNameItem.Visible = false;

            if (advTree1.SelectedNode.Level == 0)
            {
                openDrawingItem.Visible = true;

            }
            else
            {
                openDrawingItem.Visible = false;
            }

            if ((advTree1.SelectedNode.Level == 0) && (database != null))
            {
                {
                    pickCabinetItem.Visible = true;//END 3.28

                    pickComponentsItem.Visible = false;
                    if (advTree1.Nodes[0].Nodes.Count > 0)
                    {
                        clearCabinetsItem.Visible = true;
                    }
                    addCabinetItem.Visible = true;
                }
            }
            else if ((advTree1.SelectedNode.Level == 1) && (database != null))
            {
                pickCabinetItem.Visible = false;
                pickComponentsItem.Visible = true;
                deleteCabinetItem.Visible = true;
                rePickNameItem.Visible = true;
                cabInfo cab= (cabInfo)(advTree1.SelectedNode.Tag);
                if (cab != null)
                {
                    // Rename is shown only when the node actually carries a cabinet.
                    renameCabinetItem.Visible = true;
                }
            }
        }

        /// <summary>
        /// Fills the grid from the selected cabinet's entries, showing type and count, with 1-based
        /// row headers. Each row's Tag holds the pdListInfo, which the edit and selection handlers
        /// write to and read from.
        /// </summary>
        private void UpdateList()
        {
            if (advTree1.SelectedNode.Level != 1)
            {
                return;
            }
            cabInfo cab = (cabInfo)(advTree1.SelectedNode.Tag);
            if (cab == null)
            {                
                return;
            }
            dataGridView1.Rows.Clear();
            for (int i = 0; i < cab.pdListInfoArray.Count; i++)
            {
                pdListInfo info = cab.pdListInfoArray[i];

                int row = dataGridView1.Rows.Add(info.Type, info.num);
                dataGridView1.Rows[row].Tag = info;
                dataGridView1.Rows[row].HeaderCell.Value = (row + 1).ToString();
            }

        }

        private void pickCabinetItem_Click(object sender, EventArgs e)
        {
            // Adding more cabinets is refused once MAXPICKVALUE is reached.
            if (cabList.Count >= MAXPICKVALUE)
            {
                MessageBox.Show(string.Format("屏柜数量太多了(>{0}台)，请先提交已拾取屏柜，清空列表之后再扒吧！", MAXPICKVALUE.ToString()), "利驰CAD扒图", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Any pick already running is stopped before a new one starts.
            stopPick();

            if (advTree1.SelectedNode.Level == 0)//END 3.28
            {
                startPick();
            }
        }

        /// <summary>
        /// Component picking starts only when a cabinet node is selected.
        /// </summary>
        private void pickComponentsItem_Click(object sender, EventArgs e)
        {
            stopPick();
            if(advTree1.SelectedNode.Level==1) startPickBom();
        }

        private void clearCabinetsItem_Click(object sender, EventArgs e)
        {
            // The default button is No, so pressing Enter cancels.
            if (MessageBox.Show("此操作会删除所有屏柜，确认？", "利驰CAD扒图", MessageBoxButtons.YesNo, MessageBoxIcon.Question,MessageBoxDefaultButton.Button2) == DialogResult.No) return;
            clearList();
            // Every name text and BOM text is unlinked and marked UNUSED before cabList is
            // cleared, because cabList is the only path to those texts here.
            foreach (cabInfo cab in cabList)
            {
                foreach (textInfo txt in cab.cabNameTextList)
                {
                    txt.txtType = TxtType.UNUSED;
                    txt.cab=null;
                }

                foreach (pdListInfo pdInfo in cab.pdListInfoArray)
                {
                    foreach (pdBomInfo bom in pdInfo.bomArray)
                    {
                        foreach (textInfo txt in bom.txtList)
                        {
                            txt.bom = null;
                            txt.cab = null;
                            txt.pdInfo=null;
                            txt.txtType = TxtType.UNUSED;
                        }
                    }                   
                }
            }

            cabList.Clear();           
            SaveTmpData();
            panel1.Invalidate();
        }

        /// <summary>
        /// Confirms, then unlinks the selected cabinet's name and BOM texts the same way as
        /// clearing all cabinets. It then removes the cabinet from cabList and from the tree,
        /// repaints and saves.
        /// </summary>
        private void deleteCabinetItem_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("确认删除选中屏柜？", "利驰CAD扒图", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No) return;
            if (advTree1.SelectedNode.Level != 1) return;//END 3.28
            cabInfo cab = (cabInfo)(advTree1.SelectedNode.Tag);
            if (cab != null)
            {
                foreach (textInfo txt in cab.cabNameTextList)
                {
                    txt.txtType = TxtType.UNUSED;
                    txt.cab = null;
                }

                foreach (pdListInfo pdInfo in cab.pdListInfoArray)
                {
                    foreach (pdBomInfo bom in pdInfo.bomArray)
                    {
                        foreach (textInfo txt in bom.txtList)
                        {
                            txt.bom = null;
                            txt.cab = null;
                            txt.pdInfo = null;
                            txt.txtType = TxtType.UNUSED;
                        }
                    }
                }


                cabList.Remove(cab);
                advTree1.SelectedNode.Remove();
                // Selecting the root keeps a valid selected node after the removal.
                advTree1.SelectedNode = advTree1.Nodes[0];//一旦移除节点再点击状态栏按钮出问题，此处选中1级节点
                panel1.Invalidate();
                SaveTmpData();
            }
        }

        /// <summary>
        /// Asks for a name and, if the trimmed name is not empty, adds a cabinet with no texts yet.
        /// The cabinet gets a tree node with image 1, is selected, and BOM picking starts on it
        /// right away. The same MAXPICKVALUE limit as picking applies.
        /// </summary>
        private void addCabinetItem_Click(object sender, EventArgs e)
        {
            string tmpInput;
            if (cabList.Count >= MAXPICKVALUE)
            {
                MessageBox.Show(string.Format("屏柜数量太多了(>{0}台)，请先提交已拾取屏柜，清空列表之后再扒吧！", MAXPICKVALUE.ToString()), "利驰CAD扒图", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            tmpInput = InputBox.ShowInputBox(@"请输入屏柜名称", "");
            if (tmpInput.Trim() != string.Empty)
            {
                cabInfo newCabInfo = new cabInfo();

                newCabInfo.sName = tmpInput.Trim();
                cabList.Add(newCabInfo);
                Node node = new Node(newCabInfo.sName);
                node.Tag = newCabInfo;
                node.ImageIndex = 1;
                advTree1.Nodes[0].Nodes.Add(node);
                advTree1.ExpandAll();
                advTree1.SelectedNode = node;

                startPickBom();
            }
        }

        private void renameCabinetItem_Click(object sender, EventArgs e)
        {
            if (advTree1.SelectedNode.Level == 1)
            {
                // Renaming is done by the tree's in-place editor on the node's text.
                advTree1.SelectedNode.BeginEdit();
            }
        }

        private void rePickNameItem_Click(object sender, EventArgs e)
        {
            // Stops the current pick first so that name re-picking does not overlap it.
            stopPick();
            rePickCabName();
        }

        #endregion

        /// <summary>
        /// Clears only the tree's cabinet nodes and the grid; cabList itself is left to the caller.
        /// </summary>
        private void clearList()
        {
            advTree1.Nodes[0].Nodes.Clear();
            dataGridView1.Rows.Clear();
        }

        /// <summary>
        /// Writes an edited cell back into the row's pdListInfo: column 0 is the type and column 1
        /// the count. Data is saved only after a successful edit.
        /// </summary>
        private void dataGridView1_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewRow row = dataGridView1.Rows[e.RowIndex];
            DataGridViewCell cel = row.Cells[e.ColumnIndex];
            pdListInfo pdInfo = (pdListInfo)row.Tag;

            if (e.ColumnIndex == 0)
            {
                // An emptied type cell gives an empty type, which the exports write as such.
                pdInfo.Type = Convert.ToString(cel.Value);
            }

            if (e.ColumnIndex == 1)
            {
                try
                {
                    // For example, "12" sets num to 12. "1.5", text, or an empty cell (a null
                    // value throws too) goes to the catch block, which restores the old count and
                    // returns without saving.
                    pdInfo.num = int.Parse(cel.Value.ToString());
                }
                catch
                {
                    MessageBox.Show("只能输入整数！", "利驰CAD扒图", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    cel.Value = pdInfo.num;
                    return;
                }
            }
            SaveTmpData();
        }

        private void dataGridView1_RowHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // The grid menu opens only for a right-click on a row that is already selected.
            if (e.Button == MouseButtons.Right && dataGridView1.Rows[e.RowIndex].Selected)
            {
                gridMenu.Show(Control.MousePosition);
            }
        }

        private void dataGridView1_RowHeaderMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Makes the double-clicked row the only selected BOM entry and combines the extents of
            // all its BOM items. The first item's extents seed the union.
            selectBom.Clear();
            bool IsFirst = false;
            Extents3d ext = new Extents3d();
            DataGridViewRow row = dataGridView1.Rows[e.RowIndex];

            pdListInfo pdInfo = (pdListInfo)(row.Tag);
            if (pdInfo == null) return;
            selectBom.Add(pdInfo);
            foreach (pdBomInfo bom in pdInfo.bomArray)
            {
                if (!IsFirst)
                {
                    ext = bom.extents;
                    IsFirst = true;
                }
                else
                {
                    ext.AddExtents(bom.extents);
                }
            }
            // An entry with no BOM items leaves the extents at their default value, so nothing is
            // shown.
            if (ext == new Extents3d()) return;
            if (dataGridView1.SelectedRows.Count > 0) showSelectBom(ext);
        }

        /// <summary>
        /// Rebuilds selectBom from every selected row that has a pdListInfo, skips rows without
        /// one, and repaints panel1.
        /// </summary>
        private void dataGridView1_SelectionChanged(object sender, EventArgs e)
        {
            selectBom.Clear();
            bool IsFirst = false;
            Extents3d ext = new Extents3d();
            foreach (DataGridViewRow row in dataGridView1.SelectedRows)
            {
                pdListInfo pdInfo = (pdListInfo)(row.Tag);
                if (pdInfo == null)
                {
                    continue;
                }
                selectBom.Add(pdInfo);
                foreach (pdBomInfo bom in pdInfo.bomArray)
                {
                    if (!IsFirst)
                    {
                        ext = bom.extents;
                        IsFirst = true;
                    }
                    else
                    {
                        ext.AddExtents(bom.extents);
                    }
                }
            }
            panel1.Invalidate();
        }

    }
}

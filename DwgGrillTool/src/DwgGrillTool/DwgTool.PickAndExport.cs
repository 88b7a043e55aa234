/*
 * Turns the user's picks on the drawing panel into component groups under cabinets, and writes
 * those groups out. getBom takes the set of picked text IDs and sorts the matching texts in
 * dumper.textArray into unassigned and already assigned ones. It then groups new texts under the
 * selected tree node's cabinet, or it breaks up and possibly regroups existing ones, and keeps
 * each pdListInfo.num equal to bomArray.Count plus oldNum. startPick, startPickBom and stopPick
 * switch iPickFlag, the cursor and the prompt, and stopPick also rolls back a cabinet-name pick
 * left unfinished. Export and exportXls read cabList and each cabinet's pdListInfoArray: Export
 * passes the data on, chosen by args, and exportXls fills an embedded .xls template through NPOI.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using SpTools;
namespace DwgGrillTool
{
    public partial class DwgTool : Form
    {
		/// <summary>
		/// 拾取元件
		/// </summary>
		/// <param name="selectedId"></param>
		/// <returns></returns>
		private bool getBom(HashSet<int> selectedId)
		{
			bool flag = false;
			// Only a tree node at level 1 is handled; any other selection returns false before any
			// text is touched.
			if (advTree1.SelectedNode.Level != 1) return flag;
			//此时操作的应为元件，可操作：增加元件类型，修改元件类型，修改元件所属柜，减少元件类型，
			List<textInfo> UNUSED, BOM;
			UNUSED = new List<textInfo>();
			BOM = new List<textInfo>();
			//拾取形成的新增元件
			for (int i = 0; i < dumper.textArray.Count; i++)
			{
				textInfo text = dumper.textArray[i];
				// ID goes through its string form to int, so each text is matched only if that
				// string parses as an integer.
				if (selectedId.Contains(int.Parse(text.ID.ToString())))//遍历id
				{
					// Texts of any other TxtType are ignored, so a pick holding only those returns
					// false just below.
					if (text.txtType == TxtType.UNUSED) UNUSED.Add(text);
					if (text.txtType == TxtType.BOM) BOM.Add(text);
				}
			}
			if (UNUSED.Count == 0 && BOM.Count == 0)
			{
				return false;
			}
			// Unassigned texts take precedence: if any are picked, the assigned texts picked with
			// them are left untouched on this call.
			if (UNUSED.Count > 0)
			{
				// A null Tag on the selected node returns false with nothing changed.
				cabInfo cab = (cabInfo)advTree1.SelectedNode.Tag;
				if (cab == null) return flag;
				//拾取形成的新增元件
				if (downX > mouseX && downY > mouseY)
				{
					//新建元件
					//对元器件排序
					DbDumper.pdSort(ref UNUSED);
					// The branch is taken when both start coordinates exceed the current mouse
					// coordinates. All picked texts then become one component, sorted by pdSort;
					// any other drag makes each text its own component in the loop below.
					pdBomInfo bom = new pdBomInfo();
					// Extents start from the first text and grow by each later one. Type joins the
					// sVal values with spaces and is then trimmed: texts "A" and "B" give "A B".
					for (int i = 0; i < UNUSED.Count; i++)
					{
						textInfo txt = UNUSED[i];
						bom.txtList.Add(txt);
						if (i == 0)
						{
							bom.extents = txt.extents;
						}
						else
						{
							bom.extents.AddExtents(txt.extents);
						}
						txt.bom = bom;
						bom.Type += " " + txt.sVal;
					}
					bom.Type = bom.Type.Trim();
					pdListInfo pdInfo = null;
					// Components with exactly the same Type string in this cabinet share one
					// pdListInfo; otherwise a new one is appended to the cabinet.
					for (int i = 0; i < cab.pdListInfoArray.Count; i++)
					{
						pdListInfo tmpPd = cab.pdListInfoArray[i];
						if (tmpPd.Type == bom.Type)
						{
							pdInfo = tmpPd;
							break;
						}
					}
					if (pdInfo == null)
					{
						pdInfo = new pdListInfo();
						cab.pdListInfoArray.Add(pdInfo);
					}
					for (int i = 0; i < bom.txtList.Count; i++)
					{
						bom.txtList[i].pdInfo = pdInfo;
						bom.txtList[i].cab = cab;
						bom.txtList[i].txtType = TxtType.BOM;
					}
					pdInfo.cab = cab;
					pdInfo.bomArray.Add(bom);
					pdInfo.isBom = true;
					// The count is the components picked so far plus oldNum: with oldNum 2 and
					// this as the first component, num becomes 1 + 2 = 3.
					pdInfo.num = pdInfo.bomArray.Count + pdInfo.oldNum;
					pdInfo.Type = bom.Type;
					UpdateList();
					flag = true;
					// isPickBom is set by startPickBom, so the prompt tells component-only mode to
					// exit on right-click, and cabinet mode to pick the next cabinet.
					if (isPickBom)
					{
						label1.Text = "提示：元件拾取成功，请继续。点右键退出。";
					}
					else
					{
						label1.Text = "提示：元件拾取成功，请继续。点右键拾取新屏柜。";
					}
				}
				else
				{
					//拾取单个文本修改
					for (int i = 0; i < UNUSED.Count; i++)
					{
						// Each text becomes a single-text component typed by its own sVal; two
						// picked texts both reading "X" end in the same pdListInfo, with num 2 +
						// oldNum.
						textInfo text = UNUSED[i];
						text.txtType = TxtType.BOM;
						pdBomInfo bom = new pdBomInfo();
						bom.txtList.Add(text);
						bom.extents = text.extents;
						bom.Type = text.sVal;
						bom.isBom = true;

						pdListInfo pdInfo = null;
						for (int j = 0; j < cab.pdListInfoArray.Count; j++)
						{
							pdListInfo tmpPd = cab.pdListInfoArray[j];
							if (tmpPd.Type == bom.Type)
							{
								pdInfo = tmpPd;
								break;
							}
						}
						//create new pdListInfo
						if (pdInfo == null)
						{
							pdInfo = new pdListInfo();
							cab.pdListInfoArray.Add(pdInfo);
						}

						text.bom = bom;
						text.pdInfo = pdInfo;
						text.cab = cab;

						pdInfo.cab = cab;
						pdInfo.bomArray.Add(bom);
						pdInfo.isBom = true;
						pdInfo.num = pdInfo.bomArray.Count + pdInfo.oldNum;
						pdInfo.Type = bom.Type;
					}
					UpdateList();
					flag = true;
					if (isPickBom)
					{
						label1.Text = "提示：元件拾取成功，请继续。点右键退出。";
					}
					else
					{
						label1.Text = "提示：元件拾取成功，请继续。点右键拾取新屏柜。";
					}
				}
			}
			else if (BOM.Count > 0 && UNUSED.Count == 0)
			{
				//非删除当前，则属于修改。
				bool RemoveBomAllFlag = false;//删除bom的每项
				// Assigned texts are released. A multi-text component is broken up only when every
				// one of its texts was picked; a single-text component is always released.
				for (int i = 0; i < BOM.Count; i++)
				{
					textInfo text = BOM[i];
					// Breaking up a component sets all its texts to UNUSED while they are still in
					// BOM, so later passes for those texts skip here instead of removing the same
					// component twice.
					if (text.txtType != TxtType.BOM) continue;
					pdBomInfo bom = text.bom;
					pdListInfo pdInfo = text.pdInfo;
					// The cabinet comes from the text's own pdListInfo, not from the tree
					// selection, so removal works in whichever cabinet the component belongs to.
					cabInfo cab = pdInfo.cab;
					if (bom.txtList.Count > 1)//同是BOM，删除一部分
					{
						//以前是判断是否全部都选中，如果全部选中，而且选择的个数等于当前bom包含元素的个数
						//则删除BOM，否则，则删除选中的BOM
						//但是判断是否全部选中有个BUG，因此改为，bom中的任何一个没有被选中，那么就是局部删除
						bool bRemoveAll = true;
						for (int j = 0; j < bom.txtList.Count; j++)
						{
							textInfo txt = bom.txtList[j];
							// BOM.Contains checks the current list, which shrinks as partly picked
							// texts are taken out below.
							if (!BOM.Contains(txt))
							{
								bRemoveAll = false;
								break;
							}
						}
						if (bRemoveAll)
						{
							// The flag is set only when the pick is exactly this component: three
							// texts in it and three picked. That stops the regrouping step below
							// from rebuilding the same component.
							if (BOM.Count == bom.txtList.Count)
							{
								//全部删除
								RemoveBomAllFlag = true;
							}
							for (int j = 0; j < bom.txtList.Count; j++)
							{
								textInfo txt = bom.txtList[j];
								txt.txtType = TxtType.UNUSED;
								txt.bom = null;
								txt.cab = null;
								txt.pdInfo = null;
							}
							bom.txtList.Clear();
							pdInfo.bomArray.Remove(bom);
							pdInfo.num = pdInfo.bomArray.Count + pdInfo.oldNum;
							// The pdListInfo leaves the cabinet only when num reaches zero, which
							// needs oldNum to be 0 as well.
							if (pdInfo.num == 0)
							{
								cab.pdListInfoArray.Remove(pdInfo);
							}
						}
						else
						{
							//局部删除，则将删除节点从BOM中移除
							BOM.Remove(text);
							// The partly picked text keeps its component and leaves BOM; stepping
							// i back keeps the loop on the element that moved into this index.
							i--;
						}
					}
					else//是BOM，但是为孤立文本
					{
						// A single-text component is released outright and its pdListInfo updated
						// the same way as a whole removal.
						text.txtType = TxtType.UNUSED;
						text.bom = null;
						text.cab = null;
						text.pdInfo = null;
						pdInfo.bomArray.Remove(bom);
						pdInfo.num = pdInfo.bomArray.Count + pdInfo.oldNum;
						if (pdInfo.num == 0)
						{
							cab.pdListInfoArray.Remove(pdInfo);
						}
					}
				}
				if (isPickBom)
				{
					label1.Text = "提示：元件删除成功，请继续。点右键退出。";
				}
				else
				{
					label1.Text = "提示：元件删除成功，请继续。点右键拾取新屏柜。";
				}

				//如果局部修改
				if (!(downX <= mouseX || downY <= mouseY || BOM.Count <= 1 || RemoveBomAllFlag))
				{
					//如果拾取确定了父节点
					cabInfo cab = (cabInfo)advTree1.SelectedNode.Tag;
					// Regrouping runs only if both start coordinates exceed the mouse coordinates,
					// more than one released text is left in BOM, and no single component was
					// picked whole. Two whole single-text components "A" and "B" picked that way
					// become one component "A B" under the selected cabinet.
					if (cab != null)
					{
						//新建元件
						//对元器件排序
						DbDumper.pdSort(ref BOM);
						// Same build as the new-component branch; the texts were set to UNUSED
						// above, so they are set back to BOM below.
						pdBomInfo bom = new pdBomInfo();
						for (int i = 0; i < BOM.Count; i++)
						{
							textInfo txt = BOM[i];
							bom.txtList.Add(txt);
							if (i == 0)
							{
								bom.extents = txt.extents;
							}
							else
							{
								bom.extents.AddExtents(txt.extents);
							}
							txt.bom = bom;
							bom.Type += " " + txt.sVal;
						}
						bom.Type = bom.Type.Trim();
						pdListInfo pdInfo = null;
						for (int i = 0; i < cab.pdListInfoArray.Count; i++)
						{
							pdListInfo tmpPd = cab.pdListInfoArray[i];
							if (tmpPd.Type == bom.Type)
							{
								pdInfo = tmpPd;
								break;
							}
						}
						if (pdInfo == null)
						{
							pdInfo = new pdListInfo();
							cab.pdListInfoArray.Add(pdInfo);
						}
						for (int i = 0; i < bom.txtList.Count; i++)
						{
							bom.txtList[i].pdInfo = pdInfo;
							bom.txtList[i].cab = cab;
							bom.txtList[i].txtType = TxtType.BOM;
						}
						pdInfo.cab = cab;
						pdInfo.bomArray.Add(bom);
						pdInfo.isBom = true;
						pdInfo.num = pdInfo.bomArray.Count + pdInfo.oldNum;
						pdInfo.Type = bom.Type;
						UpdateList();
						flag = true;
						if (isPickBom)
						{
							label1.Text = "提示：元件拾取成功，请继续。点右键退出。";
						}
						else
						{
							label1.Text = "提示：元件拾取成功，请继续。点右键拾取新屏柜。";
						}
					}
				}
				// Any release returns true, whether or not regrouping happened.
				UpdateList();
				flag = true;
			}
			return flag;
		}

        /// <summary>
        /// iPickFlag 1 selects cabinet picking. Focus moves to panel1 so its mouse input drives the
        /// pick. isPickBom is left as it was.
        /// </summary>
        public void startPick()
        {
            bShowCabExt = false;
            this.Activate();
            panel1.Focus();
            iPickFlag = 0x01;
            label1.Text = "提示：框选屏柜，点右键取消。";
            panel1.Cursor = cur_cab;
        }

        /// <summary>
        /// iPickFlag 2 selects component picking, and isPickBom makes getBom's prompts offer exit
        /// rather than a new cabinet.
        /// </summary>
        public void startPickBom()
        {
            bShowCabExt = false;
            this.Activate();
            panel1.Focus();
            iPickFlag = 2;
            label1.Text = "提示：元件拾取。点右键退出。";
            panel1.Cursor = cur_bom;
            isPickBom = true;
        }

        public void stopPick()
        {
            // A temporary cabinet's name texts go back to UNUSED and lose their cabinet before the
            // temporary cabinet is dropped.
            if (newTmpCab != null)
            {
                foreach (textInfo t in newTmpCab.cabNameTextList)
                {
                    t.cab = null;
                    t.txtType = TxtType.UNUSED;
                }
                newTmpCab.sName = "";
                newTmpCab.cabNameTextList.Clear();
                newTmpCab = null;
            }
            // Texts saved in oldTextList are restored as CABNAME texts of curNode's cabinet, which
            // is only done when that node is still set.
            if (curNode != null && oldTextList.Count > 0)
            {
                cabInfo cab = (cabInfo)curNode.Tag;
                foreach (textInfo t in oldTextList)
                {
                    t.txtType = TxtType.CABNAME;
                    t.cab = cab;
                    cab.cabNameTextList.Add(t);
                }
                oldTextList.Clear();
                curNode = null;
            }
            // Clearing iPickFlag ends any pick mode; the panel is repainted with the hand cursor.
            iPickFlag = 0;
            panel1.Cursor = cur_hand;
            paintPanel1();
            label1.Text = "提示：图纸区域点右键可进行屏柜拾取或视图缩放。";
        }

        /// <summary>
        /// Zooms to the given extents, then applies a further zoom factor: 0.2 when exactly one
        /// selected entry holds one component and cabinet extents are not shown, otherwise 0.8.
        /// Does nothing without helperDevice.
        /// </summary>
        public void showSelectBom(Teigha.DatabaseServices.Extents3d ext)
        {
            if (helperDevice == null) return;
            ZoomWindow(ext.MinPoint, ext.MaxPoint);
            using (Teigha.GraphicsSystem.View v = helperDevice.ActiveView)
            {
                if (selectBom.Count == 1 && selectBom[0].bomArray.Count == 1 && !bShowCabExt)
                {
                    //如果是单个元器件
                    v.Zoom(0.2);
                }
                else
                {
                    v.Zoom(0.8);
                }
            }

            paintPanel1();
        }
		/// <summary>
		/// Flattens cabList into name, type and count records, then sends them on in one of two
		/// ways, chosen by the argument count. Each failure is shown as its message, source and
		/// method name.
		/// </summary>
		public void Export()
		{
			//构造屏柜集合信息
			List<ExportCabInfo> exportCabList = new List<ExportCabInfo>();
			foreach (cabInfo cab in cabList)
			{
				ExportCabInfo ecab = new ExportCabInfo();
				ecab.sCabName = cab.sName;
				foreach (pdListInfo bom in cab.pdListInfoArray)
				{
					ExportBomInfo ebom = new ExportBomInfo();
					ebom.sBomType = bom.Type;
					ebom.num = bom.num;
					ecab.bomList.Add(ebom);
				}
				exportCabList.Add(ecab);
			}
			if (args != null && args.Length == 6)
			{
				try
				{
					//将解析的内容发送给超人定额
					InsertProductElementInfoToSuperWinner(exportCabList);
				}
				catch (Exception ep)
				{
					string str = ep.Message + " 源：" + ep.Source + " 方法：" + ep.TargetSite.Name;
					MessageBox.Show(str);
				}
			}
            // A single argument is compared upper-cased, so any casing of the keyword selects this
            // path.
            if (args != null && args.Length == 1 && args[0].ToUpper() == "EXWINNER")
            {
				//将解析的内容发送给超人定额
				try
                {
                    Remoted remoted = new Remoted();
                    // The tables are only built and sent when IsExcelActiveSheet returns true;
                    // otherwise nothing happens.
                    if (remoted.IsExcelActiveSheet())
                    {
                        // Two tables are declared. Only the name, the ID link, the model and the
                        // quantity are filled; the remaining columns stay empty.
                        DataSet dataSet = new DataSet();
                        //定义一个表
                        DataTable dt = new DataTable("T_ProjectTree");
                        dt.Columns.Add("F_ProjectTree_ID", typeof(string));//
                        dt.Columns.Add("F_Name", typeof(string));
                        dt.Columns.Add("F_ParentID", typeof(string));
                        dt.Columns.Add("F_OrderID", typeof(int));
                        dt.Columns.Add("F_Model", typeof(string));//规格
                        dt.Columns.Add("F_Number", typeof(int));//工程量
                        dt.Columns.Add("F_Remark", typeof(string));
                        dt.Columns.Add("F_Style", typeof(int));
						dt.Columns.Add("F_XH", typeof(string));//型号
						dt.Columns.Add("F_Name2", typeof(string));//屏柜名称
						dt.Columns.Add("F_Size", typeof(string));//主体外形半宽*厚*高*
						dt.Columns.Add("F_Unit", typeof(string));//单位
						dt.Columns.Add("F_CAD_No_1", typeof(string));//CAD图号
						dt.Columns.Add("F_CAD_No_2", typeof(string));//设备编号
						dataSet.Tables.Add(dt);
                        //定义一个表
                        DataTable dt2 = new DataTable("T_BOM");
                        dt2.Columns.Add("F_BOM_ID", typeof(string));//
						dt2.Columns.Add("F_ProjectTree_ID", typeof(string));
                        dt2.Columns.Add("F_Parent_BOM_ID", typeof(string));
                        dt2.Columns.Add("F_OrderID", typeof(int));
                        dt2.Columns.Add("F_Name", typeof(string));
                        dt2.Columns.Add("F_Model", typeof(string));
                        dt2.Columns.Add("F_Unit", typeof(string));
                        dt2.Columns.Add("F_Numbers", typeof(double));//工程量
                        dt2.Columns.Add("F_Manufacturer", typeof(string));//制造厂家
						dt2.Columns.Add("F_Series", typeof(string));
						dt2.Columns.Add("F_IsSecondary", typeof(int));
						dt2.Columns.Add("F_Remark", typeof(string));
						dataSet.Tables.Add(dt2);

						try
						{
							//插入数据
							foreach (ExportCabInfo cabinfo in exportCabList)
							{
								DataRow ieo = dt.NewRow();
								// Each cabinet gets a fresh GUID, and every one of its component
								// rows copies it as F_ProjectTree_ID, so rows link to their
								// cabinet by that key.
								string prjid = Guid.NewGuid().ToString();
								ieo["F_ProjectTree_ID"] = prjid;
								ieo["F_Name2"] = cabinfo.sCabName;
								dt.Rows.Add(ieo);
								foreach (ExportBomInfo bominfo in cabinfo.bomList)
								{
									DataRow ieb = dt2.NewRow();
									ieb["F_BOM_ID"] = Guid.NewGuid().ToString();
									ieb["F_ProjectTree_ID"] = prjid;
									ieb["F_Model"] = bominfo.sBomType;
									ieb["F_Numbers"] = bominfo.num;
									dt2.Rows.Add(ieb);
								}
							}
						}
						catch (Exception ep)
                        {
                            string str = ep.Message + " 源：" + ep.Source + " 方法：" + ep.TargetSite.Name;
                            MessageBox.Show(str);
                        }
                        // The send runs even if filling rows failed, with whatever rows were added
                        // before the failure.
                        try
                        {
                            remoted.InsertExWinner(dataSet);
                        }
                        catch (Exception e)
                        {
                            string str = e.Message + " 源：" + e.Source + " 方法：" + e.TargetSite.Name;
                            MessageBox.Show(str);
                        }
                    }
                }
                catch (Exception e)
                {
                    string str = e.Message + " 源：" + e.Source + " 方法：" + e.TargetSite.Name;
                    MessageBox.Show(str);
                }
            }
        }

		/// <summary>
		/// Needs an open drawing and at least one cabinet; either missing value shows a notice and
		/// returns.
		/// </summary>
		private void exportXls()
		{
			if (database == null)
			{
				MessageBox.Show("请先打开图纸并识别！", "利驰CAD扒图",
					MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			if (cabList.Count < 1)
			{
				MessageBox.Show("没有数据可导出！", "利驰CAD扒图",
					MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			SaveFileDialog sd = new SaveFileDialog();
			sd.Filter = "Excel文件(*.xls)|*.xls";
			// The default file name is the drawing's name with .xls, in the drawing's own folder.
			string sFileFolder = Path.GetDirectoryName(database.Filename);
			string sFilename = Path.GetFileNameWithoutExtension(database.Filename) + ".xls";
			//加个判断
			if (sFileFolder.Substring(sFileFolder.Length - 1, 1) != @"\")
			{
				// A folder without a trailing backslash gets one so that the name can be appended
				// directly.
				sFileFolder += @"\";
			}
			sd.FileName = sFileFolder + sFilename;
			if (sd.ShowDialog() == DialogResult.OK)
			{
				dataGridView1.EndEdit();
				//设置当前线程为小数点格式。
				System.Globalization.CultureInfo CurrentCI = System.Threading.Thread.CurrentThread.CurrentCulture;
				// The previous culture is restored in finally, on success or failure.
				System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
				// The template comes from embedded bytes. Sheet 0 gets one row per cabinet, and
				// sheet 1 gets component rows grouped by cabinet.
				MemoryStream ms = new System.IO.MemoryStream(DwgGrillTool.Properties.Resources.template);
				try
				{
					NPOI.SS.UserModel.IWorkbook wk = new NPOI.HSSF.UserModel.HSSFWorkbook(ms);
					NPOI.SS.UserModel.ISheet sheet1 = wk.GetSheetAt(0);
					NPOI.SS.UserModel.IRow row = null;
					NPOI.SS.UserModel.ICell cell = null;
					Dictionary<string, NPOI.SS.UserModel.ICellStyle> styles = new Dictionary<string, NPOI.SS.UserModel.ICellStyle>();
					// index is the serial shown to the user, starting at 1; sindex is the sheet
					// row, starting at 2, so template rows 0 and 1 stay as they are.
					int index = 1;
					int sindex = 2;
					foreach (cabInfo cab in cabList)
					{
						row = sheet1.GetRow(sindex);
						if (row == null)
						{
							row = sheet1.CreateRow(sindex);
						}
						//设置屏柜的阿拉伯序号
						cell = row.CreateCell(0);
						cell.SetCellValue(index);
						// Borders go on clones of the template's styles, so its shared styles do
						// not change.
						cell.CellStyle = borderedStyle(wk, styles, cell.CellStyle, NPOI.SS.UserModel.BorderStyle.Thin, NPOI.SS.UserModel.BorderStyle.Thin);
						//设置屏柜名称
						cell = row.CreateCell(1);
						cell.SetCellValue(cab.sName);
						cell.CellStyle = borderedStyle(wk, styles, cell.CellStyle, NPOI.SS.UserModel.BorderStyle.Thin, NPOI.SS.UserModel.BorderStyle.Thin);
						//设置空白
						cell = row.CreateCell(2);
						cell.CellStyle = borderedStyle(wk, styles, cell.CellStyle, NPOI.SS.UserModel.BorderStyle.Thin, NPOI.SS.UserModel.BorderStyle.Thin);
						//设置单位
						cell = row.CreateCell(3);
						cell.SetCellValue("台");
						cell.CellStyle = borderedStyle(wk, styles, cell.CellStyle, NPOI.SS.UserModel.BorderStyle.Thin, NPOI.SS.UserModel.BorderStyle.Thin);
						//设置工程数
						cell = row.CreateCell(4);
						cell.SetCellValue(1);
						cell.CellStyle = borderedStyle(wk, styles, cell.CellStyle, NPOI.SS.UserModel.BorderStyle.Thin, NPOI.SS.UserModel.BorderStyle.Thin);
						//设置单价
						cell = row.CreateCell(5);
						// Column 5 gets a medium right border, closing the table's right edge.
						cell.CellStyle = borderedStyle(wk, styles, cell.CellStyle, NPOI.SS.UserModel.BorderStyle.Medium, NPOI.SS.UserModel.BorderStyle.Thin);

						sindex++;
						index++;
					}
					// sindex - 1 is the last cabinet row; cabList is known to be non-empty, so
					// that row exists with cells 0 to 5. Its bottom border becomes medium to close
					// the table.
					row = sheet1.GetRow(sindex - 1);
					if (row == null)
					{
						row = sheet1.CreateRow(sindex - 1);
					}
					// Cells was filled in creation order 0 to 5, so position matches column here.
					cell = row.Cells[0];
					cell.CellStyle = borderedStyle(wk, styles, cell.CellStyle, NPOI.SS.UserModel.BorderStyle.Thin, NPOI.SS.UserModel.BorderStyle.Medium);
					cell = row.Cells[1];
					cell.CellStyle = borderedStyle(wk, styles, cell.CellStyle, NPOI.SS.UserModel.BorderStyle.Thin, NPOI.SS.UserModel.BorderStyle.Medium);
					cell = row.Cells[2];
					cell.CellStyle = borderedStyle(wk, styles, cell.CellStyle, NPOI.SS.UserModel.BorderStyle.Thin, NPOI.SS.UserModel.BorderStyle.Medium);
					cell = row.Cells[3];           
					cell.CellStyle = borderedStyle(wk, styles, cell.CellStyle, NPOI.SS.UserModel.BorderStyle.Thin, NPOI.SS.UserModel.BorderStyle.Medium);
					cell = row.Cells[4];
					cell.CellStyle = borderedStyle(wk, styles, cell.CellStyle, NPOI.SS.UserModel.BorderStyle.Thin, NPOI.SS.UserModel.BorderStyle.Medium);
					cell = row.Cells[5];
					cell.CellStyle = borderedStyle(wk, styles, cell.CellStyle, NPOI.SS.UserModel.BorderStyle.Medium, NPOI.SS.UserModel.BorderStyle.Medium);

					// On sheet 1, each cabinet gets one row per pdListInfo plus a closing row.
					// Serial and name go only on its first row, and columns 0 and 1 are merged
					// across all of them. Two types at rows 2 and 3 give a closing row 4, merges
					// over 2–4, and the next cabinet at row 5.
					sheet1 = wk.GetSheetAt(1);
					int index2 = 2;
					index = 1;
					int tmpindex = index2;
					foreach (cabInfo cab in cabList)
					{
						foreach (pdListInfo pd in cab.pdListInfoArray)
						{
							row = sheet1.GetRow(index2);
							if (row == null)
							{
								row = sheet1.CreateRow(index2);
							}
							//阿拉伯序号
							cell = row.CreateCell(0);
							if (tmpindex == index2) cell.SetCellValue(index);
							cell.CellStyle = borderedStyle(wk, styles, cell.CellStyle, NPOI.SS.UserModel.BorderStyle.Thin, NPOI.SS.UserModel.BorderStyle.Thin);
							//名称
							cell = row.CreateCell(1);
							if (tmpindex == index2) cell.SetCellValue(cab.sName);
							cell.CellStyle = borderedStyle(wk, styles, cell.CellStyle, NPOI.SS.UserModel.BorderStyle.Thin, NPOI.SS.UserModel.BorderStyle.Thin);
							//型号
							cell = row.CreateCell(2);
							cell.SetCellValue(pd.Type);
							cell.CellStyle = borderedStyle(wk, styles, cell.CellStyle, NPOI.SS.UserModel.BorderStyle.Thin, NPOI.SS.UserModel.BorderStyle.Thin);
							//单位
							cell = row.CreateCell(3);
							cell.SetCellValue("只");
							cell.CellStyle = borderedStyle(wk, styles, cell.CellStyle, NPOI.SS.UserModel.BorderStyle.Thin, NPOI.SS.UserModel.BorderStyle.Thin);
							//工程数
							cell = row.CreateCell(4);
							cell.SetCellValue(pd.num);
							cell.CellStyle = borderedStyle(wk, styles, cell.CellStyle, NPOI.SS.UserModel.BorderStyle.Medium, NPOI.SS.UserModel.BorderStyle.Thin);

							index2++;
						}
						row = sheet1.GetRow(index2);
						if (row == null)
						{
							row = sheet1.CreateRow(index2);
						}
						//阿拉伯序号
						cell = row.CreateCell(0);
						// The closing row carries only styles, with a medium bottom border
						// separating this cabinet from the next.
						cell.CellStyle = borderedStyle(wk, styles, cell.CellStyle, NPOI.SS.UserModel.BorderStyle.Thin, NPOI.SS.UserModel.BorderStyle.Medium);
						//名称
						cell = row.CreateCell(1);
						cell.CellStyle = borderedStyle(wk, styles, cell.CellStyle, NPOI.SS.UserModel.BorderStyle.Thin, NPOI.SS.UserModel.BorderStyle.Medium);
						//型号
						cell = row.CreateCell(2);
						cell.CellStyle = borderedStyle(wk, styles, cell.CellStyle, NPOI.SS.UserModel.BorderStyle.Thin, NPOI.SS.UserModel.BorderStyle.Medium);
						//单位
						cell = row.CreateCell(3);
						cell.CellStyle = borderedStyle(wk, styles, cell.CellStyle, NPOI.SS.UserModel.BorderStyle.Thin, NPOI.SS.UserModel.BorderStyle.Medium);
						//工程数
						cell = row.CreateCell(4);
						cell.CellStyle = borderedStyle(wk, styles, cell.CellStyle, NPOI.SS.UserModel.BorderStyle.Medium, NPOI.SS.UserModel.BorderStyle.Medium);

						NPOI.SS.Util.CellRangeAddress region = new NPOI.SS.Util.CellRangeAddress(tmpindex, index2, 0, 0);
						sheet1.AddMergedRegion(region);
						region = new NPOI.SS.Util.CellRangeAddress(tmpindex, index2, 1, 1);
						sheet1.AddMergedRegion(region);
						index2++;
						tmpindex = index2;
						index++;
					}
					// FileMode.Create overwrites an existing file; on any failure the message is
					// shown and the file is not opened.
					FileStream fs = new FileStream(sd.FileName, FileMode.Create, FileAccess.Write);
					wk.Write(fs);
					fs.Flush();
					fs.Close();
				}
				catch (Exception ep)
				{
					MessageBox.Show(ep.Message);
					return;
				}
				finally
				{
					System.Threading.Thread.CurrentThread.CurrentCulture = CurrentCI;
				}
				//弹出导出文件
				System.Diagnostics.Process.Start(sd.FileName);
			}
        }

		/// <summary>
		/// The template style with the given right and bottom borders, made once per export and
		/// shared by every cell that needs it: an .xls file holds at most 4000 styles.
		/// </summary>
		private static NPOI.SS.UserModel.ICellStyle borderedStyle(NPOI.SS.UserModel.IWorkbook wk, Dictionary<string, NPOI.SS.UserModel.ICellStyle> styles, NPOI.SS.UserModel.ICellStyle from, NPOI.SS.UserModel.BorderStyle right, NPOI.SS.UserModel.BorderStyle bottom)
		{
			// The key joins the source style's index with both border names: index 15 with Thin
			// and Medium gives "15,Thin,Medium". A style already cloned here has its own index, so
			// restyling it gets its own entry.
			string key = from.Index + "," + right + "," + bottom;
			NPOI.SS.UserModel.ICellStyle style;
			if (!styles.TryGetValue(key, out style))
			{
				style = wk.CreateCellStyle();
				style.CloneStyleFrom(from);
				style.BorderRight = right;
				style.BorderBottom = bottom;
				styles[key] = style;
			}
			return style;
		}

    }
}

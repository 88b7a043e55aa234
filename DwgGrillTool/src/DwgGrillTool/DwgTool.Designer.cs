namespace DwgGrillTool
{
    partial class DwgTool
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.titlePanel = new System.Windows.Forms.Panel();
            this.logoPicture = new System.Windows.Forms.PictureBox();
            this.closePicture = new System.Windows.Forms.PictureBox();
            this.maximizePicture = new System.Windows.Forms.PictureBox();
            this.minimizePicture = new System.Windows.Forms.PictureBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.advTree1 = new DevComponents.AdvTree.AdvTree();
            this.node1 = new DevComponents.AdvTree.Node();
            this.nodeConnector1 = new DevComponents.AdvTree.NodeConnector();
            this.elementStyle1 = new DevComponents.DotNetBar.ElementStyle();
            this.elementStyle2 = new DevComponents.DotNetBar.ElementStyle();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.typeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.countColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.quotationButton = new DevComponents.DotNetBar.ButtonX();
            this.excelButton = new DevComponents.DotNetBar.ButtonX();
            this.labelTitle = new System.Windows.Forms.Label();
            this.smallLogoPicture = new System.Windows.Forms.PictureBox();
            this.fullScreenPicture = new System.Windows.Forms.PictureBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.openDrawingPicture = new System.Windows.Forms.PictureBox();
            this.hintPicture = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.treeMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.pickCabinetItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pickComponentsItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearCabinetsItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteCabinetItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addCabinetItem = new System.Windows.Forms.ToolStripMenuItem();
            this.renameCabinetItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rePickNameItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openDrawingItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gridMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteComponentsItem = new System.Windows.Forms.ToolStripMenuItem();
            this.drawingMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.drawingPickCabinetItem = new System.Windows.Forms.ToolStripMenuItem();
            this.drawingPickComponentsItem = new System.Windows.Forms.ToolStripMenuItem();
            this.drawingRePickNameItem = new System.Windows.Forms.ToolStripMenuItem();
            this.drawingDeleteCabinetItem = new System.Windows.Forms.ToolStripMenuItem();
            this.drawingClearCabinetsItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomWindowItem = new System.Windows.Forms.ToolStripMenuItem();
            this.drawingOpenItem = new System.Windows.Forms.ToolStripMenuItem();
            this.styleManager1 = new DevComponents.DotNetBar.StyleManager(this.components);
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.SuspendLayout();
            // 
            // titlePanel: the title bar
            // 
            this.titlePanel.BackColor = System.Drawing.Color.SteelBlue;
            this.titlePanel.Controls.Add(this.logoPicture);
            this.titlePanel.Controls.Add(this.minimizePicture);
            this.titlePanel.Controls.Add(this.maximizePicture);
            this.titlePanel.Controls.Add(this.closePicture);
            this.titlePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.titlePanel.Height = 30;
            this.titlePanel.Name = "titlePanel";
            this.titlePanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.titlePanel_MouseDown);
            this.titlePanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.titlePanel_MouseMove);
            this.titlePanel.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.titlePanel_MouseDoubleClick);
            this.logoPicture.BackColor = System.Drawing.Color.LightSteelBlue;
            this.logoPicture.Dock = System.Windows.Forms.DockStyle.Left;
            this.logoPicture.Image = Properties.Resources.左上角logo;
            this.logoPicture.Name = "logoPicture";
            this.logoPicture.Width = 160;
            this.logoPicture.MouseDown += new System.Windows.Forms.MouseEventHandler(this.logoPicture_MouseDown);
            this.logoPicture.MouseMove += new System.Windows.Forms.MouseEventHandler(this.logoPicture_MouseMove);
            this.closePicture.BackColor = System.Drawing.Color.LightSteelBlue;
            this.closePicture.Dock = System.Windows.Forms.DockStyle.Right;
            this.closePicture.Image = Properties.Resources.关闭;
            this.closePicture.Name = "closePicture";
            this.closePicture.Width = 30;
            this.closePicture.Click += new System.EventHandler(this.closePicture_Click);
            this.closePicture.MouseHover += new System.EventHandler(this.closePicture_MouseHover);
            this.maximizePicture.BackColor = System.Drawing.Color.LightSteelBlue;
            this.maximizePicture.Dock = System.Windows.Forms.DockStyle.Right;
            this.maximizePicture.Image = Properties.Resources.最大化;
            this.maximizePicture.Name = "maximizePicture";
            this.maximizePicture.Width = 30;
            this.maximizePicture.Click += new System.EventHandler(this.maximizePicture_Click);
            this.maximizePicture.MouseHover += new System.EventHandler(this.maximizePicture_MouseHover);
            this.minimizePicture.BackColor = System.Drawing.Color.LightSteelBlue;
            this.minimizePicture.Dock = System.Windows.Forms.DockStyle.Right;
            this.minimizePicture.Image = Properties.Resources.最小化;
            this.minimizePicture.Name = "minimizePicture";
            this.minimizePicture.Width = 30;
            this.minimizePicture.Click += new System.EventHandler(this.minimizePicture_Click);
            this.minimizePicture.MouseHover += new System.EventHandler(this.minimizePicture_MouseHover);
            // 
            // splitContainer1: the cabinet side and the drawing side
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Size = new System.Drawing.Size(1200, 770);
            this.splitContainer1.SplitterDistance = 280;
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            this.splitContainer1.Panel1.Controls.Add(this.buttonPanel);
            this.splitContainer1.Panel1.Padding = new System.Windows.Forms.Padding(4);
            this.splitContainer1.Panel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.splitContainer1_Panel1_MouseDown);
            this.splitContainer1.Panel1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.splitContainer1_Panel1_MouseMove);
            this.splitContainer1.Panel1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.splitContainer1_Panel1_MouseDoubleClick);
            this.splitContainer1.Panel2.Controls.Add(this.openDrawingPicture);
            this.splitContainer1.Panel2.Controls.Add(this.panel1);
            this.splitContainer1.Panel2.Controls.Add(this.tabControl1);
            this.splitContainer1.Panel2.Controls.Add(this.smallLogoPicture);
            this.splitContainer1.Panel2.Controls.Add(this.labelTitle);
            this.splitContainer1.Panel2.Controls.Add(this.fullScreenPicture);
            this.splitContainer1.Panel2.Controls.Add(this.hintPicture);
            this.splitContainer1.Panel2.Controls.Add(this.label1);
            // 
            // splitContainer2: the cabinet tree above the component grid
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer2.Size = new System.Drawing.Size(272, 710);
            this.splitContainer2.SplitterDistance = 300;
            this.splitContainer2.Panel1.Controls.Add(this.advTree1);
            this.splitContainer2.Panel2.Controls.Add(this.dataGridView1);
            // 
            // advTree1
            // 
            this.advTree1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.advTree1.ImageList = this.imageList1;
            this.advTree1.Name = "advTree1";
            this.advTree1.NodesConnector = this.nodeConnector1;
            this.advTree1.NodeStyle = this.elementStyle1;
            this.advTree1.Nodes.Add(this.node1);
            this.advTree1.AfterNodeSelect += new DevComponents.AdvTree.AdvTreeNodeEventHandler(this.advTree1_AfterNodeSelect);
            this.advTree1.BeforeCellEdit += new DevComponents.AdvTree.CellEditEventHandler(this.advTree1_BeforeCellEdit);
            this.advTree1.AfterCellEdit += new DevComponents.AdvTree.CellEditEventHandler(this.advTree1_AfterCellEdit);
            this.advTree1.NodeMouseDown += new DevComponents.AdvTree.TreeNodeMouseEventHandler(this.advTree1_NodeMouseDown);
            this.advTree1.NodeDoubleClick += new DevComponents.AdvTree.TreeNodeMouseEventHandler(this.advTree1_NodeDoubleClick);
            this.advTree1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.advTree1_MouseUp);
            this.node1.ImageIndex = 0;
            this.node1.Name = "node1";
            this.node1.Text = "屏柜列表";
            this.nodeConnector1.LineColor = System.Drawing.SystemColors.ControlText;
            this.elementStyle1.Name = "elementStyle1";
            this.elementStyle1.TextColor = System.Drawing.SystemColors.ControlText;
            this.elementStyle2.Name = "elementStyle2";
            this.elementStyle2.TextColor = System.Drawing.Color.Red;
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList1.Images.Add(Properties.Resources.主面板);
            this.imageList1.Images.Add(Properties.Resources.柜体);
            // 
            // dataGridView1: the selected cabinet's component types and counts
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.typeColumn, this.countColumn });
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersWidth = 40;
            this.dataGridView1.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellEndEdit);
            this.dataGridView1.RowHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView1_RowHeaderMouseClick);
            this.dataGridView1.RowHeaderMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView1_RowHeaderMouseDoubleClick);
            this.dataGridView1.SelectionChanged += new System.EventHandler(this.dataGridView1_SelectionChanged);
            this.dataGridView1.SizeChanged += new System.EventHandler(this.dataGridView1_SizeChanged);
            this.dataGridView1.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.dataGridView1_ColumnWidthChanged);
            this.dataGridView1.Sorted += new System.EventHandler(this.dataGridView1_Sorted);
            this.typeColumn.HeaderText = "型号";
            this.typeColumn.Name = "typeColumn";
            this.typeColumn.Width = 150;
            this.countColumn.HeaderText = "数量";
            this.countColumn.Name = "countColumn";
            this.countColumn.Width = 60;
            // 
            // buttonPanel: the export buttons
            // 
            this.buttonPanel.Controls.Add(this.quotationButton);
            this.buttonPanel.Controls.Add(this.excelButton);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonPanel.Height = 44;
            this.buttonPanel.Name = "buttonPanel";
            this.quotationButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.quotationButton.Image = Properties.Resources.导入报价;
            this.quotationButton.Location = new System.Drawing.Point(8, 8);
            this.quotationButton.Name = "quotationButton";
            this.quotationButton.Size = new System.Drawing.Size(120, 28);
            this.quotationButton.Text = "导入报价";
            this.quotationButton.Click += new System.EventHandler(this.quotationButton_Click);
            this.excelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.excelButton.Image = Properties.Resources.导入ex;
            this.excelButton.Location = new System.Drawing.Point(140, 8);
            this.excelButton.Name = "excelButton";
            this.excelButton.Size = new System.Drawing.Size(120, 28);
            this.excelButton.Text = "导出Excel";
            this.excelButton.Click += new System.EventHandler(this.excelButton_Click);
            // 
            // the drawing side: path, layout tabs, drawing panel, placeholder and status hint
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Location = new System.Drawing.Point(4, 4);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.labelTitle_MouseDown);
            this.labelTitle.MouseMove += new System.Windows.Forms.MouseEventHandler(this.labelTitle_MouseMove);
            this.smallLogoPicture.Image = Properties.Resources.小logo;
            this.smallLogoPicture.Location = new System.Drawing.Point(0, 0);
            this.smallLogoPicture.Name = "smallLogoPicture";
            this.smallLogoPicture.Size = new System.Drawing.Size(94, 24);
            this.smallLogoPicture.Visible = false;
            this.fullScreenPicture.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.fullScreenPicture.BackColor = System.Drawing.Color.LightSteelBlue;
            this.fullScreenPicture.Image = Properties.Resources.全屏;
            this.fullScreenPicture.Location = new System.Drawing.Point(890, 2);
            this.fullScreenPicture.Name = "fullScreenPicture";
            this.fullScreenPicture.Size = new System.Drawing.Size(20, 20);
            this.fullScreenPicture.Click += new System.EventHandler(this.fullScreenPicture_Click);
            this.fullScreenPicture.MouseHover += new System.EventHandler(this.fullScreenPicture_MouseHover);
            this.tabControl1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tabControl1.Location = new System.Drawing.Point(0, 24);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.Size = new System.Drawing.Size(916, 24);
            this.tabControl1.Visible = false;
            this.panel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.panel1.BackColor = System.Drawing.Color.Black;
            this.panel1.Location = new System.Drawing.Point(0, 48);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(916, 694);
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            this.panel1.Resize += new System.EventHandler(this.panel1_Resize);
            this.panel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            this.panel1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseMove);
            this.panel1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseUp);
            this.panel1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDoubleClick);
            this.panel1.Enter += new System.EventHandler(this.panel1_Enter);
            this.panel1.Click += new System.EventHandler(this.panel1_Click);
            this.openDrawingPicture.Anchor = this.panel1.Anchor;
            this.openDrawingPicture.BackColor = System.Drawing.Color.Gainsboro;
            this.openDrawingPicture.Image = Properties.Resources.打开图纸;
            this.openDrawingPicture.Location = this.panel1.Location;
            this.openDrawingPicture.Name = "openDrawingPicture";
            this.openDrawingPicture.Size = this.panel1.Size;
            this.openDrawingPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.openDrawingPicture.DoubleClick += new System.EventHandler(this.openDrawingPicture_DoubleClick);
            this.openDrawingPicture.MouseHover += new System.EventHandler(this.openDrawingPicture_MouseHover);
            this.openDrawingPicture.MouseUp += new System.Windows.Forms.MouseEventHandler(this.openDrawingPicture_MouseUp);
            this.hintPicture.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.hintPicture.Image = Properties.Resources.提示;
            this.hintPicture.Location = new System.Drawing.Point(4, 748);
            this.hintPicture.Name = "hintPicture";
            this.hintPicture.Size = new System.Drawing.Size(16, 16);
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(24, 749);
            this.label1.Name = "label1";
            // 
            // treeMenu: the tree menu
            // 
            this.treeMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openDrawingItem, this.pickCabinetItem, this.pickComponentsItem, this.addCabinetItem,
            this.renameCabinetItem, this.rePickNameItem, this.deleteCabinetItem, this.clearCabinetsItem});
            this.treeMenu.Name = "treeMenu";
            this.treeMenu.Opening += new System.ComponentModel.CancelEventHandler(this.treeMenu_Opening);
            this.openDrawingItem.Image = Properties.Resources.图纸;
            this.openDrawingItem.Text = "打开图纸";
            this.openDrawingItem.Click += new System.EventHandler(this.openDrawingItem_Click);
            this.pickCabinetItem.Image = Properties.Resources.屏柜;
            this.pickCabinetItem.Text = "拾取屏柜";
            this.pickCabinetItem.Click += new System.EventHandler(this.pickCabinetItem_Click);
            this.pickComponentsItem.Image = Properties.Resources.元件;
            this.pickComponentsItem.Text = "拾取元件";
            this.pickComponentsItem.Click += new System.EventHandler(this.pickComponentsItem_Click);
            this.addCabinetItem.Text = "添加屏柜";
            this.addCabinetItem.Click += new System.EventHandler(this.addCabinetItem_Click);
            this.renameCabinetItem.Text = "重命名";
            this.renameCabinetItem.Click += new System.EventHandler(this.renameCabinetItem_Click);
            this.rePickNameItem.Text = "重新拾取柜名";
            this.rePickNameItem.Click += new System.EventHandler(this.rePickNameItem_Click);
            this.deleteCabinetItem.Image = Properties.Resources.删除屏柜;
            this.deleteCabinetItem.Text = "删除屏柜";
            this.deleteCabinetItem.Click += new System.EventHandler(this.deleteCabinetItem_Click);
            this.clearCabinetsItem.Image = Properties.Resources.清空屏柜;
            this.clearCabinetsItem.Text = "清空屏柜";
            this.clearCabinetsItem.Click += new System.EventHandler(this.clearCabinetsItem_Click);
            // 
            // gridMenu: the grid rows
            // 
            this.gridMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.deleteComponentsItem });
            this.gridMenu.Name = "gridMenu";
            this.deleteComponentsItem.Text = "删除";
            this.deleteComponentsItem.Click += new System.EventHandler(this.deleteComponentsItem_Click);
            // 
            // drawingMenu: the drawing; 9, 12, 13 and 14 run the tree menu's own commands
            // 
            this.drawingMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.drawingPickCabinetItem, this.drawingPickComponentsItem, this.drawingRePickNameItem, this.drawingDeleteCabinetItem,
            this.drawingClearCabinetsItem, this.zoomWindowItem, this.drawingOpenItem});
            this.drawingMenu.Name = "drawingMenu";
            this.drawingMenu.Opening += new System.ComponentModel.CancelEventHandler(this.drawingMenu_Opening);
            this.drawingPickCabinetItem.Image = Properties.Resources.屏柜;
            this.drawingPickCabinetItem.Text = "拾取屏柜";
            this.drawingPickCabinetItem.Click += new System.EventHandler(this.drawingPickCabinetItem_Click);
            this.drawingPickComponentsItem.Image = Properties.Resources.元件;
            this.drawingPickComponentsItem.Text = "拾取元件";
            this.drawingPickComponentsItem.Click += new System.EventHandler(this.pickComponentsItem_Click);
            this.drawingRePickNameItem.Text = "重新拾取柜名";
            this.drawingRePickNameItem.Click += new System.EventHandler(this.rePickNameItem_Click);
            this.drawingDeleteCabinetItem.Image = Properties.Resources.删除屏柜;
            this.drawingDeleteCabinetItem.Text = "删除屏柜";
            this.drawingDeleteCabinetItem.Click += new System.EventHandler(this.deleteCabinetItem_Click);
            this.drawingClearCabinetsItem.Image = Properties.Resources.清空屏柜;
            this.drawingClearCabinetsItem.Text = "清空屏柜";
            this.drawingClearCabinetsItem.Click += new System.EventHandler(this.clearCabinetsItem_Click);
            this.zoomWindowItem.Image = Properties.Resources.区域缩放;
            this.zoomWindowItem.Text = "区域缩放";
            this.zoomWindowItem.Click += new System.EventHandler(this.zoomWindowItem_Click);
            this.drawingOpenItem.Image = Properties.Resources.图纸;
            this.drawingOpenItem.Text = "打开图纸";
            this.drawingOpenItem.Click += new System.EventHandler(this.drawingOpenItem_Click);
            // 
            // styleManager1, openFileDialog
            // 
            this.styleManager1.ManagerStyle = DevComponents.DotNetBar.eStyle.Office2007Blue;
            this.openFileDialog.Filter = "DWG图纸(*.dwg)|*.dwg|DXF图纸(*.dxf)|*.dxf";
            this.openFileDialog.Title = "打开CAD图纸";
            // 
            // DwgTool: a borderless window
            // 
            this.ClientSize = new System.Drawing.Size(1200, 800);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.titlePanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Name = "DwgTool";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "利驰CAD扒图";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DwgTool_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DwgTool_KeyDown);
            this.Load += new System.EventHandler(this.DwgTool_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.DwgTool_Paint);
            this.SizeChanged += new System.EventHandler(this.DwgTool_SizeChanged);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

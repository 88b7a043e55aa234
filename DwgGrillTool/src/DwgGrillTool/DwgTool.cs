/*
 * Loads a DWG or DXF drawing into a Teigha Database, shows it in panel1 through a WinGDI graphics
 * device, and draws cabinet and component frames over the rendered drawing. openDwg reads the file
 * and builds one tab per layout. It then calls initializeGraphics, which sets helperDevice and
 * graphics, and dumps blocks through a fresh DbDumper before clearing the cabinet lists.
 * paintPanel1 refreshes the device first, then draws GDI+ rectangles from cabList, selectBom,
 * newTmpCab and selectCabExt. Mouse and wheel handlers change the active view and repaint. The
 * device and its Graphics must be disposed before the Database they were built on.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Teigha.Runtime;
using Teigha.GraphicsSystem;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows;
using log4net;

namespace DwgGrillTool
{
    public partial class DwgTool : Form
    {
        /// <summary>
        /// Win32 BlockInput; openDwg calls it with true and then with false around the block dump.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern void BlockInput(bool Block);
        #region LoadCursorFromFile API函数声明
        [DllImport("user32.dll")] //导入LoadCursorFromFile API函数
        public static extern IntPtr LoadCursorFromFile(string fileName);
        [DllImport("user32.dll")] //导入SetCursor API函数
        public static extern IntPtr SetCursor(IntPtr cursorHandle);
        [DllImport("user32.dll")]//导入DestroyCursor API函数
        public static extern uint DestroyCursor(IntPtr cursorHandle);
        #endregion
        //
        public const int MAXPICKVALUE = 50;
        /// <summary>
        /// These values equal the Win32 WM_NCHITTEST codes for the left, right, top and bottom
        /// edges and the four corners, HTLEFT (10) through HTBOTTOMRIGHT (17).
        /// </summary>
        private const int Guying_HTLEFT = 10;
        private const int Guying_HTRIGHT = 11;
        private const int Guying_HTTOP = 12;
        private const int Guying_HTTOPLEFT = 13;
        private const int Guying_HTTOPRIGHT = 14;
        private const int Guying_HTBOTTOM = 15;
        private const int Guying_HTBOTTOMLEFT = 16;
        private const int Guying_HTBOTTOMRIGHT = 17;
        //
        Teigha.Runtime.Services services;
        //
        System.Drawing.Graphics graphics;
        /// <summary>
        /// Null when no drawing is open or graphics setup failed; paintPanel1, resize and the wheel
        /// handler check for null before they use it.
        /// </summary>
        LayoutHelperDevice helperDevice; //当前选中布局窗口
        Point3dCollection grips = new Point3dCollection();
        //
        Point3d startSelPoint;
        Point3d endSelPoint;
        //
        LayoutManager layoutManager = null;
        /// <summary>
        /// Set to true only after initializeGraphics succeeds for the newly loaded drawing.
        /// </summary>
        bool bIsOpen = false;
        //
        bool bPaintRect = false;
        bool bPaintRectList = true;

        bool bSelZoom = false; //缩放窗口按钮点击 
        /// <summary>
        /// A value of 0 puts the next left press into rectangle mode. A right press sets it back to
        /// -1 and restores the hand cursor.
        /// </summary>
        int bZoomWindow = -1;  //缩放窗口
        /// <summary>
        /// Reset on every mouse press and set again when the press starts a pan.
        /// </summary>
        bool isPan = false;
        /// <summary>
        /// Pixel position of the last mouse press in panel1.
        /// </summary>
        int downX = 0;
        int downY = 0;
        int mouseX = 0;
        int mouseY = 0;
        /// <summary>
        /// panel1 gets cur_hand once a drawing has opened and after a right click leaves
        /// zoom-window mode.
        /// </summary>
        Cursor cur_hand = null;
        Cursor cur_cab = null;
        Cursor cur_bom = null;
        Cursor cur_sel = null;

        public Database database = null;
        public bool isSelectRect = false;
        //CAD对象
        public DbDumper dumper = null;
        //
        public static DwgTool mInstance;
        //
        public int iPickFlag = 0;
        public bool isPickBom = false;
        //拖拽对象
        public List<pdListInfo> selectBom = new List<pdListInfo>();
        /// <summary>
        /// Drawn only while bShowCabExt is true and the extents are not the default empty value. It
        /// gets a 10 pixel margin, wider than the 2 pixel margin used for cabinets.
        /// </summary>
        public Extents3d selectCabExt = new Extents3d();
        public bool bShowCabExt = false;
        //
        public cabInfo newTmpCab = null;

        DevComponents.AdvTree.Node curNode = null;

        List<textInfo> oldTextList = new List<textInfo>();
        //背景柜子集合
        public List<cabInfo> cabList = new List<cabInfo>();
        private ToolTip myTip = new ToolTip();//实例化一个工具提示
        PictureBox picDbl = new PictureBox(); //拉锁
        string[] args = null;      //args[0] "/docpath=" args[1] "/userid="
        private OpenFileDialog openFileDialog;
        //
        public Panel panel1;
        private SplitContainer splitContainer1;
        private Panel titlePanel;
        private PictureBox closePicture;
        private PictureBox minimizePicture;
        private PictureBox maximizePicture;
        private PictureBox logoPicture;
        private SplitContainer splitContainer2;
        private DataGridView dataGridView1;
        private Label labelTitle;
        private ImageList imageList1;
        private ContextMenuStrip treeMenu;
        private ToolStripMenuItem pickCabinetItem;
        private ToolStripMenuItem pickComponentsItem;
        private ToolStripMenuItem clearCabinetsItem;
        private ToolStripMenuItem deleteCabinetItem;
        private ToolStripMenuItem addCabinetItem;
        private ToolStripMenuItem renameCabinetItem;
        private ToolStripMenuItem rePickNameItem;
        private ContextMenuStrip gridMenu;
        private ToolStripMenuItem deleteComponentsItem;
        private PictureBox openDrawingPicture;
        private Label label1;
        private DevComponents.AdvTree.AdvTree advTree1;
        private DevComponents.AdvTree.Node node1;
        private DevComponents.AdvTree.NodeConnector nodeConnector1;
        private DevComponents.DotNetBar.ElementStyle elementStyle1;
        private DevComponents.DotNetBar.ElementStyle elementStyle2;
        private Panel buttonPanel;
        private PictureBox fullScreenPicture;
        private ContextMenuStrip drawingMenu;
        private ToolStripMenuItem drawingPickCabinetItem;
        private ToolStripMenuItem drawingPickComponentsItem;
        private ToolStripMenuItem drawingOpenItem;
        private PictureBox hintPicture;
        private PictureBox smallLogoPicture;
        private ToolStripMenuItem openDrawingItem;
        private ToolStripMenuItem drawingRePickNameItem;
        private ToolStripMenuItem drawingDeleteCabinetItem;
        private ToolStripMenuItem drawingClearCabinetsItem;
        private DataGridViewTextBoxColumn typeColumn;
        private DataGridViewTextBoxColumn countColumn;
        private DevComponents.DotNetBar.ButtonX quotationButton;
        private DevComponents.DotNetBar.StyleManager styleManager1;
        private DevComponents.DotNetBar.ButtonX excelButton;
        private ToolStripMenuItem zoomWindowItem;
        /// <summary>
        /// One tab per entry of the layout dictionary, rebuilt by openDwg.
        /// </summary>
        public TabControl tabControl1;
        //
        private System.Drawing.Point mPoint = new System.Drawing.Point();
        private System.ComponentModel.IContainer components = null;
        //
        public DwgTool(string[] args)
        {
            // Application.Exit asks the message loops to close but does not leave the constructor,
            // so the setup below still runs.
            if (args == null)
            {
                Application.Exit();
            }

            // The static mInstance lets other code reach the single form.
            mInstance = this;

            // The Services object has to exist before any other Teigha call below, and HostAppServ
            // is built on it.
            services = new Teigha.Runtime.Services();

            // Loads the GripPoints and PlotSettingsValidator runtime modules before the form and
            // any database are created.
            Teigha.Runtime.SystemObjects.DynamicLinker.LoadApp("GripPoints", false, false);
            Teigha.Runtime.SystemObjects.DynamicLinker.LoadApp("PlotSettingsValidator", false, false);

            InitializeComponent();

            // Wired in code after InitializeComponent, because panel1 only exists once the
            // designer code has run.
            panel1.MouseWheel += new MouseEventHandler(panel1_MouseWheel);

            HostApplicationServices.Current = new HostAppServ(services);

            this.args = args;
        }

        private void panel1_MouseWheel(object sender, MouseEventArgs e)
        {
          
            // With no drawing loaded, or when its graphics setup failed, there is no helperDevice,
            // so the wheel is ignored before ActiveView is touched.
            if (database == null || helperDevice == null)
                return;
            //
            Teigha.GraphicsSystem.View v = helperDevice.ActiveView;
            try
            { 
                // Puts the view position into device pixels, so mx and my become the offset of the
                // cursor from that point.
                Point3d pos = v.Position;
                pos = pos.TransformBy(v.WorldToDeviceMatrix);
                int mx = (int)pos.X, my = (int)pos.Y;
                mx = e.X - mx; my = e.Y - my;
                // Shifts the view by the cursor offset, zooms, then shifts back, so the drawing
                // zooms around the cursor and not around the view centre. Wheel up gives a factor
                // of 1/0.9, about 1.11, and wheel down gives 0.9. For example, the cursor 100
                // pixels right of the view point stays over the same drawing point after the zoom.
                dollyEx(v, -mx, -my);
                v.Zoom(e.Delta > 0 ? 1.0 / 0.9 : 0.9);
                dollyEx(v, mx, my);
                paintPanel1();
            }
            finally
            {
                // ActiveView hands back a wrapper, and it is disposed after every wheel step.
                if (v != null) v.Dispose();
            }
        }
        //
        private void openDwg()
        {
            // Drag-drop on the tree is switched off and the panel cursor reset before the dialog
            // opens. If the dialog is cancelled, these changes stay as they are.
            this.advTree1.AllowDrop = false;
            stopPick();
            panel1.Cursor = Cursors.Default;

            bPaintRect = false; //选中反色矩形，刷新重新绘制
            //
            if (DialogResult.OK == openFileDialog.ShowDialog(this))
            {
                if (database != null)
                {
                    if (database.Filename == openFileDialog.FileName)
                    {
                        // Answering No leaves the open drawing, device and dumper as they were.
                        if (DialogResult.No == MessageBox.Show("文件已打开，是否重新打开?", "利驰CAD扒图", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                        {
                            return;
                        }
                        // The dumper is disposed here when the same file is reopened; for a
                        // different file the old dumper is disposed and replaced further down,
                        // but only after the new file has loaded.
                        dumper.Dispose();
                        dumper = null;
                    }
                }
                // WorkingDatabase is cleared so that the database about to be disposed is no
                // longer the host's working database.
                if (layoutManager != null)
                {
                    layoutManager.LayoutSwitched -= new LayoutEventHandler(reinitGraphDevice);
                    HostApplicationServices.WorkingDatabase = null;
                    layoutManager = null;
                }
                //
                if (database != null)
                {
                    // The old device and its Graphics go with the old database, so paint never
                    // updates a device bound to a disposed database.
                    if (helperDevice != null)
                    {
                        helperDevice.Dispose();
                        helperDevice = null;
                    }
                    if (graphics != null)
                    {
                        graphics.Dispose();
                        graphics = null;
                    }
                    database.Dispose();
                    database = null;
                }
                bool bSuccess = true;
                //
                database = new Database(false, false);
                this.Cursor = Cursors.WaitCursor;
                //
                if (openFileDialog.FilterIndex == 1)
                {
                    try
                    {
                        // Opened for reading with sharing allowed for other processes, no code
                        // page conversion and an empty password.
                        database.ReadDwgFile(openFileDialog.FileName, FileOpenMode.OpenForReadAndAllShare, false, "");
                    }
                    catch (System.Exception ex)
                    {
                        // On a read failure the half-built Database is disposed and dropped, and
                        // bSuccess then routes to the failure branch, which clears the lists and
                        // shows the placeholder picture.
                        database.Dispose();
                        database = null;
                        MessageBox.Show("图纸打开错误，图纸损坏或版本过高，请检查文件！", "利驰CAD扒图", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        bSuccess = false;
                    }
                }
                else if (openFileDialog.FilterIndex == 2)
                {
                    try
                    {
                        database.DxfIn(openFileDialog.FileName, "");
                    }
                    catch (System.Exception ex)
                    {
                        database.Dispose();
                        database = null;
                        MessageBox.Show("图纸打开错误，图纸损坏或版本过高，请检查文件！", "利驰CAD扒图", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        bSuccess = false;
                    }
                }
                if (bSuccess)
                {
                    //
                    openDrawingPicture.Visible = false;
                    //
                    HostApplicationServices.WorkingDatabase = database;
                    // The layout dictionary is read after WorkingDatabase is set and disposed in
                    // the finally block below.
                    DBDictionary dicLayout = (DBDictionary)database.LayoutDictionaryId.GetObject(OpenMode.ForRead);
                    try
                    {
                        // The tab-change handler is detached while the tabs are cleared and
                        // refilled, so it does not run for each added page. The tabs follow the
                        // dictionary's order, and the control is hidden afterwards.
                        tabControl1.SelectedIndexChanged -= new EventHandler(tabControl1_SelectedIndexChanged);
                        tabControl1.TabPages.Clear();
                        //
                        foreach (DBDictionaryEntry item in dicLayout)
                        {
                            //
                            tabControl1.TabPages.Add(item.Key);
                        }
                        tabControl1.Visible = false;
                        tabControl1.SelectedIndexChanged += new EventHandler(tabControl1_SelectedIndexChanged);
                    }
                    finally
                    {
                        if (dicLayout != null)
                            dicLayout.Dispose();
                    }
                    //
                    DbDumper.dumpTextStyles(database);
                    //
                    DbDumper.clearBlock(database);
                    //
                    //创建图纸操作类
                    layoutManager = LayoutManager.Current;
                    //
                    layoutManager.LayoutSwitched += new LayoutEventHandler(reinitGraphDevice);

                    //
                    if (!initializeGraphics())
                    {
                        // In this branch the new database stays loaded and bIsOpen is false. The
                        // cabinet lists are cleared, and the old dumper is neither disposed nor
                        // replaced.
                        MessageBox.Show("图纸中含有特殊数据，影响扒图。请用AutoCAD打开图纸，拷贝显示实体至新建图纸中。", "利驰CAD扒图", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        clearCabBom();
                        panel1.Invalidate();
                        bIsOpen = false;
                        panel1.Cursor = Cursors.Default;
                        titlePanel.Cursor = Cursors.Default;
                        this.Cursor = Cursors.Default;
                        return;
                    }
                    bIsOpen = true;
                    //
                    if (dumper != null)
                        dumper.Dispose();
                    dumper = new DbDumper();
                    //
                    BlockInput(true);
                    // Keyboard and mouse input is blocked system wide while the blocks are dumped,
                    // so user events cannot reach the form while it is being filled; it is
                    // unblocked even if dumpBlocks throws.
                    try
                    {
                        dumper.dumpBlocks(database);
                    }
                    finally
                    {
                        BlockInput(false);
                    }
                    //清空列表
                    clearCabBom();
                    //
                    labelTitle.Text = openFileDialog.FileName;
                    //
                    resize();

                    panel1.Cursor = cur_hand;
                    panel1.Enabled = true;
                    label1.Text = "提示：图纸区域点右键可进行屏柜拾取或视图缩放。";
                    InitTmpData(openFileDialog.FileName);
                }
                else
                {
                    // On a failed read the placeholder picture comes back and the title is
                    // cleared.
                    openDrawingPicture.Visible = true;
                    clearCabBom();
                    panel1.Invalidate();
                    labelTitle.Text = "";
                    label1.Text = "提示：双击图纸区域可以打开CAD图纸。";
                }
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Runs on every layout switch. The device and Graphics are rebuilt so the view shows the
        /// new active layout. The result of initializeGraphics is not checked, and resize only
        /// paints when helperDevice is not null.
        /// </summary>
        private void reinitGraphDevice(object sender, LayoutEventArgs e)
        {
            helperDevice.Dispose();
            graphics.Dispose();
            initializeGraphics();
            resize();
        }

        /// <summary>
        /// Builds a layout device as initializeGraphics does, but sets no window properties,
        /// palette or plot styles and creates no Graphics. Any exception makes it return false.
        /// </summary>
        private bool isInitializeGraphics()
        {
            try
            {
                //
                using (GsModule gs = (GsModule)
                   SystemObjects.DynamicLinker.LoadModule("WinGDI.txv", false, true))
                using (Device device = gs.CreateDevice())
                {
                    Teigha.GraphicsInterface.ContextForDbDatabase ctx = new Teigha.GraphicsInterface.ContextForDbDatabase(database);
                    ctx.UseGsModel = true;
                    helperDevice = null;

                    helperDevice = LayoutHelperDevice.SetupActiveLayoutViews(device, ctx);
                }
            }
            catch (System.Exception ex)
            {
                return false;
            }
            return true;
        }
        //
        private bool initializeGraphics()
        {
            try
            {
                // The Graphics is kept in a field because its HDC is given to the device. openDwg,
                // reinitGraphDevice and form closing dispose it together with helperDevice.
                graphics = Graphics.FromHwnd(panel1.Handle);
                //
                using (GsModule gs = (GsModule)
                   SystemObjects.DynamicLinker.LoadModule("WinGDI.txv", false, true))
                //
                using (Device device = gs.CreateDevice())
                {
                    // Each property is set only when the device reports that key, so keys the
                    // device does not have are skipped.
                    using (Dictionary props = device.Properties)
                    {
                        if (props.Contains("WindowHWND"))
                            props.AtPut("WindowHWND", new RxVariant((int)panel1.Handle));
                        if (props.Contains("WindowHDC"))
                            props.AtPut("WindowHDC", new RxVariant((int)graphics.GetHdc()));
                        if (props.Contains("DoubleBufferEnabled"))
                            props.AtPut("DoubleBufferEnabled", new RxVariant(true));
                        if (props.Contains("EnableSoftwareHLR"))                    //硬线
                            props.AtPut("EnableSoftwareHLR", new RxVariant(true));
                        if (props.Contains("DiscardBackFaces"))                    //丢掉背面
                            props.AtPut("DiscardBackFaces", new RxVariant(true));
                    }
                    //
                    Teigha.GraphicsInterface.ContextForDbDatabase ctx = new Teigha.GraphicsInterface.ContextForDbDatabase(database);
                    ctx.UseGsModel = true;
                    // Cleared first, so if SetupActiveLayoutViews throws, helperDevice stays null
                    // and the paint and resize checks skip the device.
                    helperDevice = null;
                    //
                    helperDevice = LayoutHelperDevice.SetupActiveLayoutViews(device, ctx);
                    //
                    Aux.preparePlotstyles(database, ctx);
                }
                //
                helperDevice.SetLogicalPalette(Device.DarkPalette);
            }
            catch (System.Exception ex)
            {
                return false;
            }
            return true;
        }

        private void resize()
        {
            // Does nothing until a database is loaded. The device is resized to panel1's whole
            // client area, then repainted.
            if (database == null) return;
            //            
            if (helperDevice != null)
            {
                var newSize = new System.Drawing.Rectangle(0, 0, panel1.Width, panel1.Height);
                helperDevice.OnSize(newSize);
                paintPanel1();
            }
        }

        private void DwgTool_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // A failure to delete the temporary data is ignored so that the form can still
                // close.
                DataHelper.DeleteTmpData();
            }
            catch (System.Exception ex)
            {
            }
            try
            {
                // Resources are released in this order: Graphics, device, database, Teigha
                // services, then the dumper. The whole sequence sits in a catch that ignores
                // errors.
                e.Cancel = false;
                if (graphics != null)
                    graphics.Dispose();
                if (helperDevice != null)
                    helperDevice.Dispose();
                if (database != null)
                    database.Dispose();
                //
                if (services != null)
                    services.Dispose();
                //
                if (dumper != null)
                    dumper.Dispose();
                //
                cabList.Clear();
                // After this, paintPanel1 would find cabList null; its catch swallows the
                // resulting exception.
                cabList = null;
            }
            catch (System.Exception ex)
            {
            }
        }
        void panel1_Paint(object sender, PaintEventArgs e)
        {
            paintPanel1();
        }

        private void paintPanel1()
        {
            //
            if (helperDevice != null)
            {
                //
                try
                {
                    // Renders the drawing into panel1 first, so the GDI+ frames below are drawn on
                    // top of it. Render errors are swallowed.
                    helperDevice.Update();
                }
                catch (System.Exception ex)
                {
                }
            }
            //
            if (database == null)
                return;
            // Any exception in the overlay drawing is caught and ignored, so a bad extents value
            // only drops the frames for that paint.
            try
            {
                //拖拽矩形选中的时候矩形框
                if (bPaintRect)
                {
                    // Converted from world to screen on every paint, so the rectangle follows pan
                    // and zoom.
                    Point3d startPt = toWorldToEye(startSelPoint); //起点
                    Point3d endPt = toWorldToEye(endSelPoint); //终点
                    //
                    float X = (float)Math.Min(startPt.X, endPt.X);
                    float Y = (float)Math.Min(startPt.Y, endPt.Y);
                    float w = (float)Math.Abs(startPt.X - endPt.X);
                    float h = (float)Math.Abs(startPt.Y - endPt.Y);
                    //    
                    Graphics graphics = Graphics.FromHwnd(panel1.Handle);
                    Pen myPen = new Pen(Color.LightGray, 1);//画矩形的边框使用的笔
                    myPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                    myPen.Width = 1;
                    graphics.DrawRectangle(myPen, X, Y, w, h);
                    myPen.Dispose();
                    graphics.Dispose();
                }
                if (dumper != null)
                {
                    if (bPaintRectList && (!bPaintRect))//绘制单框子柜子列表
                    using (Graphics graphics = Graphics.FromHwnd(panel1.Handle))
                    using (Pen myPen = new Pen(Color.Yellow))//画矩形的边框使用的笔
                    {
                        myPen.Width = 1;
                        for (int i = 0; i < cabList.Count; i++)
                        {
                            cabInfo cab = cabList[i];
                            //
                            Extents3d cabExt = new Extents3d();
                            for (int j = 0; j < cab.cabNameTextList.Count; j++)
                            {
                                textInfo cabText = cab.cabNameTextList[j];
                                if (j == 0)
                                {
                                    cabExt = cabText.extents;
                                }
                                else
                                {
                                    cabExt.AddExtents(cabText.extents);
                                }
                            }
                            //
                            if (tabControl1.SelectedTab != null && tabControl1.SelectedTab.Text.ToString() == cab.CurrentLayout)
                            { 
                                //
                                if (cabExt != new Extents3d())
                                {
                                    myPen.Color = Color.Yellow;
                                    myPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                                    //
                                    Point3d startPt, endPt;
                                    startPt = toWorldToEye(cabExt.MinPoint); //起点
                                    endPt = toWorldToEye(cabExt.MaxPoint); //终点
                                    //
                                    float X0 = (float)Math.Min(startPt.X, endPt.X) - 2;
                                    float Y0 = (float)Math.Min(startPt.Y, endPt.Y) - 2;
                                    float W0 = (float)Math.Abs(startPt.X - endPt.X) + 4;
                                    float H0 = (float)Math.Abs(startPt.Y - endPt.Y) + 4;

                                    // A cabinet counts as selected when the tree's selected node
                                    // is at level 1 and its Tag is this cabinet. It gets a yellow
                                    // fill at alpha 127; the others get white. Both get a red
                                    // border.
                                    if (advTree1.SelectedNode != null && advTree1.SelectedNode.Level == 1 && cab == (cabInfo)advTree1.SelectedNode.Tag)
                                    {
                                        myPen.Color = Color.Red;
                                        using (Brush brush = new SolidBrush(Color.FromArgb(127, Color.Yellow))) graphics.FillRectangle(brush, X0, Y0, W0, H0);
                                    }
                                    else
                                    {
                                        myPen.Color = Color.Red;
                                        using (Brush brush = new SolidBrush(Color.FromArgb(127, Color.White))) graphics.FillRectangle(brush, X0, Y0, W0, H0);
                                    }
                                    //
                                    graphics.DrawRectangle(myPen, X0, Y0, W0, H0);
                                }
                                //
                                for (int j = 0; j < cab.pdListInfoArray.Count; j++)
                                {
                                    // Component rows use a dashed yellow frame by default. A row
                                    // in selectBom switches to solid orange and gets an orange
                                    // fill over its usual one.
                                    myPen.Color = Color.Yellow;
                                    myPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                                    //
                                    pdListInfo pdListInfo = cab.pdListInfoArray[j];
                                    bool bInDraggingList = false;
                                    if (selectBom.Contains(pdListInfo))
                                    {
                                        myPen.Color = Color.Orange;
                                        myPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                                        bInDraggingList = true;
                                    }

                                    //有效行
                                    for (int k = 0; k < pdListInfo.bomArray.Count; k++)
                                    {
                                        // Each row of bomArray gets its own padded frame, using
                                        // the same 2 pixel margin as the cabinet.
                                        Extents3d ex = pdListInfo.bomArray[k].extents;
                                        //
                                        Point3d startPt, endPt;
                                        startPt = toWorldToEye(ex.MinPoint); //起点
                                        endPt = toWorldToEye(ex.MaxPoint); //终点
                                        //
                                        float X0 = (float)Math.Min(startPt.X, endPt.X) - 2;
                                        float Y0 = (float)Math.Min(startPt.Y, endPt.Y) - 2;
                                        float W0 = (float)Math.Abs(startPt.X - endPt.X) + 4;
                                        float H0 = (float)Math.Abs(startPt.Y - endPt.Y) + 4;                                        
                                        //
                                        if (advTree1.SelectedNode != null && advTree1.SelectedNode.Level == 1 && cab == (cabInfo)advTree1.SelectedNode.Tag)
                                        {
                                            using (Brush brush = new SolidBrush(Color.FromArgb(127, Color.Yellow))) graphics.FillRectangle(brush, X0, Y0, W0, H0);  
                                        }
                                        else
                                        {
                                            using (Brush brush = new SolidBrush(Color.FromArgb(127, Color.White))) graphics.FillRectangle(brush, X0, Y0, W0, H0);
                                        }
                                        if (bInDraggingList)
                                        {
                                            using (Brush brush = new SolidBrush(Color.FromArgb(127, Color.Orange))) graphics.FillRectangle(brush, X0, Y0, W0, H0);
                                        }
                                        graphics.DrawRectangle(myPen, X0, Y0, W0, H0);
                                        //
                                    }
                                }
                            }
                        }
                        //
                        if (newTmpCab != null)
                        {
                            // The pending cabinet is framed only when it has name texts and
                            // belongs to the selected layout.
                            cabInfo cab = newTmpCab;
                            //
                            Extents3d cabExt = new Extents3d();
                            for (int j = 0; j < cab.cabNameTextList.Count; j++)
                            {
                                textInfo cabText = cab.cabNameTextList[j];
                                if (j == 0)
                                {
                                    cabExt = cabText.extents;
                                }
                                else
                                {
                                    cabExt.AddExtents(cabText.extents);
                                }
                            }
                            //
                            if (tabControl1.SelectedTab != null && cabExt != new Extents3d() && tabControl1.SelectedTab.Text.ToString() == cab.CurrentLayout)
                            {
                                myPen.Color = Color.Yellow;
                                myPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                                Point3d startPt, endPt;
                                startPt = toWorldToEye(cabExt.MinPoint); //起点
                                endPt = toWorldToEye(cabExt.MaxPoint); //终点
                                //
                                float X0 = (float)Math.Min(startPt.X, endPt.X) - 2;
                                float Y0 = (float)Math.Min(startPt.Y, endPt.Y) - 2;
                                float W0 = (float)Math.Abs(startPt.X - endPt.X) + 4;
                                float H0 = (float)Math.Abs(startPt.Y - endPt.Y) + 4;

                                myPen.Color = Color.Red;
                                using (Brush brush = new SolidBrush(Color.FromArgb(127, Color.Yellow))) graphics.FillRectangle(brush, X0, Y0, W0, H0);
                                graphics.DrawRectangle(myPen, X0, Y0, W0, H0);
                            }
                        }
                        //
                        if (bShowCabExt && selectCabExt != new Extents3d())
                        {
                            Point3d startPt, endPt;
                            startPt = toWorldToEye(selectCabExt.MinPoint); //起点
                            endPt = toWorldToEye(selectCabExt.MaxPoint); //终点
                            //
                            float X0 = (float)Math.Min(startPt.X, endPt.X) - 10;
                            float Y0 = (float)Math.Min(startPt.Y, endPt.Y) - 10;
                            float W0 = (float)Math.Abs(startPt.X - endPt.X) + 20;
                            float H0 = (float)Math.Abs(startPt.Y - endPt.Y) + 20;
                            myPen.Color = Color.Yellow;
                            myPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                            graphics.DrawRectangle(myPen, X0, Y0, W0, H0);
                        }
                    }
                }
            }
            catch
            {
            }
        }
        //
        private void panel1_Resize(object sender, EventArgs e)
        {
            resize();
        }

        private void DwgTool_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                // Escape ends pick mode. Invalidating the device makes the next Update redraw it
                // fully, and invalidating the form causes a repaint.
                case Keys.Escape: // 取消
                    {
                        iPickFlag = 0;
                        if (helperDevice != null)
                            helperDevice.Invalidate();
                        //
                        this.Invalidate();
                    }
                    break;
                // Plus, minus and comma are caught here but do nothing.
                case Keys.Oemplus:
                    break;
                case Keys.OemMinus:
                    break;
                case Keys.Oemcomma:
                    break;
                default:
                    break;
            }

        }

        ///
        /// 鼠标操作事件部分，平移，显示缩放
        ///
        private void panel1_MouseDown(object sender, MouseEventArgs e)
        {
            //
            downX = e.X;
            // The press point is stored in every mode, and isPan starts as false.
            downY = e.Y;
            isPan = false;
            // bSelZoom is checked first, then iPickFlag, then zoom-window mode. Only when none of
            // these holds does a press start a pan.
            if (bSelZoom)
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    // The start corner is stored in world coordinates so the rectangle stays fixed
                    // to the drawing while it is drawn.
                    startSelPoint = toEyeToWorld(e.X, e.Y);
                    isSelectRect = true;
                }
            }
            else
            {
                if (iPickFlag != 0)
                {
                    if (e.Button == System.Windows.Forms.MouseButtons.Left)
                    {
                        startSelPoint = toEyeToWorld(e.X, e.Y);
                        isSelectRect = true;
                    }
                }
                else if (bZoomWindow == 0)
                {
                    // In zoom-window mode, a right press ends the mode instead of starting a
                    // rectangle.
                    if (e.Button == System.Windows.Forms.MouseButtons.Right)
                    {
                        panel1.Cursor = cur_hand;
                        bZoomWindow = -1;
                    }
                    else if (e.Button == System.Windows.Forms.MouseButtons.Left)
                    {
                        startSelPoint = toEyeToWorld(e.X, e.Y);
                        isSelectRect = true;
                    }
                }
                else
                {//移动图纸
                    isPan = true;
                }
                // Outside bSelZoom, a middle press always pans, even in pick or zoom-window mode.
                if(e.Button == System.Windows.Forms.MouseButtons.Middle)//中键 
                {
                    isPan = true;
                }
            }
        }
        //
        private void dollyEx(Teigha.GraphicsSystem.View pView, double x, double y)
        {
            // x is negated to build the shift vector. Inverting ScreenMatrix times
            // ProjectionMatrix turns this pixel shift into an eye-space vector, which is then
            // applied to the view with Dolly.
            Vector3d pos = new Vector3d(-x, y, 0.0);

            pos = pos.TransformBy((pView.ScreenMatrix * pView.ProjectionMatrix).Inverse());

            pView.Dolly(pos);
        }

        //矩形选择
        private void SelZoom(Teigha.Geometry.Point3d spt, Teigha.Geometry.Point3d ept)
        {
            // ZoomWindow is given both corners in world coordinates. The flags are then cleared
            // and the panel repainted, so the dotted rectangle is gone after the zoom.
            this.ZoomWindow(spt, ept);
            bPaintRect = false;
            isSelectRect = false;
            paintPanel1();
        }
    }
}

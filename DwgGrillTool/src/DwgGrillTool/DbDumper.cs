/*
 * Collects visible single-line and multi-line text from a Teigha drawing database into textArray
 * as one textInfo per non-empty string, holding its raw and space-stripped text, extents, centre
 * point, object id and handle. dumpBlocks walks every block table record and each entity in it,
 * hands DBText and MText to dumpDBText or dumpMText by runtime class name, can keep only text
 * centred inside a rectangle, and then orders the list with pdSort. Static helpers prepare a
 * database beforehand: clearBlock erases blank text and dumpTextStyles swaps in a default font.
 * Other static helpers compare and split label strings. textArray keeps growing across dump calls
 * until Clear is called.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsInterface;
using Teigha.GraphicsSystem;
using Teigha.Runtime;


namespace DwgGrillTool
{


    public class DbDumper
    {
        Database database;
        public static string errInfo = ""; //记录错误信息
        /// <summary>
        /// Filled by dumpMText and dumpDBText and reordered by pdSort at the end of each dumpBlocks
        /// call; after Dispose it is null and must not be used again.
        /// </summary>
        public List<textInfo> textArray = null;
        /// <summary>
        /// Holds only the message of the most recent Teigha exception caught while reading an
        /// entity; earlier messages are overwritten and the dump carries on.
        /// </summary>
        public string lastErrInfo = "";

        /// <summary>
        /// Cached once per process by getFontList as font names joined with "\r\n"; it is refilled
        /// only while it is still null or empty.
        /// </summary>
        static string _envFontList; //计算机环境中所安装的字体列表，用以检测原图中引用的字体是否存在，如果不存在则给出错误提示(获取有点慢，所以采用全局变量的方式来保存,不要经常重复刷新)

        public DbDumper()
        {
            textArray = new List<textInfo>();
        }

        public void Clear()
        {
            textArray.Clear();
        }

        /// <summary>
        /// Leaves textArray null, so Clear and both dumpBlocks overloads would throw afterwards.
        /// </summary>
        public void Dispose()
        {
            if (textArray != null)
            {
                textArray.Clear();
                textArray = null;
            }
        }

        private void dumpEntity(Entity pEnt)
        {
            if (!pEnt.Visible) //如果是不可见实体，则跳过( Entity.Visible -Gets or sets the visibility flag of this entity. true if this Entity is visible, false otherwise. )
                return;

            // Dispatch uses the runtime class name, so only entities whose class is exactly
            // AcDbText or AcDbMText are collected; every other entity type is ignored.
            string type = pEnt.GetRXClass().Name;
            switch (type)
            {
                case "AcDbText":
                    dumpDBText((DBText)pEnt);
                    break;
                case "AcDbMText":
                    dumpMText((MText)pEnt);
                    break;
            }
        }


        /// <summary>
        /// Only visible entities are checked, so hidden blank text survives clearBlock.
        /// </summary>
        static void clearEntity(Entity pEnt)
        {
            if (!pEnt.Visible) //如果是不可见实体，则跳过( Entity.Visible -Gets or sets the visibility flag of this entity. true if this Entity is visible, false otherwise. )
                return;

            string type = pEnt.GetRXClass().Name;
            switch (type)
            {
                case "AcDbText":
                    {
                        DBText pText = (DBText)pEnt;
                        // A string of only whitespace also counts as empty, since it trims to "".
                        if (pText.TextString.Trim() == "")
                        {
                            pText.Erase();
                        }
                    }

                    break;
                case "AcDbMText":
                    {
                        MText mt = (MText)pEnt;
                        if (mt.Text.Trim() == "")
                        {
                            mt.Erase();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// startPt is the upper-left and endPt the lower-right corner, and the test is strict.
        /// Example: start (0,100) and end (50,0) keep a text centred at (25,40), but one centred at
        /// (50,40) on the right edge is dropped.
        /// </summary>
        private void dumpEntity(Entity pEnt, Point3d startPt, Point3d endPt) //只吸附在指定区域中的标注
        {
            // Extents are read before the visibility check in dumpEntity, so an invisible entity
            // is still measured here and is filtered out afterwards.
            Point3d pt1 = pEnt.GeometricExtents.MaxPoint;
            Point3d pt2 = pEnt.GeometricExtents.MinPoint; //MInPoint 和 MaxPoint的得到的几何中心点有可能会出界( 文字方向从左下到右上)
            double x = (pt2.X + pt1.X) / 2;
            double y = (pt2.Y + pt1.Y) / 2;
            if (x > startPt.X & x < endPt.X & y < startPt.Y & y > endPt.Y)
                dumpEntity(pEnt);
        }

        private void dumpMText(MText pMText)
        {
            // The test uses Contents, which includes formatting codes, while the stored strings
            // come from the plain Text property.
            if (pMText.Contents.Trim() != "")
            {
                textInfo item = new textInfo();
                string str = pMText.Text.Trim();
                str = clearSpace(str);
                // sVal keeps the trimmed text as drawn and sText holds the clearSpace version, so
                // callers can match on either form.
                item.sVal = pMText.Text.Trim();
                item.sText = str;
                item.extents = pMText.GeometricExtents;
                item.ID = pMText.Id;
                Point3d pt1 = pMText.GeometricExtents.MaxPoint;
                Point3d pt2 = pMText.GeometricExtents.MinPoint;
                // The stored point is the centre of the bounding box, e.g. extents (10,20)-(30,24)
                // give (20,22).
                double x = (pt2.X + pt1.X) / 2;
                double y = (pt2.Y + pt1.Y) / 2;
                item.point = new Point2d(x, y);
                item.handle = pMText.Handle.ToString();
                textArray.Add(item);

                // The match is against the exact name "*PAPER_SPACE" in any letter case; the UI
                // tab control is shown at most once and is never hidden here.
                if (pMText.BlockName.ToUpper() == "*PAPER_SPACE" && !DwgTool.mInstance.tabControl1.Visible) //MText位于图纸空间-则显示2D绘图视图
                {
                    DwgTool.mInstance.tabControl1.Visible = true;
                }
            }

        }

        //计算标注文字的中心点
        private void dumpDBText(DBText pText)
        {
            if (pText.TextString.Trim() != "")
            {
                textInfo item = new textInfo();
                string str = pText.TextString.Trim();
                str = clearSpace(str);
                item.sVal = pText.TextString.Trim();
                item.extents = pText.GeometricExtents;
                item.sText = str;
                item.ID = pText.Id;
                Point3d pt1 = pText.GeometricExtents.MaxPoint;
                Point3d pt2 = pText.GeometricExtents.MinPoint;
                double x = (pt2.X + pt1.X) / 2;
                double y = (pt2.Y + pt1.Y) / 2;
                item.point = new Point2d(x, y);
                item.handle = pText.Handle.ToString();
                textArray.Add(item);

                if (pText.BlockName.ToUpper() == "*PAPER_SPACE" && !DwgTool.mInstance.tabControl1.Visible) //DBText位于图纸空间-则显示2D绘图视图
                {
                    DwgTool.mInstance.tabControl1.Visible = true;
                }
            }
        }

        //获取模型空间和各个图纸空间的块列表
        public void dumpBlocks(Database pDb)
        {
            database = pDb;
            // Every record in the block table is visited, block definitions included, and each
            // record and entity is disposed by its using block as soon as it is read.
            using (BlockTable blockTable = (BlockTable)pDb.BlockTableId.GetObject(OpenMode.ForRead))
            {
                foreach (ObjectId id in blockTable)
                {
                    using (BlockTableRecord btr = (BlockTableRecord)id.GetObject(OpenMode.ForRead))
                    {
                        foreach (ObjectId entId in btr)
                        {
                            // A failure on one entity is recorded in lastErrInfo and skipped, so
                            // one bad entity does not stop the rest of the dump.
                            try
                            {
                                using (Entity ent = (Entity)entId.GetObject(OpenMode.ForRead))
                                {
                                    dumpEntity(ent);
                                }
                            }
                            catch (Teigha.Runtime.Exception ex)
                            {
                                lastErrInfo = ex.Message;
                            }
                        }
                    }
                }
            }
            // Sorting runs over the whole accumulated list, including items kept from earlier
            // calls that were not cleared.
            pdSort(ref textArray);
        }

        /// <summary>
        /// 清除各个空间中内容为空的文本
        /// </summary>
        /// <param name="pDb"></param>
        public static void clearBlock(Database pDb)
        {
            using (BlockTable blockTable = (BlockTable)pDb.BlockTableId.GetObject(OpenMode.ForRead))
            {
                foreach (ObjectId id in blockTable)
                {
                    using (BlockTableRecord btr = (BlockTableRecord)id.GetObject(OpenMode.ForRead))
                    {
                        foreach (ObjectId entId in btr)
                        {
                            try
                            {
                                // Entities are opened for write inside a read-only block record so
                                // that clearEntity can erase them; any Teigha exception is
                                // silently ignored.
                                using (Entity ent = (Entity)entId.GetObject(OpenMode.ForWrite))
                                {
                                    clearEntity(ent);
                                }
                            }
                            catch (Teigha.Runtime.Exception ex)
                            {
                            }
                        }
                    }
                }
            }

        }

        //指定区域，获取模型空间和各个图纸空间的块列表
        public void dumpBlocks(Database pDb, Point3d startPt, Point3d endPt)
        {
            database = pDb;
            using (BlockTable blockTable = (BlockTable)pDb.BlockTableId.GetObject(OpenMode.ForRead))
            {
                foreach (ObjectId id in blockTable)
                {
                    using (BlockTableRecord btr = (BlockTableRecord)id.GetObject(OpenMode.ForRead))
                    {
                        foreach (ObjectId entId in btr)
                        {
                            try
                            {
                                using (Entity ent = (Entity)entId.GetObject(OpenMode.ForRead))
                                {
                                    dumpEntity(ent, startPt, endPt);
                                }
                            }
                            catch (Teigha.Runtime.Exception ex)
                            {
                                lastErrInfo = ex.Message;
                            }
                        }
                    }
                }
            }
            pdSort(ref textArray);
        }

        //获取计算机已安装字体的列表
        public static string getFontList()
        {
            // A cached list is reused; it is rebuilt only when the cache is null or empty, e.g.
            // when no fonts were found on an earlier call.
            if (!string.IsNullOrEmpty(_envFontList))
            {
                return _envFontList;
            }

            System.Drawing.Text.InstalledFontCollection fonts = new System.Drawing.Text.InstalledFontCollection();
            System.Drawing.FontFamily[] ffs = fonts.Families;

            //将字体族 数组类型转换成字符串
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (System.Drawing.FontFamily font in ffs)
            {
                sb.Append(font.Name + "\r\n");
            }

            _envFontList = sb.ToString();
            return _envFontList;
        }

        //将标注文件中不存在的字体类型替换成环境中存在的字体 （统一替换成系统默认字体）
        public static void dumpTextStyles(Database pDb)
        {
            using (TextStyleTable textStyleTable = (TextStyleTable)pDb.TextStyleTableId.GetObject(OpenMode.ForWrite))
            {
                foreach (ObjectId id in textStyleTable)
                {
                    using (TextStyleTableRecord tstr = (TextStyleTableRecord)id.GetObject(OpenMode.ForWrite))
                    {
                        FontDescriptor pFont = tstr.Font;
                        // A style is changed when its typeface is empty or is not found in the
                        // cached font list.
                        if (!(getFontList().Contains(pFont.TypeFace) && pFont.TypeFace != "")) //如果环境变量中找不到指定的字体或未指定字体, 则进行替换
                        {
                            //1. 默认字体替换
                            FontDescriptor pFont2 = new FontDescriptor("宋体", pFont.Bold, pFont.Italic, pFont.CharacterSet, pFont.PitchAndFamily);
                            tstr.Font = pFont2;
                        }
                    }
                }
            }
        }

        //重载字符串比较函数 （1, 2, 10）
        public static int Compare(string str1, string str2)
        {
            //将字符串分解成字符和数字
            string chr1 = null, num1 = null, chr2 = null, num2 = null;
            splitCharAndNum(str1, ref chr1, ref num1);
            splitCharAndNum(str2, ref chr2, ref num2);

            // A numeric part that int.Parse rejects, e.g. one too long for an int, is treated as
            // 0.
            int int1 = 0, int2 = 0;
            try
            {
                int1 = int.Parse(num1);
            }
            catch
            {
                int1 = 0;
            }

            try
            {
                int2 = int.Parse(num2);
            }
            catch
            {
                int2 = 0;
            }

            // Text prefixes decide first, and the trailing numbers only break ties. Example: "A2"
            // vs "A10" splits into "A"/2 and "A"/10 and returns -8, so "A2" sorts before "A10".
            if (String.Compare(chr1, chr2) != 0)
            {
                return String.Compare(chr1, chr2);
            }
            else
                return (int1 - int2);
        }

        //扫描指定字符串末尾的数字并将结果分离出来
        public static void splitCharAndNum(string srcStr, ref string charStr, ref string numStr)
        {
            // On null both ref outputs are left unchanged.
            if (srcStr == null)
                return;

            char[] chrArr = srcStr.ToCharArray();
            int index = -1;
            //从尾部往头扫描出第一个非数字的字符位置
            for (int i = chrArr.Length - 1; i >= 0; i--)
            {
                // index stays -1 when the string is all digits, which makes charStr empty and
                // numStr the whole string. Example: "B12" gives "B" and "12", while "ABC" gives
                // "ABC" and "" turned into "0".
                if (chrArr[i] > '9' || chrArr[i] < '0') //找到了第一个不是数字的字符位置
                {
                    index = i;
                    break;
                }
            }
            charStr = srcStr.Substring(0, index + 1);
            numStr = srcStr.Substring(index + 1);
            if (numStr == null || numStr == "")
                numStr = "0";
        }

        //分割出房间号码中的层名称(汉字部分)和房间名称（英文和数字部分）
        public static bool splitCAndE(string srcStr, ref string CStr, ref string EStr)
        {
            if (srcStr == null || srcStr == "")
                return false;

            char[] chrArr = srcStr.ToCharArray();
            if (chrArr.Length < 1)
                return false;

            // Code points at or above 0x4E00 count as Chinese characters here, and the string must
            // start with one.
            if (chrArr[0] < 0x4E00) //如果包含层名的话，肯定以汉字开始, '一'的
                return false;

            int index = -1;
            // The loop stops before index 0, so a string whose only such character is the first
            // one returns false. Example: two such characters followed by "A101" give index 1,
            // CStr the two characters and EStr "A101".
            for (int i = chrArr.Length - 1; i > 0; i--)
            {
                if (chrArr[i] >= 0x4E00) //找到了最后一个汉字的位置
                {
                    index = i;
                    break;
                }
            }

            if (index == -1)
                return false;

            CStr = srcStr.Substring(0, index + 1);
            EStr = srcStr.Substring(index + 1);

            return true;
        }

        //过滤字符串中的空格
        public static string clearSpace(string str)
        {
            // Strings under three characters are returned as is. Longer input must not start or
            // end with a space, because neighbours at i-1 and i+1 are read; the trimmed text from
            // dumpMText and dumpDBText meets this.
            if (str.Length < 3)
                return str;

            char[] chrArr = str.ToCharArray();
            string newStr = "";
            for (int i = 0; i < chrArr.Length; i++)
            {
                // Both the ASCII space and the ideographic space U+3000 count as spaces.
                if (chrArr[i] == ' ' || chrArr[i] == (char)12288)
                {
                    // Every space is dropped except one that follows a character at or above
                    // 0x4E00 and is itself followed by another space. Example: X, two spaces, Y (X
                    // and Y Chinese) becomes X, one space, Y, while "A B" becomes "AB".
                    if (chrArr[i - 1] >= 0x4E00 | chrArr[i + 1] >= 0x4E00)
                    {
                        if (chrArr[i + 1] == ' ' || chrArr[i + 1] == (char)12288) // 紧跟着另一个半角或全角空格时保留当前空格
                        {
                            newStr += chrArr[i].ToString();
                        }
                        continue;
                    }
                    else
                        continue;
                }
                newStr += chrArr[i].ToString();
            }

            return newStr;
        }

        //按标签的先上后下；再从左往右的两个原则进行排序
        public static void pdSort(ref List<textInfo> txtList)
        {
            // A bubble sort that repeats full passes until a pass makes no swap; an empty or
            // one-item list needs no pass.
            bool m_end;//是否已经完成排序的标志
            do
            {
                m_end = true;//先认为已经不需要继续排序
                for (int k = 0; k < txtList.Count - 1; k++)
                {

                    // Larger Y is higher, so an item whose top edge is more than 2 units below the
                    // next one's is swapped to come after it.
                    if (txtList[k].extents.MaxPoint.Y < txtList[k + 1].extents.MaxPoint.Y - 2) //最上面的为起始
                    {
                        m_end = false;//发现不对的，需要继续排序
                        textInfo pd = txtList[k];
                        txtList[k] = txtList[k + 1];
                        txtList[k + 1] = pd;
                    }
                    else
                    {
                        // Tops within 2 units count as the same row and are then ordered by left
                        // edge. Example: tops 10 and 11.5 differ by 1.5, so MinPoint.X decides; a
                        // difference of exactly 2 causes no swap under either test.
                        if (Math.Abs(txtList[k + 1].extents.MaxPoint.Y - txtList[k].extents.MaxPoint.Y) < 2)//如果两个纵坐标差不多在2米内，则认为是同一直线的
                        {
                            if (txtList[k].extents.MinPoint.X > txtList[k + 1].extents.MinPoint.X) //最左边的为起始
                            {
                                m_end = false;//发现不对的，需要继续排序
                                textInfo pd = txtList[k];
                                txtList[k] = txtList[k + 1];
                                txtList[k + 1] = pd;
                            }
                        }
                    }



                }
            } while (!m_end);

        }


    }
}

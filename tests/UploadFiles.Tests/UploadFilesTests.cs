/*
 * Checks the upload path that reads a quotation workbook into a DataSet. Book builds an .xlsx
 * whose defined names mark a project reserve, one cabinet's data range and that cabinet's reserve.
 * NewDs gives the DataSet shape that the reader fills, and CheckResult compares the project totals
 * and BOM rows read back. Upload runs the command-line entry by reflection, with every space in a
 * path sent as '*', and then reads the stored products XML. The remaining tests call
 * ExcelDataSource.GetExcelData directly, or BomSrv.Insert on a bare table.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using ExcelAddIn4Scm.Common;
using ExcelAddIn4Scm.Project;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Velnera.Common.DTO;
using Velnera.Utils;
using Xunit;

namespace UploadFiles.Tests
{
    public class UploadFilesTests
    {
        /// <summary>
        /// A single cabinet id is used throughout: it is built into two defined names, and every
        /// BOM row read must carry it as F_ProjectTree_ID.
        /// </summary>
        static readonly Guid Cab = Guid.NewGuid();

        // dsOut.dat's shape: one project row, T_BOM with the columns BomSrv sets.
        static DataSet NewDs()
        {
            var ds = new DataSet();
            ds.Tables.Add("T_ProjectInfo").Columns.Add("F_price");
            ds.Tables[0].Rows.Add("");
            var bom = ds.Tables.Add("T_BOM");
            // F_OrderID is an int and F_Numbers a double, so ordering and quantities compare as
            // numbers; every other column is text.
            foreach (string c in ("F_BOM_ID F_ProjectTree_ID F_Parent_BOM_ID F_OrderID F_Name F_Model F_Unit F_Numbers F_TotalPrice F_Manufacturer F_Series"
                + " F_Marked_Price F_Discount F_Cost_Price F_Quotation_Factor F_Market_Price T_Supplier_Discount T_Supplier T_DataType T_DataSourcesType"
                + " T_DqShopping_GoodsId F_OrderNO F_IsSecondary F_Other_ID F_Product_ID F_Manufacturer_ID F_Category_ID F_Remark F_MD5"
                + " F_Last_Modify_User_Account F_Last_Modify_Time F_QuoteDiscount F_Type").Split(' '))
                bom.Columns.Add(c, c == "F_OrderID" ? typeof(int) : c == "F_Numbers" ? typeof(double) : typeof(string));
            return ds;
        }

        static void Set(ISheet sh, int r, int c, object v)
        {
            // Reuses an existing row, so that several cells can be set on one row.
            ICell cell = (sh.GetRow(r) ?? sh.CreateRow(r)).CreateCell(c);
            string s = v as string;
            // A non-string is written as a number, a string that starts with = becomes a formula
            // without the sign, and any other string is text.
            if (s == null) cell.SetCellValue(Convert.ToDouble(v));
            else if (s.StartsWith("=")) cell.SetCellFormula(s.Substring(1));
            else cell.SetCellValue(s);
        }

        static void Name(IWorkbook wb, string name, string refersTo)
        {
            IName n = wb.CreateName();
            n.NameName = name;
            n.RefersToFormula = refersTo;
        }

        // Price in C3; cabinet rows read from sheet rows 6 to 11 (the range's first and last rows are not read); cabinet count 2 in F14.
        static string Book(string dir, string price, Action<ISheet> more = null)
        {
            var wb = new XSSFWorkbook();
            ISheet sh = wb.CreateSheet("Q");
            Set(sh, 2, 2, price);
            // projectReserve1 covers A1:C3, so the price at C3 lies inside it.
            Name(wb, "projectReserve1", "Q!$A$1:$C$3");
            Set(sh, 4, 1, "表头");
            // Row 6 holds the first BOM line; its column N formula is read back as text into
            // F_PriceDetail.
            Set(sh, 5, 1, "断路器"); Set(sh, 5, 2, "NXB-63"); Set(sh, 5, 4, "个"); Set(sh, 5, 5, 4); Set(sh, 5, 13, "=(F6*2*G6+H6)");
            // Row 7 stays empty and gives no BOM row, so rows 8 and 9 become orders 2 and 3.
            Set(sh, 7, 1, "电缆"); Set(sh, 7, 4, "米"); Set(sh, 7, 5, 10);
            Set(sh, 8, 2, "X1"); Set(sh, 8, 5, 2); Set(sh, 8, 13, "=IF(F9>0,1,0)");
            Set(sh, 11, 1, "合计");
            // Rows 5 and 12 of this range hold the first and last labels and are not read.
            Name(wb, "cabinetData" + Cab.ToString("N"), "Q!$A$5:$Q$12");
            // F14 holds the cabinet count 2.
            Set(sh, 13, 5, 2);
            Name(wb, "cabinetReserve" + Cab.ToString("N"), "Q!$A$13:$F$14");
            if (more != null) more(sh);
            string file = Path.Combine(dir, "quote.xlsx");
            using (var fs = File.Create(file)) wb.Write(fs);
            return file;
        }

        static string NewDir()
        {
            // The space in the folder name exercises the '*' replacement in Upload.
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "up files " + Guid.NewGuid().ToString("N"))).FullName;
        }

        static void CheckResult(DataSet ds, string price)
        {
            DataRow p = ds.Tables["T_ProjectInfo"].Rows[0];
            Assert.Equal(price, p["F_price"].ToString());
            Assert.Equal("2", p["F_DrawerCount"].ToString());
            Assert.Equal("28", p["F_ProductCount"].ToString());
            Assert.Equal("2", p["F_ProductCount2"].ToString());
            var rows = ds.Tables["T_BOM"].Select("", "F_OrderID");
            // Order numbers run 1 to 3 over the filled rows; an empty cell yields an empty field,
            // so the second row has a double space.
            Assert.Equal(new[] { "1 断路器 NXB-63 个 4 =(F6*2*G6+H6)", "2 电缆  米 10 ", "3  X1  2 " },
                rows.Select(r => string.Join(" ", r["F_OrderID"], r["F_Name"], r["F_Model"], r["F_Unit"], r["F_Numbers"], r["F_PriceDetail"])).ToArray());
            Assert.All(rows, r => Assert.Equal(Cab.ToString(), r["F_ProjectTree_ID"].ToString()));
        }

        static DataSet Upload(string tenant, string login, string password)
        {
            string store = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DataLayer2", tenant);
            // Clears the tenant's store, so only one products XML can be found below.
            if (Directory.Exists(store)) Directory.Delete(store, true);
            string dir = NewDir();
            string book = Book(dir, "¥1234.5");
            File.WriteAllBytes(Path.Combine(dir, "dsOut.dat"), ZipUtils.Zipbuffer(NewDs()));
            typeof(Program).GetMethod("upLoadFile", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null,
                new object[] { tenant, login, password, book.Replace(' ', '*'), dir.Replace(' ', '*'), "quote.xlsx", "True" });
            // The upload removes its working folder.
            Assert.False(Directory.Exists(dir));
            string saved = Path.Combine(store, login, dir.TrimStart('/'), "quote.xlsx");
            // The saved workbook keeps all three defined names; the demo login stores no workbook.
            if (login != "demo")
                using (var wb = new XSSFWorkbook(saved)) Assert.Equal(3, wb.NumberOfNames);
            else
                Assert.False(File.Exists(saved));
            var ds = new DataSet();
            ds.ReadXml(Directory.GetFiles(Path.Combine(store, login), "products-*.xml").Single());
            return ds;
        }

        [Fact]
        public void CommandLineUploadStoresDataAndWorkbook()
        {
            CheckResult(Upload("tenant1", "user1", "pw"), "1234.5");
            CheckResult(Upload("individual", "demo", "demo11"), "1234.5");
        }

        [Theory]
        [InlineData("¥12.5", "12.5")]
        [InlineData("￥7", "7")]
        [InlineData("￥", "0.0")]
        public void PriceSignsAreStripped(string cell, string price)
        {
            string dir = NewDir();
            DataSet ds = NewDs();
            // The currency sign is stripped from the price, a bare sign gives 0.0, and the DataSet
            // passed in keeps its empty F_price because the result comes back in another DataSet.
            DataSet result = ExcelDataSource.GetExcelData(Book(dir, cell), ds);
            Assert.Equal("", ds.Tables["T_ProjectInfo"].Rows[0]["F_price"]);
            CheckResult(result, price);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void BomRowsKeepATextQuantityAndAModelBuiltByFormula()
        {
            string dir = NewDir();
            DataSet result = ExcelDataSource.GetExcelData(Book(dir, "1", sh =>
            {
                Set(sh, 6, 1, "接地排"); Set(sh, 6, 2, "=\"TMY-\"&\"40\""); Set(sh, 6, 5, "若干");
                // Evaluating stores the formula's cached result, TMY-40, which is what is read
                // back as the model.
                sh.Workbook.GetCreationHelper().CreateFormulaEvaluator().EvaluateFormulaCell(sh.GetRow(6).GetCell(2));
            }), NewDs());
            DataRow row = result.Tables["T_BOM"].Select("F_OrderID = 2").Single();
            // A text quantity reads as 0.
            Assert.Equal("接地排 TMY-40 0", string.Join(" ", row["F_Name"], row["F_Model"], row["F_Numbers"]));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void InsertShiftsLaterOrders()
        {
            DataTable t = NewDs().Tables["T_BOM"];
            Guid a = Guid.NewGuid(), b = Guid.NewGuid();
            // Orders 1 to 4 are under cabinet a, with one row at order 3 under cabinet b.
            foreach (int o in new[] { 1, 2, 3, 4 })
                t.Rows.Add(Guid.NewGuid(), a, Guid.Empty, o);
            t.Rows.Add(Guid.NewGuid(), b, Guid.Empty, 3);
            // Inserting at order 3 under a moves a's 3 and 4 to 4 and 5, leaves b's 3 alone and
            // appends the new row at 3, giving 1 2 4 5 3 3.
            BomSrv.Insert(new BomDTO(Guid.NewGuid(), a, Guid.Empty, 3, "new", "", "", 1, "", "", 0, 1, 0, 0, 0, 0, "", DataType.DQ,
                DataSourcesType.人工录入, "", "", Guid.Empty, IsSecondary.True, "", Guid.Empty, Guid.Empty, "", ""), t);
            Assert.Equal("1 2 4 5 3 3", string.Join(" ", t.Rows.Cast<DataRow>().Select(r => r["F_OrderID"])));
            Assert.Equal("new", t.Rows[5]["F_Name"]);
        }
    }
}

/*
 * Reads a quotation workbook with NPOI and merges its data into a copy of the project DataSet.
 * GetExcelData walks the workbook's defined names. A projectReserve name points at the row that
 * holds the project price. Each cabinetData name marks a block of item rows, which GetExcelbomData
 * turns into BomDTOs and passes to BomSrv.Insert for the T_BOM table. After the names are read,
 * CountDrawerAndProduct uses the cabinetReserve names and the rows just added to total cabinet and
 * product counts into T_ProjectInfo. Every cell in this file is read through GetValue, so later
 * number parsing works on its text output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Velnera.Common.DTO;
using System.IO;
using ExcelAddIn4Scm.Project;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using log4net;

namespace ExcelAddIn4Scm.Common
{
    class ExcelDataSource
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(ExcelDataSource));
        public static bool IsNotAutoGet = true;

        /// <summary>
        /// Returns a copy of ds in which T_BOM has an extra F_PriceDetail column and is filled from
        /// the workbook at filePath. All writes go to the copy, so the caller's DataSet is left
        /// unchanged. Precondition: ds has a T_BOM table that does not yet have an F_PriceDetail
        /// column, because that column is added before the try block. An error while opening or
        /// reading is logged and ends the walk over names. Rows already inserted by then are kept.
        /// </summary>
        public static DataSet GetExcelData(string filePath,DataSet ds)
        {
            DataSet ds_new = ds.Copy();

            //增加字段
            ds_new.Tables["T_BOM"].Columns.Add("F_PriceDetail", typeof(string));


            // With no path, the copy comes back with the new column but no items, and the count
            // pass does not run.
            if (string.IsNullOrEmpty(filePath))
            {
                return ds_new;
            }

            FileStream fs = null;
            // Starts as an empty workbook, so if opening the file fails, the count pass below
            // finds no names instead of a null workbook.
            XSSFWorkbook workbook = new XSSFWorkbook();
            try
            {
                // The stream is closed as soon as the constructor returns; everything after this
                // reads from the workbook object.
                using (fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    workbook = new XSSFWorkbook(fs);
                }

                // Names are visited in workbook order and each one is handled on its own, so a
                // file can hold a price name and any number of cabinet blocks.
                for (int i = 0; i < workbook.NumberOfNames; i++)
                {
                    IName name = workbook.GetNameAt(i);
                    if (name.NameName.StartsWith("projectReserve"))
                    {
                        string strRefersTo = name.RefersToFormula;
                        // RefersToFormula looks like Sheet!$A$5:$Q$20. Splitting on ':' gives the
                        // start and end references, and only ranges that split into exactly two
                        // parts are used.
                        string[] arrRefersTo = strRefersTo.Split(':');
                        if (arrRefersTo.Length == 2)
                        {
                            int beginRowIndex = 0;
                            // The row number is the text after the last '$': for $Q$20 that is 20.
                            // If there is no '$', the whole reference is parsed, the parse fails
                            // and the index stays 0, so reading that row fails and the outer catch
                            // logs the error.
                            string endIndex = arrRefersTo[1].Substring(arrRefersTo[1].LastIndexOf("$") + 1);
                            int.TryParse(endIndex, out beginRowIndex);
                            int endRowIndex = beginRowIndex;
                            ISheet excelSheet = workbook.GetSheet(name.SheetName);
                            // Row number 20 becomes zero-based index 19, so the price is read from
                            // the last row of the range, in column C (cell index 2).
                            IRow excelRow = excelSheet.GetRow(endRowIndex - 1);
                            ICell excelCell = excelRow.GetCell(2, MissingCellPolicy.CREATE_NULL_AS_BLANK);
                            string quotationPrice = "";
                            if (!string.IsNullOrEmpty(GetValue(excelCell)))
                            {
                                quotationPrice = GetValue(excelCell);
                            }
                            if (!string.IsNullOrEmpty(quotationPrice))
                            {
                                // Both the narrow ¥ and the full-width ￥ are removed. A cell that
                                // held only a currency sign becomes "0.0"; any other text is kept
                                // as it is.
                                if (quotationPrice.Contains("¥"))
                                {
                                    quotationPrice = quotationPrice.Replace("¥", "");
                                }
                                if (quotationPrice.Contains("￥"))
                                {
                                    quotationPrice = quotationPrice.Replace("￥", "");
                                }
                                if (string.IsNullOrEmpty(quotationPrice))
                                {
                                    quotationPrice = "0.0";
                                }

                                // Only the first project row gets the price. If T_ProjectInfo has
                                // no rows this line throws, and the outer catch stops the walk.
                                ds_new.Tables["T_ProjectInfo"].Rows[0]["F_price"] = quotationPrice;
                            }

                        }
                    }
                    else if (name.NameName.StartsWith("cabinetData"))
                    {
                        string strRefersTo = name.RefersToFormula;
                        string[] arrRefersTo = strRefersTo.Split(':');
                        if (arrRefersTo.Length == 2)
                        {
                            int beginRowIndex = 0;
                            // The start and end row numbers are taken from each side of the range
                            // in the same way as above: $A$5:$Q$20 gives 5 and 20. beginRowIndex
                            // is only a parse target, reused for both numbers.
                            string startIndex = arrRefersTo[0].Substring(arrRefersTo[0].LastIndexOf("$") + 1);
                            int.TryParse(startIndex, out beginRowIndex);
                            int startRowIndex = beginRowIndex;
                            string endIndex = arrRefersTo[1].Substring(arrRefersTo[1].LastIndexOf("$") + 1);
                            int.TryParse(endIndex, out beginRowIndex);
                            int endRowIndex = beginRowIndex;
                            ISheet excelSheet = workbook.GetSheet(name.SheetName);

                            // The item rows are tied to the cabinet by the GUID in the name's
                            // suffix. CountDrawerAndProduct later looks these rows up by the GUID
                            // in a cabinetReserve name.
                            GetExcelbomData(excelSheet, ds_new, GetGUIDFromName(name.NameName, "cabinetData"), startRowIndex, endRowIndex);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                log.Error(ex);
            }
            finally
            {
                if (fs != null)
                {
                    fs.Dispose();
                    fs.Close();
                }
            }

            // Runs even when reading failed, over as much of the workbook as loaded. It relies on
            // the T_BOM rows inserted above.
            CountDrawerAndProduct(workbook, ds_new);
            return ds_new;
        }

        /// <summary>
        /// Removes every occurrence of type from name and parses what is left as a GUID written as
        /// 32 hex digits without dashes. A remainder of any other length gives Guid.Empty. A
        /// 32-character remainder that is not hex throws FormatException to the caller.
        /// </summary>
        public static Guid GetGUIDFromName(string name, string type)
        {
            string outStr = name.Replace(type, "");
            if (outStr.Length == 32)
                return new Guid(outStr);
            return System.Guid.Empty;
        }


        /// <summary>
        /// Builds one BomDTO per item row of a cabinet block, then inserts them all with a single
        /// BomSrv.Insert call. F_Data_Start and F_Data_End are the range's 1-based row numbers, and
        /// the loop uses them as zero-based indexes up to end-2. For a range of rows 5 to 20 it
        /// reads Excel rows 6 through 19, so the first and last rows of the range are left out.
        /// </summary>
        public static void GetExcelbomData(ISheet folderIsheet, DataSet ds, Guid F_ProjectTree_ID, int F_Data_Start, int F_Data_End)
        {
            // Order number within the cabinet. It only advances for rows that are kept, so skipped
            // rows leave no gap (1, 2, 3…).
            int i = 1;
            List<BomDTO> lsBom = new List<BomDTO>();
            for (int rowIndex = F_Data_Start; rowIndex < F_Data_End - 1; rowIndex++)
            {
                // Any exception on a row, such as a row object that doesn't exist, silently drops
                // that row, and the loop moves on.
                try
                {
                    // Defaults for the fields the sheet does not supply. Every row gets a new
                    // GUID, no parent, and the fixed data type, source type and secondary flag set
                    // here.
                    Guid F_BOM_ID = Guid.NewGuid();
                    Guid F_Parent_BOM_ID = Guid.Empty;
                    string F_Name = "";
                    double F_TotalPrice = 0.0;
                    string F_Model = "";
                    string F_Unit = "";
                    double F_Numbers = 1;
                    string F_Manufacturer = "";
                    string F_Series = "";
                    double F_Marked_Price = 1;
                    double F_Discount = 0.0;
                    double F_Cost_Price = 0.0;
                    double F_Market_Price = 0.0;
                    string T_Supplier_Discount = "";
                    string T_Supplier = "";
                    string F_OrderNO = "";
                    string F_Remark = "";
                    string F_Last_Modify_User_Account = "";
                    Guid F_Product_ID = Guid.Empty;
                    IsSecondary F_IsSecondary = IsSecondary.True;
                    DataType F_DataType = DataType.DQ;
                    Guid F_Manufacturer_ID = Guid.Empty;
                    Guid F_Category_ID = Guid.Empty;
                    DataSourcesType F_DataSourcesType = DataSourcesType.人工录入;
                    string F_QuoteDiscount_Type = "";

                    BomDTO dto = new BomDTO(F_BOM_ID, F_ProjectTree_ID, F_Parent_BOM_ID, i, F_Name, F_Model, F_Unit, F_Numbers, F_Manufacturer, F_Series, F_TotalPrice, F_Marked_Price, F_TotalPrice * F_Marked_Price, F_Discount, F_Cost_Price, F_Market_Price, T_Supplier_Discount, F_DataType, F_DataSourcesType, T_Supplier, F_OrderNO, F_Product_ID, F_IsSecondary, F_Remark, F_Manufacturer_ID, F_Category_ID, F_Last_Modify_User_Account, F_QuoteDiscount_Type);

                    IRow excelRow = folderIsheet.GetRow(rowIndex);

                    // CabinetColumn numbers are 1-based while NPOI cell indexes are 0-based, hence
                    // the -1. CREATE_NULL_AS_BLANK makes a missing cell read as an empty string
                    // instead of null.
                    ICell excelCell = excelRow.GetCell(CabinetColumn.nameColumn - 1, MissingCellPolicy.CREATE_NULL_AS_BLANK);
                    dto.F_Name = GetValue(excelCell);

                    excelCell = excelRow.GetCell(CabinetColumn.modelColumn - 1, MissingCellPolicy.CREATE_NULL_AS_BLANK);
                    dto.F_Model = GetValue(excelCell);
                    // A row with neither a name nor a model is treated as empty and skipped
                    // without using up an order number.
                    if (string.IsNullOrEmpty(dto.F_Name) && string.IsNullOrEmpty(dto.F_Model))
                    {
                        continue;
                    }

                    excelCell = excelRow.GetCell(CabinetColumn.manufacturerColumn - 1, MissingCellPolicy.CREATE_NULL_AS_BLANK);
                    dto.F_Manufacturer = GetValue(excelCell);

                    excelCell = excelRow.GetCell(CabinetColumn.unitColumn - 1, MissingCellPolicy.CREATE_NULL_AS_BLANK);
                    dto.F_Unit = GetValue(excelCell);

                    excelCell = excelRow.GetCell(CabinetColumn.numbersColumn - 1, MissingCellPolicy.CREATE_NULL_AS_BLANK);
                    // Quantity falls back to 0, not the constructor's 1, when the cell is blank or
                    // does not parse.
                    dto.F_Numbers = 0.0;
                    double number;
                    if (!string.IsNullOrEmpty(GetValue(excelCell)))
                    {
                        // Numbers are read in the current culture; a cell that holds no number is
                        // read like a blank one, so the row is kept.
                        if (double.TryParse(GetValue(excelCell), out number)) dto.F_Numbers = number;
                    }

                    excelCell = excelRow.GetCell(CabinetColumn.costPriceColumn - 1, MissingCellPolicy.CREATE_NULL_AS_BLANK);
                    dto.F_Cost_Price = 0.0;
                    if (!String.IsNullOrEmpty(GetValue(excelCell)))
                    {
                        if (double.TryParse(GetValue(excelCell), out number)) dto.F_Cost_Price = number;
                    }

                    // Unlike quantity and cost, the quoting discount, marked price and discount
                    // keep the DTO's existing values when the cell is blank or does not parse, so
                    // the marked price stays 1 in that case.
                    excelCell = excelRow.GetCell(CabinetColumn.quotingDiscountColumn - 1, MissingCellPolicy.CREATE_NULL_AS_BLANK);
                    if (!String.IsNullOrEmpty(GetValue(excelCell)))
                    {
                        if (double.TryParse(GetValue(excelCell), out number)) dto.F_QuoteDiscount = number;
                    }

                    excelCell = excelRow.GetCell(CabinetColumn.marked_PriceColumn - 1, MissingCellPolicy.CREATE_NULL_AS_BLANK);
                    if (!String.IsNullOrEmpty(GetValue(excelCell)))
                    {
                        if (double.TryParse(GetValue(excelCell), out number)) dto.F_Marked_Price = number;
                    }

                    excelCell = excelRow.GetCell(CabinetColumn.discountColumn - 1, MissingCellPolicy.CREATE_NULL_AS_BLANK);
                    if (!String.IsNullOrEmpty(GetValue(excelCell)))
                    {
                        if (double.TryParse(GetValue(excelCell), out number)) dto.F_Discount = number;
                    }

                    // The discount cell is read a second time, for its formula text. A formula
                    // that does not start with IF( is stored in F_OrderNO with a leading '='; the
                    // array Insert writes that field to F_PriceDetail, which CountDrawerAndProduct
                    // parses. A plain value or an IF formula leaves F_OrderNO empty, and an empty
                    // formula text gives "1".
                    excelCell = excelRow.GetCell(CabinetColumn.discountColumn - 1, MissingCellPolicy.CREATE_NULL_AS_BLANK);
                    if (excelCell.CellType == CellType.Formula)
                    {
                        string formula = excelCell.CellFormula;
                        if (!formula.StartsWith("IF("))
                        {
                            if (!string.IsNullOrEmpty(formula))
                            {
                                if (!formula.StartsWith("="))
                                {
                                    formula = "=" + formula;
                                }
                                dto.F_OrderNO = formula;
                            }
                            else
                            {
                                dto.F_OrderNO = "1";
                            }
                        }
                    }

                    excelCell = excelRow.GetCell(CabinetColumn.remarkColumn - 1, MissingCellPolicy.CREATE_NULL_AS_BLANK);
                    if (!String.IsNullOrEmpty(GetValue(excelCell)))
                    {
                        dto.F_Remark = GetValue(excelCell);
                    }

                    // Total price and market price keep the DTO's values when their cells are
                    // blank or do not parse.
                    excelCell = excelRow.GetCell(CabinetColumn.totalPriceColumn - 1, MissingCellPolicy.CREATE_NULL_AS_BLANK);
                    if (!string.IsNullOrEmpty(GetValue(excelCell)))
                    {
                        if (double.TryParse(GetValue(excelCell), out number)) dto.F_TotalPrice = number;
                    }

                    excelCell = excelRow.GetCell(CabinetColumn.market_PriceColumn - 1, MissingCellPolicy.CREATE_NULL_AS_BLANK);
                    if (!string.IsNullOrEmpty(GetValue(excelCell)))
                    {
                        if (double.TryParse(GetValue(excelCell), out number)) dto.F_Market_Price = number;
                    }

                    lsBom.Add(dto);

                    i++;
                }
                catch (Exception)
                {
                }
            }

            // Appends all the kept rows in one batch without shifting order IDs. T_BOM must
            // already have the F_PriceDetail column, which GetExcelData adds.
            BomSrv.Insert(lsBom.ToArray(), ds);
        }

        /// <summary>
        /// Turns a cell into text. Formula cells give their cached result, text or number; dates
        /// come back as yyyy-MM-dd.
        /// </summary>
        public static string GetValue(ICell cell)
        {
            // Any exception while reading the cell leaves the result as an empty string; the only
            // trace is a message written to the console.
            string value = "";
            try
            {
                switch (cell.CellType)
                {
                    case CellType.String:
                        value = cell.StringCellValue;
                        break;
                    case CellType.Formula:
                        // A formula whose cached result is not text is read as a number and
                        // formatted in the current culture.
                        value = cell.CachedFormulaResultType == CellType.String ? cell.StringCellValue : cell.NumericCellValue.ToString();
                        break;
                    case CellType.Numeric:
                        if (DateUtil.IsCellDateFormatted(cell))
                        {
                            DateTime time = cell.DateCellValue.Value;
                            // The date is turned into a current-culture string and parsed back
                            // before being formatted.
                            value = DateTime.Parse(time.ToString()).ToString("yyyy-MM-dd");
                        }
                        else
                        {
                            value = cell.NumericCellValue.ToString();
                        }
                        break;
                    case CellType.Blank:
                        value = "";
                        break;
                    case CellType.Error:
                        // ErrorCellValue is a numeric error code, so an error cell gives that code
                        // as digits.
                        value = cell.ErrorCellValue.ToString();
                        break;
                    case CellType.Boolean:
                        value = cell.BooleanCellValue.ToString();
                        break;
                    default:
                        value = cell.RichStringCellValue.ToString();
                        break;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return value;
        }

        /// <summary>
        /// Adds up three totals over all cabinetReserve names: the cabinet quantity, the product
        /// count weighted by quantity and cabinet quantity, and the number of counted item rows. It
        /// stores them in new string columns of the first T_ProjectInfo row. It does nothing when
        /// there is no project row. An error ends the pass in the catch and leaves the totals
        /// unwritten.
        /// </summary>
        private static void CountDrawerAndProduct(XSSFWorkbook workbook, DataSet ds)
        {
            if (workbook == null)
            {
                return;
            }

            FileStream fs = null;
            try
            {
                // Rows whose unit, after lowercasing, is one of these weight or length units are
                // not counted as products.
                List<string> unitList = new List<string> { "千克", "公斤", "斤", "kg", "t", "吨", "米", "分米", "厘米", "m", "dm", "cm" };
                // cabinetCount sums the cabinet quantities. productCount sums quantity ×
                // multiplier × cabinet quantity. productCount2 counts each qualifying item row
                // once, ignoring all quantities.
                double cabinetCount = 0.0;
                double productCount = 0.0;
                double productCount2 = 0.0;

                string projectTreeId;
                if (ds.Tables["T_ProjectInfo"].Rows.Count > 0)
                {
                    for (int j = 0; j < workbook.NumberOfNames; ++j)
                    {
                        IName name = workbook.GetNameAt(j);
                        // The cabinet's quantity is read from cell index 5, column F, of the
                        // range's end row; a blank or unreadable cell counts as 1.
                        if (name.NameName.StartsWith("cabinetReserve"))
                        {
                            string strRefersTo = name.RefersToFormula;
                            string[] arrRefersTo = strRefersTo.Split(':');
                            if (arrRefersTo.Length == 2)
                            {
                                int endRowIndex = 0;
                                int.TryParse(arrRefersTo[1].Substring(arrRefersTo[1].LastIndexOf("$") + 1), out endRowIndex);
                                ISheet excelSheet = workbook.GetSheet(name.SheetName);
                                IRow countRow = excelSheet.GetRow(endRowIndex - 1);
                                ICell excelCell = countRow.GetCell(5, MissingCellPolicy.CREATE_NULL_AS_BLANK);
                                string ss = GetValue(excelCell);
                                double s = 1.0;
                                if (!double.TryParse(ss, out s)) s = 1.0;
                                cabinetCount += s;
                                projectTreeId = GetGUIDFromName(name.NameName, "cabinetReserve").ToString();

                                // Selects the T_BOM rows whose project tree ID equals the GUID in
                                // this name's suffix, that is, the rows inserted for the
                                // cabinetData name with the same suffix.
                                DataRow[] drs = ds.Tables["T_BOM"].Select("F_ProjectTree_ID ='"+projectTreeId+"'");
                                foreach (DataRow var in drs)
                                {
                                    if (!unitList.Contains(var["F_Unit"].ToString().ToLower()))
                                    {
                                        productCount2++;

                                        List<int> productList = new List<int>();
                                        // The multiplier comes from the stored discount formula.
                                        // Only text that starts with "=(" is parsed: the text up
                                        // to the first ')', minus its first two characters, is
                                        // split on '+'. Each term adds its second '*' factor if it
                                        // has three or more factors, otherwise 1. For
                                        // "=(10*2*3+5*4)*0.9" the terms are 10*2*3 and 5*4, giving
                                        // 2 + 1 = 3.
                                        string priceDetail = var.Table.Columns.Contains("F_PriceDetail") ? var["F_PriceDetail"].ToString() : "1";
                                        List<string> priceList = null;
                                        if (priceDetail.Trim().StartsWith("=("))
                                        {
                                            priceList = new List<string>(priceDetail.Trim().Substring(0, priceDetail.Trim().IndexOf(')')).Substring(2).Split(new char[] { '+' }, StringSplitOptions.RemoveEmptyEntries));
                                        }
                                        if (priceList != null && priceList.Count > 0)
                                        {

                                            foreach (string val in priceList)
                                            {
                                                List<string> numberList = new List<string>(val.Split(new char[] { '*' }, StringSplitOptions.RemoveEmptyEntries));
                                                if (numberList.Count >= 3)
                                                {
                                                    int num = 0;
                                                    // A second factor that is not an integer, such as
                                                    // 2.5, adds 0.
                                                    int.TryParse(numberList[1], out num);
                                                    productList.Add(num);
                                                }
                                                else if (numberList.Count == 2)
                                                {
                                                    productList.Add(1);
                                                }
                                                else if (numberList.Count == 1)
                                                {
                                                    productList.Add(1);
                                                }
                                                else
                                                {
                                                    productList.Add(1);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Without a formula in that form, the multiplier is 1.
                                            productList.Add(1);
                                        }

                                        double num1 = 1.0;
                                        // F_Numbers holds the quantity stored by GetExcelbomData
                                        // and is parsed strictly here, so a quantity of 0 makes
                                        // the row add nothing. With multiplier 3, quantity 2 and
                                        // cabinet quantity 4, the row adds 3 × 2 × 4 = 24.
                                        if (!string.IsNullOrEmpty(var["F_Numbers"].ToString()))
                                        {
                                            //数量2
                                            double num2 = double.Parse(var["F_Numbers"].ToString());
                                            double num3 = 0;
                                            for (int n = 0; n < productList.Count; ++n)
                                            {
                                                num3 += productList[n];
                                            }
                                            // If the terms sum to 0, the multiplier falls back to
                                            // 1.
                                            if (num3 > 0)
                                            {
                                                num1 = num3;
                                            }

                                            num1 *= num2;
                                        }

                                        productCount += num1 * s;
                                    }
                                }
                            }
                        }
                    }

                    // Columns are added only when missing, so a second pass over the same DataSet
                    // reuses them. The totals are stored in string-typed columns.
                    if (!ds.Tables["T_ProjectInfo"].Columns.Contains("F_DrawerCount"))
                    {
                        ds.Tables["T_ProjectInfo"].Columns.Add("F_DrawerCount", typeof(string));
                    }
                    if (!ds.Tables["T_ProjectInfo"].Columns.Contains("F_ProductCount"))
                    {
                        ds.Tables["T_ProjectInfo"].Columns.Add("F_ProductCount", typeof(string));
                    }
                    if (!ds.Tables["T_ProjectInfo"].Columns.Contains("F_ProductCount2"))
                    {
                        ds.Tables["T_ProjectInfo"].Columns.Add("F_ProductCount2", typeof(string));
                    }
                    // A failed write of the totals is ignored.
                    try
                    {
                        ds.Tables["T_ProjectInfo"].Rows[0]["F_DrawerCount"] = cabinetCount;
                        ds.Tables["T_ProjectInfo"].Rows[0]["F_ProductCount"] = productCount;
                        ds.Tables["T_ProjectInfo"].Rows[0]["F_ProductCount2"] = productCount2;
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                log.Error(ex);
            }
            finally
            {
                if (fs != null)
                {
                    fs.Dispose();
                    fs.Close();
                }
            }

        }


    }
}

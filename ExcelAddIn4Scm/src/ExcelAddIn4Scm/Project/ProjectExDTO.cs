/*
 * Holds the data and layout types used when moving quotation data between sheets and the project
 * DataSet. ProjectExDTO is a set of public string fields, filled either from arguments or from a
 * DataRow with columns of the same names. ProjectColumn, FolderColumn and CabinetColumn give
 * 1-based sheet column numbers, which readers such as GetExcelbomData turn into NPOI indexes by
 * subtracting 1. BomSrv copies BomDTO fields into new rows of a BOM table, either one row at a
 * time with order-ID shifting or as a batch without it.
 */
using Velnera.Common.DTO;
using System.Data;

namespace ExcelAddIn4Scm.Project
{
    /// <summary>
    /// In an instance from the parameterless constructor, every field starts as "" rather than
    /// null. The fields are public and are read and set directly.
    /// </summary>
    public class ProjectExDTO
    {
        public string F_Description = "";
        public string F_QuotationNumber = "";
        public string F_Custom_Address = "";
        public string F_Custom_ZipCode = "";
        public string F_Custom_URL = "";
        public string F_Custom_Email = "";
        public string F_Quotation_Auditor = "";
        public string F_Supervisor = "";
        public string F_Project_Type = "";
        public string F_Name_Cell = "";
        public string F_QuotationTime_Cell = "";

        public string F_Custom_Name_Cell = "";
        public string F_Custom_Contact_Cell = "";
        public string F_Custom_SellArea_Cell = "";
        public string F_Custom_Fax_Cell = "";

        public string F_Factory_Name_Cell = "";
        public string F_Factory_Bidder_Cell = "";
        public string F_Factory_EnglishName_Cell = "";
        public string F_Factory_Contact_Cell = "";
        public string F_Factory_Zip_Cell = "";
        public string F_Factory_Fax_Cell = "";

        public string F_Description_Cell = "";
        public string F_QuotationNumber_Cell = "";
        public string F_Custom_Address_Cell = "";
        public string F_Custom_ZipCode_Cell = "";
        public string F_Custom_URL_Cell = "";
        public string F_Custom_Email_Cell = "";
        public string F_Quotation_Auditor_Cell = "";
        public string F_Supervisor_Cell = "";
        public string F_Project_Type_Cell = "";
        /// <summary>
        /// Neither constructor assigns F_Project_Remark_Cell, so it stays "" until it is set
        /// directly.
        /// </summary>
        public string F_Project_Remark_Cell = "";

        public string F_FeeType = "";
        public string F_FeeFormula = "";

        public ProjectExDTO()
        {
        }
        /// <summary>
        /// Assigns each argument to the field of matching position. The list is long and every
        /// argument is a string, so two swapped arguments still compile and land in the wrong
        /// fields.
        /// </summary>
        public ProjectExDTO(string description, string quotationNumber, string custom_Address, string custom_ZipCode, string custom_URL, string custom_Email, string quotation_Auditor, string supervisor, string project_Type, string name_Cell, string quotationTime_Cell, string custom_Name_Cell, string custom_Contact_Cell, string custom_SellArea_Cell, string custom_Fax_Cell, string factory_Name_Cell, string factory_Bidder_Cell, string factory_EnglishName_Cell, string factory_Contact_Cell, string factory_Zip_Cell, string factory_Fax_Cell, string description_Cell, string quotationNumber_Cell, string custom_Address_Cell, string custom_ZipCode_Cell, string custom_URL_Cell, string custom_Email_Cell, string quotation_Auditor_Cell, string supervisor_Cell, string project_Type_Cell, string feeType, string feeFormula)
        {
            this.F_Description = description;
            this.F_QuotationNumber = quotationNumber;
            this.F_Custom_Address = custom_Address;
            this.F_Custom_ZipCode = custom_ZipCode;
            this.F_Custom_URL = custom_URL;
            this.F_Custom_Email = custom_Email;
            this.F_Quotation_Auditor = quotation_Auditor;
            this.F_Supervisor = supervisor;
            this.F_Project_Type = project_Type;
            this.F_Name_Cell = name_Cell;
            this.F_QuotationTime_Cell = quotationTime_Cell;
            this.F_Custom_Name_Cell = custom_Name_Cell;
            this.F_Custom_Contact_Cell = custom_Contact_Cell;
            this.F_Custom_SellArea_Cell = custom_SellArea_Cell;
            this.F_Custom_Fax_Cell = custom_Fax_Cell;
            this.F_Factory_Name_Cell = factory_Name_Cell;
            this.F_Factory_Bidder_Cell = factory_Bidder_Cell;
            this.F_Factory_EnglishName_Cell = factory_EnglishName_Cell;
            this.F_Factory_Contact_Cell = factory_Contact_Cell;
            this.F_Factory_Zip_Cell = factory_Zip_Cell;
            this.F_Factory_Fax_Cell = factory_Fax_Cell;
            this.F_Description_Cell = description_Cell;
            this.F_QuotationNumber_Cell = quotationNumber_Cell;
            this.F_Custom_Address_Cell = custom_Address_Cell;
            this.F_Custom_ZipCode_Cell = custom_ZipCode_Cell;
            this.F_Custom_URL_Cell = custom_URL_Cell;
            this.F_Custom_Email_Cell = custom_Email_Cell;
            this.F_Quotation_Auditor_Cell = quotation_Auditor_Cell;
            this.F_Supervisor_Cell = supervisor_Cell;
            this.F_Project_Type_Cell = project_Type_Cell;
            this.F_FeeType = feeType;
            this.F_FeeFormula = feeFormula;
        }
        /// <summary>
        /// Reads each field from the DataRow column of the same name through ToString, so a DBNull
        /// value becomes "". A missing column throws ArgumentException while the arguments are
        /// evaluated, before the chained constructor runs.
        /// </summary>
        public ProjectExDTO(DataRow dr)
            : this(dr["F_Description"].ToString(), dr["F_QuotationNumber"].ToString(), dr["F_Custom_Address"].ToString(), dr["F_Custom_ZipCode"].ToString(), dr["F_Custom_URL"].ToString(), dr["F_Custom_Email"].ToString(), dr["F_Quotation_Auditor"].ToString(), dr["F_Supervisor"].ToString(), dr["F_Project_Type"].ToString(), dr["F_Name_Cell"].ToString(), dr["F_QuotationTime_Cell"].ToString(), dr["F_Custom_Name_Cell"].ToString(), dr["F_Custom_Contact_Cell"].ToString(), dr["F_Custom_SellArea_Cell"].ToString(), dr["F_Custom_Fax_Cell"].ToString(), dr["F_Factory_Name_Cell"].ToString(), dr["F_Factory_Bidder_Cell"].ToString(), dr["F_Factory_EnglishName_Cell"].ToString(), dr["F_Factory_Contact_Cell"].ToString(), dr["F_Factory_Zip_Cell"].ToString(), dr["F_Factory_Fax_Cell"].ToString(), dr["F_Description_Cell"].ToString(), dr["F_QuotationNumber_Cell"].ToString(), dr["F_Custom_Address_Cell"].ToString(), dr["F_Custom_ZipCode_Cell"].ToString(), dr["F_Custom_URL_Cell"].ToString(), dr["F_Custom_Email_Cell"].ToString(), dr["F_Quotation_Auditor_Cell"].ToString(), dr["F_Supervisor_Cell"].ToString(), dr["F_Project_Type_Cell"].ToString(), dr["F_FeeType"].ToString(), dr["F_FeeFormula"].ToString())
        {
        }
    }

    /// <summary>
    /// The column numbers are public static fields rather than constants, so assigning one changes
    /// it for every later reader in the process. ColumnsCount returns grossMarginColumn, which is
    /// 6, while only five columns are listed because numbering starts at 2.
    /// </summary>
    public class ProjectColumn
    {
        public static int nameColumn = 2;
        public static int totalpriceColumn = 3;
        public static int costpriceColumn = 4;
        public static int grossProfitColumn = 5;
        public static int grossMarginColumn = 6;

        public static int ColumnsCount
        {
            get
            {
                return grossMarginColumn;
            }
        }
    }
    /// <summary>
    /// The numbers skip 8, 11 and 12. ColumnsCount, which returns sizeColumn (13), is therefore the
    /// highest column in use, not the ten entries listed.
    /// </summary>
    public class FolderColumn
    {
        public static int indexColumn = 1;
        public static int nameColumn = 2;
        public static int name2Column = 3;
        public static int modelColumn = 4;
        public static int unitColumn = 5;
        public static int numColumn = 6;
        public static int priceColumn = 7;
        public static int remarkColumn = 9;
        public static int price2Column = 10;
        public static int sizeColumn = 13;

        public static int ColumnsCount
        {
            get
            {
                return sizeColumn;
            }
        }
    }

    /// <summary>
    /// Column layout of a cabinet block's item rows. For example, nameColumn 2 is column B, which
    /// GetExcelbomData reads at cell index 1. The numbers run without gaps from 1 to 17, so
    /// ColumnsCount, which follows typeColumn, matches both the last column and the entry count.
    /// </summary>
    public class CabinetColumn
    {
        public static int indexColumn = 1;
        public static int nameColumn = 2;
        public static int modelColumn = 3;
        public static int manufacturerColumn = 4;
        public static int unitColumn = 5;
        public static int numbersColumn = 6;
        /// <summary>
        /// Market price sits before total price in the sheet. Each cell is addressed by its own
        /// column number, so the order in which a reader takes them does not matter.
        /// </summary>
        public static int market_PriceColumn = 7;
        public static int totalPriceColumn = 8;
        public static int remarkColumn = 9;
        public static int costPriceColumn = 10;
        public static int totalCostPriceColumn = 11;
        public static int quotingDiscountColumn = 12;
        public static int marked_PriceColumn = 13;
        public static int discountColumn = 14;
        /// <summary>
        /// GetExcelbomData does not read these three, indexColumn or totalCostPriceColumn.
        /// </summary>
        public static int feeColumn = 15;
        public static int feePriceColumn = 16;
        public static int typeColumn = 17;

        public static int ColumnsCount
        {
            get
            {
                return typeColumn;
            }
        }
    }

   
    /// <summary>
    /// Copies BomDTO fields into new rows of a BOM DataTable. Each value goes through the DataRow
    /// indexer, so the target table must have every named column or the call throws
    /// ArgumentException.
    /// </summary>
    public class BomSrv
    {

        public static void Insert(BomDTO dto, DataTable dt)
        {
            // Delegates with order-ID shifting turned on.
            Insert(dto, dt, true);

        }

        //修改排序算法，以防出现多次添加导致排序出现错误
        public static void Insert(BomDTO dto, DataTable dt, bool needResetOrderID  )
        {
            // Before the new row is added, every row in the same project tree whose F_OrderID is
            // at or above the new one moves up by one, opening a slot. With existing IDs 1, 2, 3
            // and a new row at 2, the old 2 and 3 become 3 and 4.
            if (needResetOrderID)
            {
                DataRow[] drs = dt.Select("F_ProjectTree_ID='" + dto.F_ProjectTree_ID + "' and F_OrderID>=" + dto.F_OrderID);

                foreach (DataRow dr in drs)
                {
                    // Existing IDs are read back through ToString and int.Parse, so each one must
                    // hold an integer.
                    dr["F_OrderID"] = int.Parse(dr["F_OrderID"].ToString()) + 1;
                }
            }

            // Unlike the batch overload, this one writes F_OrderNO to its own column and also sets
            // F_Type. F_Last_Modify_Time is stored as its ToString text.
            DataRow ndr = dt.NewRow();
            ndr["F_BOM_ID"] = dto.F_BOM_ID;
            ndr["F_ProjectTree_ID"] = dto.F_ProjectTree_ID;
            ndr["F_Parent_BOM_ID"] = dto.F_Parent_BOM_ID;
            ndr["F_OrderID"] = dto.F_OrderID;
            ndr["F_Name"] = dto.F_Name;
            ndr["F_Model"] = dto.F_Model;
            ndr["F_Unit"] = dto.F_Unit;
            ndr["F_Numbers"] = dto.F_Numbers;
            ndr["F_TotalPrice"] = dto.F_TotalPrice;
            ndr["F_Manufacturer"] = dto.F_Manufacturer;
            ndr["F_Series"] = dto.F_Series;
            ndr["F_Marked_Price"] = dto.F_Marked_Price;
            ndr["F_Discount"] = dto.F_Discount;
            ndr["F_Cost_Price"] = dto.F_Cost_Price;
            ndr["F_Quotation_Factor"] = dto.F_Quotation_Factor;
            ndr["F_Market_Price"] = dto.F_Market_Price;
            ndr["T_Supplier_Discount"] = dto.T_Supplier_Discount;
            ndr["T_Supplier"] = dto.T_Supplier;
            ndr["T_DataType"] = (int)dto.T_DataType;
            ndr["T_DataSourcesType"] = (int)dto.T_DataSourcesType;
            ndr["T_DqShopping_GoodsId"] = dto.T_DqShopping_GoodsId;
            ndr["F_OrderNO"] = dto.F_OrderNO;
            ndr["F_IsSecondary"] = (int)dto.F_IsSecondary;
            ndr["F_Other_ID"] = dto.F_Other_ID;
            ndr["F_Product_ID"] = dto.F_Product_ID;
            ndr["F_Manufacturer_ID"] = dto.F_Manufacturer_ID;
            ndr["F_Category_ID"] = dto.F_Category_ID;
            ndr["F_Remark"] = dto.F_Remark;
            ndr["F_MD5"] = dto.F_MD5;
            ndr["F_Last_Modify_User_Account"] = dto.F_Last_Modify_User_Account;
            ndr["F_Last_Modify_Time"] = dto.F_Last_Modify_Time.ToString();
            ndr["F_QuoteDiscount"] = dto.F_QuoteDiscount;
            ndr["F_Type"] = dto.F_Type;
            // The new row is added only after the shift, so it is not among the shifted rows.
            dt.Rows.Add(ndr);

        }

        /// <summary>
        /// 添加变长BOM
        /// </summary>
        /// <param name="dtos"></param>
        /// <param name="ds"></param>
        public static void Insert(BomDTO[] dtos, DataSet ds)
        {
            // Appends to ds.Tables["T_BOM"] in array order without shifting order IDs, so callers
            // must pass IDs that are already in sequence. Null entries are skipped.
            DataTable dt = ds.Tables["T_BOM"];
            foreach (BomDTO dto in dtos)
            {
                if (dto != null)
                {
                    DataRow ndr = dt.NewRow();
                    ndr["F_BOM_ID"] = dto.F_BOM_ID;
                    ndr["F_ProjectTree_ID"] = dto.F_ProjectTree_ID;
                    ndr["F_Parent_BOM_ID"] = dto.F_Parent_BOM_ID;
                    ndr["F_OrderID"] = dto.F_OrderID;
                    ndr["F_Name"] = dto.F_Name;
                    ndr["F_Model"] = dto.F_Model;
                    ndr["F_Unit"] = dto.F_Unit;
                    ndr["F_Numbers"] = dto.F_Numbers;
                    ndr["F_TotalPrice"] = dto.F_TotalPrice;
                    ndr["F_Manufacturer"] = dto.F_Manufacturer;
                    ndr["F_Series"] = dto.F_Series;
                    ndr["F_Marked_Price"] = dto.F_Marked_Price;
                    ndr["F_Discount"] = dto.F_Discount;
                    ndr["F_Cost_Price"] = dto.F_Cost_Price;
                    ndr["F_Quotation_Factor"] = dto.F_Quotation_Factor;
                    ndr["F_Market_Price"] = dto.F_Market_Price;
                    ndr["T_Supplier_Discount"] = dto.T_Supplier_Discount;
                    ndr["T_Supplier"] = dto.T_Supplier;
                    ndr["T_DataType"] = (int)dto.T_DataType;
                    ndr["T_DataSourcesType"] = (int)dto.T_DataSourcesType;
                    ndr["T_DqShopping_GoodsId"] = dto.T_DqShopping_GoodsId;
                    // F_OrderNO is written to F_PriceDetail here, so T_BOM must have that column;
                    // GetExcelData adds it. This overload does not write F_OrderNO to a column of
                    // its own and does not set F_Type.
                    ndr["F_PriceDetail"] = dto.F_OrderNO;
                    ndr["F_IsSecondary"] = (int)dto.F_IsSecondary;
                    ndr["F_Other_ID"] = dto.F_Other_ID;
                    ndr["F_Product_ID"] = dto.F_Product_ID;
                    ndr["F_Manufacturer_ID"] = dto.F_Manufacturer_ID;
                    ndr["F_Category_ID"] = dto.F_Category_ID;
                    ndr["F_Remark"] = dto.F_Remark;
                    ndr["F_MD5"] = dto.F_MD5;
                    ndr["F_Last_Modify_User_Account"] = dto.F_Last_Modify_User_Account;
                    ndr["F_Last_Modify_Time"] = dto.F_Last_Modify_Time.ToString();
                    ndr["F_QuoteDiscount"] = dto.F_QuoteDiscount;

                    // Each row is added as soon as it is built, so an exception partway through
                    // the array leaves the earlier rows in the table.
                    dt.Rows.Add(ndr);
                }
            }

        }
    }
}

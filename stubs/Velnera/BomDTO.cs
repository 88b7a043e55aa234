// Stand-in for Velnera.Common.DTO (BomDTO and its enums): only the members UploadFiles calls.
using System;

namespace Velnera.Common.DTO
{
    public enum IsSecondary { True = 1 }

    public enum DataType { DQ = 0 }

    public enum DataSourcesType { 人工录入 = 0 }

    public class BomDTO
    {
        public Guid F_BOM_ID, F_ProjectTree_ID, F_Parent_BOM_ID, F_Product_ID, F_Manufacturer_ID, F_Category_ID, F_Other_ID;
        public int F_OrderID;
        public string F_Name, F_Model, F_Unit, F_Manufacturer, F_Series, T_Supplier_Discount, T_Supplier, F_OrderNO, F_Remark;
        public string F_Last_Modify_User_Account, F_QuoteDiscount_Type, T_DqShopping_GoodsId = "", F_MD5 = "", F_Type = "";
        public double F_Numbers, F_TotalPrice, F_Marked_Price, F_Quotation_Factor, F_Discount, F_Cost_Price, F_Market_Price, F_QuoteDiscount;
        public DataType T_DataType;
        public DataSourcesType T_DataSourcesType;
        public IsSecondary F_IsSecondary;
        public DateTime F_Last_Modify_Time = DateTime.Now;

        public BomDTO(Guid bomId, Guid projectTreeId, Guid parentBomId, int orderId, string name, string model, string unit, double numbers,
            string manufacturer, string series, double totalPrice, double markedPrice, double quotationFactor, double discount,
            double costPrice, double marketPrice, string supplierDiscount, DataType dataType, DataSourcesType dataSourcesType,
            string supplier, string orderNo, Guid productId, IsSecondary isSecondary, string remark, Guid manufacturerId,
            Guid categoryId, string lastModifyUserAccount, string quoteDiscountType)
        {
            F_BOM_ID = bomId;
            F_ProjectTree_ID = projectTreeId;
            F_Parent_BOM_ID = parentBomId;
            F_OrderID = orderId;
            F_Name = name;
            F_Model = model;
            F_Unit = unit;
            F_Numbers = numbers;
            F_Manufacturer = manufacturer;
            F_Series = series;
            F_TotalPrice = totalPrice;
            F_Marked_Price = markedPrice;
            F_Quotation_Factor = quotationFactor;
            F_Discount = discount;
            F_Cost_Price = costPrice;
            F_Market_Price = marketPrice;
            T_Supplier_Discount = supplierDiscount;
            T_DataType = dataType;
            T_DataSourcesType = dataSourcesType;
            T_Supplier = supplier;
            F_OrderNO = orderNo;
            F_Product_ID = productId;
            F_IsSecondary = isSecondary;
            F_Remark = remark;
            F_Manufacturer_ID = manufacturerId;
            F_Category_ID = categoryId;
            F_Last_Modify_User_Account = lastModifyUserAccount;
            F_QuoteDiscount_Type = quoteDiscountType;
        }
    }
}

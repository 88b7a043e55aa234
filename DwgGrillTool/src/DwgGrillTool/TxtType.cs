/*
 * Declares a callback signature for database connection errors and an enumeration of text kinds,
 * where zero means unused.
 */
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System.Data.OleDb;

namespace DwgGrillTool
{
    #region 定义委托

    public delegate void evDBConnectionError(string pcCommand, string pcSource, string pcErrorMessage);

    #endregion

    public enum TxtType
    {
        UNUSED = 0,
        BOM,
        CABNAME,
        OTHER
    }
}

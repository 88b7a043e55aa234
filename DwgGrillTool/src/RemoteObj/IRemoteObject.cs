using System.Data;
using System.Runtime.ConstrainedExecution;

namespace RemoteObj
{
    //定义远程对象接口
    public interface IRemoteObject
    {
        //导入报价单到ExWinner中
        void InsertExWinner2(System.Data.DataSet spData);
        //检测ExWinner中是否有SHEET窗口打开
        bool IsExcelActiveSheet();
    }
}

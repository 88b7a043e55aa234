// Stand-in for Velnera.Common (GlobalDefines, DataLayer2): the sign-in and data service, kept in a folder
// DataLayer2 beside the program (only the members UploadFiles calls).
using System;
using System.IO;
using Velnera.Utils;

namespace Velnera.Common
{
    public static class GlobalDefines
    {
        public const string DefaultAuthAPI = "http://localhost/AuthAPI";
        public const string DefaultCenterAPI = "http://localhost/CenterAPI";
        public const string DefaultDataAPI = "http://localhost/DataAPI";

        public enum SoftwareSubmitFrom { ExcelAddIn }
    }

    public class DataLayer2
    {
        private static readonly DataLayer2 instance = new DataLayer2();
        private string folder;

        public static DataLayer2 getInstance(bool isNew, string authApi, string centerApi, string dataApi,
            GlobalDefines.SoftwareSubmitFrom from, string token, string version)
        {
            return instance;
        }

        // Each signed-in user's uploads go to DataLayer2/<tenant>/<login>.
        public void NewLogin(string tenantId, string loginId, string password, int timeout)
        {
            folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DataLayer2", tenantId, loginId);
            Directory.CreateDirectory(folder);
        }

        // Keeps the products DataSet as products-<ticks>.xml (with its schema).
        public void InsertFactoryProducts2(byte[] data, string saveWinnerFile)
        {
            ZipUtils.UnZipbuffer(data).WriteXml(Path.Combine(folder, "products-" + DateTime.Now.Ticks + ".xml"), System.Data.XmlWriteMode.WriteSchema);
        }

        // Keeps the workbook, decompressed, under the folder sent (its root and drive colon dropped) and its name.
        public void UploadWinnerFile(byte[] data, string wbPath, string wbName)
        {
            string dir = Path.Combine(folder, wbPath.Replace(":", "").TrimStart('/', '\\'));
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(Path.Combine(dir, wbName), ZipUtils.Decompress(data));
        }
    }
}

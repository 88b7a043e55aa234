// Stand-in for Velnera.Utils (DataProtection, ZipUtils, OtherUtils): only the members UploadFiles calls.
using System;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;

namespace Velnera.Utils
{
    public static class DataProtection
    {
        // The stand-in's own key and IV.
        private static readonly byte[] Key = Encoding.ASCII.GetBytes("VlnrStub");

        public static string DESEnCode(string text)
        {
            using (var des = new DESCryptoServiceProvider())
            {
                byte[] b = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(des.CreateEncryptor(Key, Key).TransformFinalBlock(b, 0, b.Length));
            }
        }

        public static string DESDeCode(string text)
        {
            using (var des = new DESCryptoServiceProvider())
            {
                byte[] b = Convert.FromBase64String(text);
                return Encoding.UTF8.GetString(des.CreateDecryptor(Key, Key).TransformFinalBlock(b, 0, b.Length));
            }
        }
    }

    public static class ZipUtils
    {
        public static byte[] Zipbuffer(DataSet ds)
        {
            var ms = new MemoryStream();
            using (var gz = new GZipStream(ms, CompressionMode.Compress))
                ds.WriteXml(gz, XmlWriteMode.WriteSchema);
            return ms.ToArray();
        }

        public static DataSet UnZipbuffer(byte[] data)
        {
            var ds = new DataSet();
            using (var gz = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
                ds.ReadXml(gz, XmlReadMode.ReadSchema);
            return ds;
        }

        public static byte[] Compress(byte[] data)
        {
            var ms = new MemoryStream();
            using (var gz = new GZipStream(ms, CompressionMode.Compress))
                gz.Write(data, 0, data.Length);
            return ms.ToArray();
        }

        internal static byte[] Decompress(byte[] data)
        {
            var ms = new MemoryStream();
            using (var gz = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
                gz.CopyTo(ms);
            return ms.ToArray();
        }
    }

    public static class OtherUtils
    {
        public static string ExWinnerVersion()
        {
            return typeof(OtherUtils).Assembly.GetName().Version.ToString();
        }
    }
}

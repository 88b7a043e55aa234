/*
 * Runs as a background uploader. Requests are space-separated strings that arrive from the command
 * line and, through an IPC remoting channel, from other processes, and they all go into one shared
 * queue. A single thread-pool worker drains that queue, and for each seven-field request
 * upLoadFile logs in and sends the processed data. It can also upload the compressed workbook, and
 * it then deletes the workbook and its folder. The process exits after 30 seconds without a
 * handled request.
 */
using System;
using System.Collections.Generic;
using System.Text;
using log4net;
using System.IO;
using Velnera.Utils;
using Velnera.Common;
using System.Data;
using ExcelAddIn4Scm.Common;
using System.Diagnostics;
using System.Threading;
using System.Runtime.InteropServices;
using System.Xml;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting;
using System.Runtime.Serialization.Formatters;
using RemoteObj;
using System.Collections;
using System.Runtime.Remoting.Channels.Ipc;

namespace UploadFiles
{
    class Program
    {
        static void Main(string[] args)
        {
            Remoting.Start();
            // Subscribing must follow Remoting.Start, which is what assigns RemoteObj.
            Remoting.RemoteObj.uploadFile += RemoteObj_uploadFile;
            // The process's own arguments become the first request, re-joined with single spaces
            // to match the format sent over IPC.
            RemoteObj_uploadFile(string.Join(" ", args));
            Stopwatch countdown = new Stopwatch();
            countdown.Reset();
            countdown.Start();
            // The stopwatch measures idle time since startup or since the last handled seven-field
            // request.
            ThreadPool.QueueUserWorkItem(new WaitCallback((a) =>
            {
                while (true)
                {
                    // Environment.Exit ends the whole process, even while the main thread is
                    // blocked in ReadLine.
                    if (countdown.ElapsedMilliseconds > 30000)
                    {
                        Environment.Exit(0);
                    }
                    string FilePath = string.Empty;
                    // This is the same interned literal that RemoteObj_uploadFile locks on, so
                    // enqueueing from remoting threads and dequeueing here don't interleave.
                    lock ("Itcast-DotNet-AspNet-Glable-LogLock")
                    {
                        if (FileQueue.Count > 0)
                            FilePath = FileQueue.Dequeue();
                        else
                        {
                            // When the queue is empty the worker polls every 30 ms, and continue
                            // re-checks the idle timeout first.
                            Thread.Sleep(30);
                            continue;
                        }
                    }
                    // Fields are tenant, login, password (decoded with DESDeCode), workbook full
                    // name, workbook folder, workbook name and save flag. Requests without exactly
                    // seven fields are dropped and don't reset the idle timer.
                    string[] FilePathParams = FilePath.Split(' ');
                    if (FilePathParams.Length == 7)
                    {
                        upLoadFile(FilePathParams[0], FilePathParams[1], DataProtection.DESDeCode(FilePathParams[2]), FilePathParams[3],
                            FilePathParams[4], FilePathParams[5], FilePathParams[6]);
                        countdown.Reset();
                        countdown.Start();
                    }
                }
            }));
            // Keeps the main thread alive, since shutdown normally comes from the worker calling
            // Environment.Exit.
            Console.ReadLine();
        }

        /// <summary>
        /// Serves both remote calls and the command line. A string identical to one still waiting
        /// in the queue is ignored, but it can be queued again once dequeued.
        /// </summary>
        private static void RemoteObj_uploadFile(string file)
        {
            lock ("Itcast-DotNet-AspNet-Glable-LogLock")
            {
                if (!FileQueue.Contains(file)) FileQueue.Enqueue(file);
            }
        }

        private static readonly ILog log = LogManager.GetLogger(typeof(Program));
        private static string settingFile = Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "MySetting.ini");
        /// <summary>
        /// Shared between remoting threads and the worker, and every access in this class is made
        /// under the string lock.
        /// </summary>
        public static Queue<string> FileQueue = new Queue<string>();

        /// <summary>
        /// Logs in first. If dsOut.dat sits beside the workbook, it is unzipped into a DataSet,
        /// combined with the workbook through ExcelDataSource.GetExcelData, re-zipped and sent, and
        /// a failure in that send is logged without stopping the rest. The workbook upload follows,
        /// and finally deletes the workbook and its folder.
        /// </summary>
        private static void upLoadFile(string TenantId, string LoginId, string Passwords, string WbFullName, string WbPath,
            string WbName, string SaveWinnerFile)
        {
            log.Error(DataProtection.DESEnCode(TenantId) + "&& " + DataProtection.DESEnCode(LoginId));

            // Names starting with ~$ return before the try block, so the cleanup in finally
            // doesn't run for them.
            if (WbName.StartsWith("~$"))
            {
                return;
            }
            FileStream winFile = null;
            try
            {
                DataLayer2 m_DataLayer = DataLayer2.getInstance(true, ApiHelper.GetURL("AuthAPI", GlobalDefines.DefaultAuthAPI), ApiHelper.GetURL("CenterAPI", GlobalDefines.DefaultCenterAPI),
                    ApiHelper.GetURL("DataAPI", GlobalDefines.DefaultDataAPI), GlobalDefines.SoftwareSubmitFrom.ExcelAddIn, "", OtherUtils.ExWinnerVersion());
                m_DataLayer.NewLogin(TenantId, LoginId, Passwords, 10000);

                // '*' stands for a space, because the request is split on spaces. For example,
                // "C:\My*Docs\a.xlsx" becomes "C:\My Docs\a.xlsx".
                WbFullName = WbFullName.Replace('*', ' ');
                string fileDir = Path.Combine(Path.GetDirectoryName(WbFullName), "dsOut.dat");
                if (System.IO.File.Exists(fileDir))
                {
                    // FileShare.Delete lets other processes delete dsOut.dat while it is open, and
                    // the whole file is read into one buffer.
                    FileStream fsRead = new FileStream(fileDir, FileMode.Open, FileAccess.Read, FileShare.Delete);
                    using (fsRead)
                    {
                        byte[] buffers = new byte[fsRead.Length];
                        fsRead.Read(buffers, 0, buffers.Length);
                        fsRead.Close();
                        DataSet ds = ZipUtils.UnZipbuffer(buffers);
                        DataSet dsResult = ExcelDataSource.GetExcelData(WbFullName, ds);
                        byte[] data = ZipUtils.Zipbuffer(dsResult);
                        try
                        {
                            Console.WriteLine("执行m_DataLayer.InsertFactoryProducts2(data)");
                            m_DataLayer.InsertFactoryProducts2(data, SaveWinnerFile);
                        }
                        catch (Exception ex)
                        {
                            log.Error(null, ex);
                            Console.WriteLine(ex.Message);
                        }
                    }
                }

                if (LoginId.ToLower() == "demo" && Passwords.ToLower() == "demo11")
                {
                    // Demo credentials with an empty or "individual" tenant stop here, but the
                    // finally block still deletes the workbook and its folder.
                    if (TenantId.ToLower() == "" || TenantId.ToLower() == "individual") return;
                }

                // Only the exact string "True" enables the workbook upload.
                if (System.IO.File.Exists(WbFullName) && SaveWinnerFile == "True")
                {
                    WbPath = WbPath.Replace('*', ' ');
                    WbName = WbName.Replace('*', ' ');
                    winFile = new FileStream(WbFullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    byte[] FileContent = new byte[(int)winFile.Length];
                    winFile.Read(FileContent, 0, (int)winFile.Length);
                    byte[] CompressFileContent = ZipUtils.Compress(FileContent);
                    m_DataLayer.UploadWinnerFile(CompressFileContent, WbPath, WbName);
                }
            }
            catch (Exception Ex)
            {
                log.Error(null, Ex);
                Console.WriteLine(Ex.ToString());
            }
            finally
            {
                if (winFile != null)
                    winFile.Close();

                // If an exception came before the earlier replacement, the name may still contain
                // '*', so spaces are restored before deleting.
                if (WbFullName.IndexOf("*") > 0)
                {
                    WbFullName = WbFullName.Replace('*', ' ');
                }
                if (File.Exists(WbFullName))
                {
                    File.Delete(WbFullName);
                }
                if (WbPath.IndexOf("*") > 0)
                {
                    WbPath = WbPath.Replace('*', ' ');
                }
                // Removes the workbook folder and everything in it.
                if (Directory.Exists(WbPath))
                    Directory.Delete(WbPath, true);
            }
        }

        /// <summary>
        /// Writes the key into MySetting.ini in the application base directory through the Win32
        /// profile API.
        /// </summary>
        public static void WritePerConfigure(string section, string name, string itemvalue)
        {
            ApiHelper.WritePrivateProfileString(section, name, itemvalue, settingFile);
        }
    }

    public class ApiHelper
    {
        [DllImport("kernel32")]
        public static extern int GetPrivateProfileString(String section, String key,
         String def, StringBuilder retVal, int size, String filePath);

        [DllImport("kernel32")]
        public static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        private static readonly ILog log = LogManager.GetLogger(typeof(ApiHelper));

        /// <summary>
        /// Looks up an appSettings add element with the given key in ExWinner.dll.config in the
        /// base directory. A missing entry returns defaultURL, and so does any load or parse error,
        /// after logging it.
        /// </summary>
        public static string GetURL(string key, string defaultURL)
        {
            try
            {
                XmlDocument xDoc = new XmlDocument();
                string configFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ExWinner.dll.config");
                xDoc.Load(configFile);
                XmlNode root = xDoc.DocumentElement;
                XmlElement webapi = (XmlElement)xDoc.SelectSingleNode("/configuration/appSettings/add[@key='" + key + "']");
                string myURL = "";
                if (webapi != null)
                {
                    myURL = webapi.GetAttribute("value");
                }
                else
                {
                    myURL = defaultURL;
                }
                Console.WriteLine(myURL);

                return myURL;
            }
            catch (Exception ex)
            {
                log.Error(ex);
                Console.WriteLine(ex.ToString());
                return defaultURL;
            }
        }
    }

    public class Remoting
    {
        public static RemoteObject RemoteObj;

        /// <summary>
        /// Registers an IPC channel with binary formatters under the port name ExUploadFilesChannel
        /// and publishes one RemoteObject at the URI RemoteObject.rem.
        /// </summary>
        public static void Start()
        {
            BinaryServerFormatterSinkProvider _binaryServerProvider = new BinaryServerFormatterSinkProvider();
            BinaryClientFormatterSinkProvider _binaryClientProvider = new BinaryClientFormatterSinkProvider();

            // 1. 启动远程调用通道  
            _binaryServerProvider.TypeFilterLevel = TypeFilterLevel.Low;
            IDictionary _props = new Hashtable();
            _props["portName"] = "ExUploadFilesChannel";
            IpcChannel ch = new IpcChannel(_props, _binaryClientProvider, _binaryServerProvider);
            // Channel security is requested unless running under Mono, which is detected by the
            // presence of the Mono.Runtime type.
            ChannelServices.RegisterChannel(ch, Type.GetType("Mono.Runtime") == null); // mono cannot secure an IpcChannel

            RemoteObj = new RemoteObject();
            // Publishes this existing instance, so every client call reaches the same object and
            // the event handler that Main attaches.
            RemotingServices.Marshal(RemoteObj, "RemoteObject.rem", typeof(RemoteObject));
        }
    }
}

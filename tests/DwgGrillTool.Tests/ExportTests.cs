/*
 * Covers the two ways cabinets leave the program: a DataSet sent by remoting to a quotation
 * service that the test hosts on an IPC channel, and rows written through DataAccess to a server
 * process that the test starts on a free loopback port. The remoting test points the program at
 * its channel through a registry value and reads what arrives from a static field. The database
 * tests seed and read tables over their own DataAccess connection. Each test releases its channel,
 * registry value or process in a finally block.
 */
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace DwgGrillTool.Tests
{
    public class ExportTests
    {
        /// <summary>The quotation application's side of the IPC export, served by the test.</summary>
        public class Quotation : MarshalByRefObject, RemoteObj.IRemoteObject
        {
            /// <summary>
            /// Set by InsertExWinner2 when the program sends; each check resets it to null first,
            /// so a DataSet from an earlier send cannot satisfy the assertions.
            /// </summary>
            public static DataSet Received;

            public void InsertExWinner2(DataSet spData)
            {
                Received = spData;
            }

            public bool IsExcelActiveSheet()
            {
                return true;
            }
        }

        [Fact]
        public void ExWinnerExportSendsTheCabinetsThroughRemoted()
        {
            IDictionary props = new Hashtable();
            props["portName"] = "DwgToolTestQuotation";
            // The server formatter runs at the Full filter level, so it accepts any serializable
            // argument type; the port name must match the registry value set below.
            IpcChannel channel = new IpcChannel(props, null, new BinaryServerFormatterSinkProvider { TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Full });
            ChannelServices.RegisterChannel(channel, false);
            // Publishes one Quotation under the URI that the program connects to.
            RemotingServices.Marshal(new Quotation(), "ExWinnerRemoteObject.rem");
            // Opened anew for each use: under mono the program's closing of its own handle on the
            // key ends every other handle on it in this process.
            Func<RegistryKey> key = () => Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\SuperProduct");
            try
            {
                key().SetValue("ExWinnerChannel", "DwgToolTestQuotation");
                DwgTool form = Drive.Open(Drive.Drawing(), "EXWINNER");
                Drive.PickAll(form);
                Quotation.Received = null;
                form.Export();
                // T_ProjectTree has one row per cabinet, and T_BOM rows point to their cabinet
                // through F_ProjectTree_ID.
                DataTable tree = Quotation.Received.Tables["T_ProjectTree"], bom = Quotation.Received.Tables["T_BOM"];
                Assert.Equal(new[] { "1AH", "2AH" }, tree.Rows.Cast<DataRow>().Select(r => r["F_Name2"]));
                string second = (string)tree.Rows[1]["F_ProjectTree_ID"];
                Assert.Equal(new[] { "ZN63-12=1", "HY5WS=1" }, bom.Select("F_ProjectTree_ID = '" + second + "'").Select(r => r["F_Model"] + "=" + r["F_Numbers"]));
                // Five component rows: three for 1AH and two for 2AH.
                Assert.Equal(5, bom.Rows.Count);

                // The export button sends on its own thread, then enables the window again on the
                // UI thread.
                Quotation.Received = null;
                Control button = Drive.Get<Control>(form, "quotationButton");
                // With this set, touching a control from another thread throws, so the button can
                // only come back on if the program switches to the UI thread.
                Control.CheckForIllegalCrossThreadCalls = true;
                try
                {
                    Drive.Call(form, "quotationButton_Click", null, null);
                    Assert.False(button.Enabled);
                    // Pumps messages for up to 100 × 50 ms, about five seconds, so the callback on
                    // the UI thread can run.
                    for (int i = 0; i < 100 && !button.Enabled; i++)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(50);
                    }
                }
                finally
                {
                    Control.CheckForIllegalCrossThreadCalls = false;
                }
                Assert.Equal(5, Quotation.Received.Tables["T_BOM"].Rows.Count);
                Assert.True(button.Enabled && Drive.Get<Control>(form, "advTree1").Enabled);
                Assert.Equal(Cursors.Default, form.Cursor);

                // With no quotation application listening the program only shows its prompt.
                key().SetValue("ExWinnerChannel", "DwgToolTestNobody");
                Quotation.Received = null;
                // Exactly one prompt, answered with OK, and nothing is received.
                Assert.Equal(1, Drive.Answer(DialogResult.OK, form.Export));
                Assert.Null(Quotation.Received);
                form.Close();
            }
            finally
            {
                key().DeleteValue("ExWinnerChannel", false);
                ChannelServices.UnregisterChannel(channel);
            }
        }

        static int FreePort()
        {
            // Binding to port 0 lets the OS choose a free loopback port, which is read and then
            // released for the server process to take.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>Starts the SQL Server stand-in on a new database and returns its connection string.</summary>
        static Process StartServer(out string connStr)
        {
            int port = FreePort();
            // A new database file for each call keeps runs apart.
            string db = Path.Combine(Path.GetTempPath(), "dwgtool-" + Guid.NewGuid().ToString("N") + ".db");
            ProcessStartInfo psi = new ProcessStartInfo("mono", "SqlServer.exe " + port + " " + db)
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            Process server = Process.Start(psi);
            // Blocks until the server prints its first line, which must start with listening, so
            // no connection is tried before it accepts.
            Assert.StartsWith("listening", server.StandardOutput.ReadLine());
            connStr = "Server=127.0.0.1," + port + ";Database=bom;UID=sa;PWD=x;Timeout=5";
            return server;
        }

        static string Rows(DataAccess db, string sql)
        {
            DataTable t = db.GetDataSet(sql).Tables[0];
            // Flattens the first result table with fields joined by commas and rows by semicolons;
            // for example, two rows give 1,7,3,1AH;2,7,3,2AH.
            return string.Join(";", t.Rows.Cast<DataRow>().Select(r => string.Join(",", r.ItemArray)));
        }

        [Fact]
        public void DatabaseExportInsertsThenAddsToTheSameRows()
        {
            string connStr;
            Process server = StartServer(out connStr);
            try
            {
                DataAccess db = new DataAccess();
                Assert.True(db.Open(connStr));
                // The catalogue keeps Type encrypted: ZN63-12 matches once, HY5WS twice.
                foreach (string type in new[] { "ZN63-12/630", "HY5WS-17", "HY5WS-12" })
                {
                    Assert.True(db.ExecuteSQL("insert into LSP_T_ElementInfo(FactoryName,ElementName,Type) values('f','e','" + EncryAndDecry.SearchStringEncrypt(type) + "')"));
                }
                string drawing = Drive.Drawing();
                for (int run = 0; run < 2; run++)
                {
                    // After the connection string come the values that are written as ProjectID 7
                    // and ClassID 3 on each product row.
                    DwgTool form = Drive.Open(drawing, connStr, "7", "3", "9", "0", "0");
                    Drive.PickAll(form);
                    form.cabList[1].pdListInfoArray[1].Type = ""; // an emptied type is written and updated too
                    form.Export();
                    // Export writes the rows and then disposes the form.
                    Assert.True(form.IsDisposed);
                }
                // Two runs still give one product row per cabinet, so the second run updates the
                // existing rows rather than inserting new ones.
                Assert.Equal("1,7,3,1AH;2,7,3,2AH", Rows(db, "select ProductID,ProjectID,ClassID,CabinetCode from LSP_T_ProjectProductXml order by ProductID"));
                // Counts add up over the runs: ZN63-12 in 1AH counts 2 per run and so totals 4,
                // and each count of 1 totals 2.
                Assert.Equal("1,ZN63-12,4,1,1;1,LZZBJ9-10,2,0,2;1,JDZ10 10/0.1,2,0,3;2,ZN63-12,2,1,1;2,,2,2,2",
                    Rows(db, "select ProductID,Type,ProjectCount,Macth,ClassID from LSP_T_ProjectElementXml order by ProductID,ClassID"));
                Assert.Equal("3,3,3,3,3", Rows(db, "select Class_ID from LSP_T_ProjectElementXml").Replace(";", ","));
                db.Close();
            }
            finally
            {
                server.Kill();
            }
        }

        [Fact]
        public void DataAccessReportsAFailingStatementAndAStoppedServer()
        {
            string connStr, message;
            Process server = StartServer(out connStr);
            try
            {
                DataAccess db = new DataAccess();
                // OpenReturnInt returns 1 for a working connection.
                Assert.Equal(1, db.OpenReturnInt(connStr, out message));
                // A failing statement returns false and keeps the server's error text in
                // ErrorMessage, both query methods return null, and the connection still answers
                // the next query.
                Assert.False(db.ExecuteSQL("insert into NoSuchTable values(1)"));
                Assert.Contains("NoSuchTable", db.ErrorMessage);
                Assert.Null(db.GetDataSet("select * from NoSuchTable"));
                Assert.Null(db.GetDataTable("select * from NoSuchTable"));
                Assert.Equal("0", Rows(db, "select count(*) from LSP_T_ProjectProductXml"));
                db.Close();
            }
            finally
            {
                server.Kill();
                // Waits for the process to end so that the server is really gone before the last
                // check.
                server.WaitForExit();
            }
            // A new run of the program has no pooled connection to the stopped server.
            Assert.NotEqual(1, new DataAccess().OpenReturnInt(connStr + ";Pooling=false", out message));
        }
    }
}

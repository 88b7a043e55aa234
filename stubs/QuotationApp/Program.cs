// Stand-in for the quotation application that SpTools.Remoted calls: publishes its IPC
// port name in the registry, serves ExWinnerRemoteObject.rem (RemoteObj.IRemoteObject) and prints
// each DataSet it receives. Runs until Enter or the end of stdin; started with `nosheet` it reports
// that no sheet is open.
using System;
using System.Data;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using Microsoft.Win32;
using RemoteObj;

namespace QuotationApp
{
    public class QuotationObject : MarshalByRefObject, IRemoteObject
    {
        public static bool SheetOpen = true;

        public bool IsExcelActiveSheet()
        {
            return SheetOpen;
        }

        public void InsertExWinner2(DataSet spData)
        {
            foreach (DataTable table in spData.Tables)
            {
                Console.WriteLine("Table " + table.TableName);
                foreach (DataRow row in table.Rows)
                {
                    string line = " ";
                    foreach (DataColumn col in table.Columns)
                        if (!row.IsNull(col))
                            line += " " + col.ColumnName + "=" + row[col];
                    Console.WriteLine(line);
                }
            }
            Console.Out.Flush();
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }

    internal static class Program
    {
        private const string KeyName = "Software\\Microsoft\\SuperProduct";
        private const string ValueName = "ExWinnerChannel";
        private const string PortName = "QuotationAppChannel";

        private static void Main(string[] args)
        {
            QuotationObject.SheetOpen = Array.IndexOf(args, "nosheet") < 0;
            IpcChannel channel = new IpcChannel(PortName);
            ChannelServices.RegisterChannel(channel, Type.GetType("Mono.Runtime") == null); // mono cannot secure an IpcChannel
            RemotingServices.Marshal(new QuotationObject(), "ExWinnerRemoteObject.rem");
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyName))
                key.SetValue(ValueName, PortName);
            Console.WriteLine("QuotationApp listening on ipc://" + PortName + "/ExWinnerRemoteObject.rem");
            Console.Out.Flush();

            Console.ReadLine();

            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyName, true))
                if (key != null)
                    key.DeleteValue(ValueName, false);
            ChannelServices.UnregisterChannel(channel);
        }
    }
}

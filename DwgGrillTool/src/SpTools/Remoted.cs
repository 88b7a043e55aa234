/*
 * Sends data to a separate application, and queries it, through .NET Remoting over IPC. Each
 * public method registers a fresh client IpcChannel and reads the server's channel name from the
 * current user's registry. It then builds an IRemoteObject proxy at that endpoint, makes one call,
 * and unregisters the channel in finally. Failures are shown in a message box and reported as
 * false rather than thrown.
 */
using log4net;
using RemoteObj;
using System;
using System.Collections;
using System.Data;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Windows.Forms;

namespace SpTools
{
    public class Remoted
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Remoted));

        /// <summary>
        /// Sends the BOM DataSet to the quotation application over an IPC channel; returns false
        /// when no channel name is stored in the registry or the send fails.
        /// </summary>
        public bool InsertExWinner(DataSet spData)
        {
            // Declared outside the try so finally can unregister it; it stays null if construction
            // throws, and then nothing is unregistered.
            IpcChannel channel = null;
            try
            {
                IDictionary dictionary = new Hashtable();
                // The name carries a millisecond timestamp, 17 digits from this format, so each
                // call registers under a fresh name instead of clashing with one already
                // registered.
                dictionary["name"] = "channel2" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
                channel = new IpcChannel(dictionary, null, null);
                ChannelServices.RegisterChannel(channel, Type.GetType("Mono.Runtime") == null); // mono cannot secure an IpcChannel

                string spChannel = "";
                // A missing key leaves spChannel empty, and a missing value makes GetValue return
                // null, so both cases are checked below.
                Microsoft.Win32.RegistryKey Key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\SuperProduct", true);
                if (Key != null)
                {
                    spChannel = (string)Key.GetValue("ExWinnerChannel");
                    Key.Close();
                }
                if (spChannel == "" || spChannel == null)
                {
                    return false;
                }
                //ipc://portName/objectName
                IRemoteObject objRemote = (IRemoteObject)Activator.GetObject(typeof(IRemoteObject), "ipc://" + spChannel + "/ExWinnerRemoteObject.rem");
                // Activator.GetObject only builds a proxy, so connection problems surface on this
                // first call and are caught below.
                objRemote.InsertExWinner2(spData);
            }
            catch (System.Exception e)
            {
                string msg = e.Message + " 源：" + e.Source + " 方法：" + e.TargetSite.Name;
                MessageBox.Show(msg);
                return false;
            }
            finally
            {
                // The channel is registered for this call only, whatever way it ends.
                if (channel != null) ChannelServices.UnregisterChannel(channel);
            }
            return true;
        }

        /// <summary>
        /// Asks the remote side whether a sheet window is open; returns false when no channel is
        /// stored, when the call fails, or when the remote answers false.
        /// </summary>
        public bool IsExcelActiveSheet()
        {
            bool retVal = false;
            IpcChannel channel = null;
            try
            {
                IDictionary dictionary = new Hashtable();
                dictionary["name"] = "channel2" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
                channel = new IpcChannel(dictionary, null, null);
                ChannelServices.RegisterChannel(channel, Type.GetType("Mono.Runtime") == null); // mono cannot secure an IpcChannel

                string spChannel = "";
                Microsoft.Win32.RegistryKey Key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\SuperProduct", true);
                if (Key != null)
                {
                    spChannel = (string)Key.GetValue("ExWinnerChannel");
                    Key.Close();
                }
                if (spChannel == "" || spChannel == null)
                {
                    System.Windows.Forms.MessageBox.Show("亲，别着急！登陆ExWinner打开报价工程后再来导吧！");
                    return retVal;
                }
                //ipc://portName/objectName
                IRemoteObject objRemote = (IRemoteObject)Activator.GetObject(typeof(IRemoteObject), "ipc://" + spChannel + "/ExWinnerRemoteObject.rem");
                retVal = objRemote.IsExcelActiveSheet();

            }
            catch (System.Exception)
            {
                // Any failure, including an unreachable server, shows the same prompt as a missing
                // channel name.
                System.Windows.Forms.MessageBox.Show("亲，别着急！登陆ExWinner打开报价工程后再来导吧！");
                return retVal;
            }
            finally
            {
                if (channel != null) ChannelServices.UnregisterChannel(channel);
            }
            return retVal;
        }
    }
}

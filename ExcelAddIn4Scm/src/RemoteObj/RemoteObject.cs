/*
 * Exposes a remotable object whose UploadWinnerFile call raises the uploadFile event, handing file
 * requests from other processes to the hosting process.
 */
using System;
using UploadFiles;

namespace RemoteObj
{
    public class RemoteObject : MarshalByRefObject, IRemoteObject
    {
        public event Action<string> uploadFile;

        /// <summary>
        /// Returning null gives the object no lease, so the marshaled instance never expires while
        /// the process runs.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        #region IRemoteObject 成员

        public void UploadWinnerFile(string file)
        {
            //触发事件
            if (this.uploadFile != null) this.uploadFile(file);
        }

        #endregion
    }

    public interface IRemoteObject
    {
        void UploadWinnerFile(string file);
    }
}

using System;
using UploadFiles;

namespace RemoteObj
{
    public class RemoteObject : MarshalByRefObject, IRemoteObject
    {
        private Action<string> uploadFileHandlers;

        public event Action<string> uploadFile
        {
            add
            {
                Action<string> current = this.uploadFileHandlers;
                Action<string> expected;
                do
                {
                    expected = current;
                    Action<string> combined = (Action<string>)Delegate.Combine(expected, value);
                    current = System.Threading.Interlocked.CompareExchange<Action<string>>(ref this.uploadFileHandlers, combined, expected);
                } while (current != expected);
            }
            remove
            {
                Action<string> current = this.uploadFileHandlers;
                Action<string> expected;
                do
                {
                    expected = current;
                    Action<string> combined = (Action<string>)Delegate.Remove(expected, value);
                    current = System.Threading.Interlocked.CompareExchange<Action<string>>(ref this.uploadFileHandlers, combined, expected);
                } while (current != expected);
            }
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        #region IRemoteObject 成员

        public void UploadWinnerFile(string file)
        {
            //触发事件
            if (this.uploadFileHandlers != null) this.uploadFileHandlers(file);
        }

        #endregion
    }

    public interface IRemoteObject
    {
        void UploadWinnerFile(string file);
    }
}

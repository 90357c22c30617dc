using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Client.Common.Base;
using Lib.Log;

namespace Client.Common.ViewModel
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The messages this instance registered, unregistered again by UnLoadedAction.
        /// </summary>
        private readonly List<KeyValuePair<string, Action<object>>> receives = new List<KeyValuePair<string, Action<object>>>();

        public void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void MessageReceive(string name, Action<object> action)
        {
            MessageBase.Register(name, action);
            receives.Add(new KeyValuePair<string, Action<object>>(name, action));
        }

        public void UnLoadedAction()
        {
            receives.ForEach(x => MessageBase.Unregister(x.Key, x.Value));
            receives.Clear();
        }

        /// <summary>
        /// Awaits the request with busy(true) before and busy(false) after it when isBusy is set.
        /// An exception is logged and handed to onError, and the default value is returned.
        /// </summary>
        public async Task<T> ExecuteRequestHandleAsync<T>(Task<T> request, string name, Action<Exception> onError, bool isShowError, bool isBusy, Action<bool> busy)
        {
            if (isBusy)
            {
                busy?.Invoke(true);
            }
            try
            {
                return await request;
            }
            catch (Exception ex)
            {
                Log.Error(name, ex);
                onError?.Invoke(ex);
                return default(T);
            }
            finally
            {
                if (isBusy)
                {
                    busy?.Invoke(false);
                }
            }
        }
    }
}

/*
 * Routes named messages between parts of the client through a static map from name to handler
 * list, guarded by one lock. Register adds a handler, Unregister removes one, and NotifyObject
 * calls each handler of a name on the caller's thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Client.Common.Base
{
    /// <summary>
    /// Messages by name between views and view models: handlers registered under a name run when
    /// that name is notified.
    /// </summary>
    public static class MessageBase
    {
        private static readonly Dictionary<string, List<Action<object>>> handlers = new Dictionary<string, List<Action<object>>>();

        public static void Register(string name, Action<object> action)
        {
            lock (handlers)
            {
                if (!handlers.TryGetValue(name, out var list))
                {
                    // The same delegate registered twice is called twice for each notification.
                    handlers[name] = list = new List<Action<object>>();
                }
                list.Add(action);
            }
        }

        public static void Unregister(string name, Action<object> action)
        {
            lock (handlers)
            {
                if (handlers.TryGetValue(name, out var list))
                {
                    list.Remove(action);
                }
            }
        }

        public static void Notify(string name, string message)
        {
            NotifyObject(name, message);
        }

        public static void NotifyObject(string name, object message)
        {
            List<Action<object>> list;
            lock (handlers)
            {
                // Copies the list under the lock and calls the handlers outside it, so a handler
                // may register or unregister without deadlock. An unknown name calls nothing, and
                // a throwing handler stops the rest.
                list = handlers.TryGetValue(name, out var found) ? found.ToList() : new List<Action<object>>();
            }
            list.ForEach(x => x(message));
        }

        public static void Info(string text)
        {
            MessageBox.Show(text);
        }
    }
}

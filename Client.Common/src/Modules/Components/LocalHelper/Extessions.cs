/*
 * Extension helpers that turn language and mode codes into display text through LocalHelper's
 * reflection lookups, run work on the WPF dispatcher, run an action per item, and copy lists of
 * cloneable items.
 */
using Client.Modules.Components.LocalHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Client.Modules.Components.LocalHelper
{
    public static class Extessions
    {
        public static string ToDisplayDoubleLang(this string code)
        {
            // The prefix is added only when absent, so "X" and "EBilingualTypeX" both read the
            // property StringMenu_EBilingualTypeX.
            if (!code.Contains("EBilingualType"))
            {
                code = "EBilingualType" + code;
            }
            return (LocalHelper.GetMenuHeaderWithTag(code));
        }

        public static string ToDisplayFlag(this string code)
        {
            return LocalHelper.GetFlagNameWithLangCode(code);
        }

        public static string ToDisplayTranslateMode(this string code)
        {
            return (LocalHelper.GetMenuHeaderWithTag(code));
        }

        public static void RunWithUIDispatcher(this object target, System.Action action)
        {
            // The target is ignored; Invoke is synchronous, so the caller waits until the action
            // has finished on the UI thread.
            Application.Current.Dispatcher.Invoke(action);
        }

        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
            {
                action(item);
            }
        }

        /// <summary>
        /// A new list holding a copy of each item.
        /// </summary>
        public static List<T> Clone<T>(this List<T> items) where T : ICloneable
        {
            return items.Select(x => (T)x.Clone()).ToList();
        }
    }
}

/*
 * Turns delegates into ICommand objects for WPF bindings: the plain class calls its action with or
 * without the parameter, and the generic one casts the parameter to T first. Both forward
 * CanExecuteChanged to CommandManager.RequerySuggested, so WPF asks CanExecute again after its own
 * input events rather than on a call from the view model.
 */
using System;
using System.Windows.Input;

namespace Client.Common.ViewModel
{
    public class RelayCommand : ICommand
    {
        private readonly Action<object> execute;
        private readonly Func<bool> canExecute;

        public RelayCommand(Action execute) : this(execute, null)
        {
        }

        public RelayCommand(Action execute, Func<bool> canExecute)
        {
            this.execute = obj => execute();
            this.canExecute = canExecute;
        }

        /// <summary>
        /// Leaves canExecute null, so CanExecute returns true for this form.
        /// </summary>
        public RelayCommand(Action<object> execute)
        {
            this.execute = execute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute();
        }

        public void Execute(object parameter)
        {
            execute(parameter);
        }
    }

    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> execute;
        private readonly Func<T, bool> canExecute;

        public RelayCommand(Action<T> execute) : this(execute, null)
        {
        }

        public RelayCommand(Action<T> execute, Func<T, bool> canExecute)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            // A parameter that is not a T goes in as default(T): with T as int, a string "5" gives
            // 0, and so does null.
            return canExecute == null || canExecute(parameter is T value ? value : default(T));
        }

        public void Execute(object parameter)
        {
            execute(parameter is T value ? value : default(T));
        }
    }
}

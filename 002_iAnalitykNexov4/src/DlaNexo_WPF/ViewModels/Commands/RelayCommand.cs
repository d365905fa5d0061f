/*
 * A command that runs the action it is given with the command parameter. It can always run.
 */
using System;
using System.Windows.Input;

namespace DlaNexo_WPF.ViewModels.Commands
{
    public class RelayCommand : ICommand
    {
        private readonly Action<object> akcja;

        public RelayCommand(Action<object> akcja)
        {
            this.akcja = akcja;
        }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            akcja(parameter);
        }
    }
}

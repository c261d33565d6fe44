/*
 * Wraps a parameterless action as a WPF command. The command parameter is ignored and CanExecute
 * is always true, so bound controls stay enabled.
 */
using System;
using System.Windows.Input;

namespace CapstoneEventMusicEditor.UI
{
    public class RelayCommand : ICommand
    {
        private Action _TargetExecuteMethod;

        public RelayCommand(Action executeMethod)
        {
            _TargetExecuteMethod = executeMethod;
        }

        public event EventHandler CanExecuteChanged = delegate { };

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _TargetExecuteMethod();
        }
    }
}

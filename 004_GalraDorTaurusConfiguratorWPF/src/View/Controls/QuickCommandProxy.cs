/*
 * Wraps a command so that running it first deselects the given node and reselects it afterward.
 * CanExecute and CanExecuteChanged subscriptions go straight to the wrapped command.
 */
using Syncfusion.UI.Xaml.Diagram;
using System;
using System.Diagnostics;
using System.Windows.Input;

namespace GalraDor.TaurusConfigurator.WPF.View.Controls
{
    internal class QuickCommandProxy:ICommand
    {
        private readonly ICommand _command;
        private readonly BaseDeviceNodeViewModel _node;

        public event EventHandler CanExecuteChanged
        {
            add { _command.CanExecuteChanged += value; }
            remove { _command.CanExecuteChanged -= value; }
        }

        public QuickCommandProxy(ICommand command, BaseDeviceNodeViewModel node)
        {
            Debug.Assert(command != null);
            Debug.Assert(node != null);

            _command = command;
            _node = node;
        }

        public bool CanExecute(object parameter)
        {
            return _command.CanExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _node.IsSelected = false;
            _command.Execute(parameter);
            // Reselection happens only if the wrapped Execute returns normally, so an exception
            // leaves the node deselected.
            _node.IsSelected = true;
        }
    }
}

/*
 * Base for view models shown in a window, where the Close command raises RequestCloseWindow and
 * the subscribing view does the actual closing.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using GalaSoft.MvvmLight.CommandWpf;
using System;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel
{
    public abstract class WindowAwareViewModel : ObservableObject
    {
        public event EventHandler RequestCloseWindow;

        public RelayCommand Close { get; private set; }

        public WindowAwareViewModel()
        {
            Close = new RelayCommand(CloseWindow);
        }

        protected void CloseWindow()
        {
            // With no subscriber, nothing happens.
            RequestCloseWindow?.Invoke(this, EventArgs.Empty);
        }
    }
}

/*
 * Adds three boolean flags to a diagram connector view model: primary path, secondary path and
 * bidirectional. Bindings can restyle a connector as its role changes. Each setter stores the new
 * value and calls OnPropertyChanged only when it differs.
 */
using Syncfusion.UI.Xaml.Diagram;

namespace GalraDor.TaurusConfigurator.WPF.View.Controls.LogicalDiagram
{
    public class SelectableConnectorViewModel : ConnectorViewModel
    {
        private bool _isOnPrimaryPath;
        private bool _isOnSecondaryPath;
        private bool _isBidirectional;

        public bool IsOnPrimaryPath
        {
            get => _isOnPrimaryPath;
            set
            {
                // The equality check means setting the same value twice raises at most one
                // notification, so repeated path updates cause no redundant refreshes.
                if (_isOnPrimaryPath != value)
                {
                    _isOnPrimaryPath = value;
                    OnPropertyChanged(nameof(IsOnPrimaryPath));
                }
            }
        }

        public bool IsOnSecondaryPath
        {
            get => _isOnSecondaryPath;
            set
            {
                if (_isOnSecondaryPath != value)
                {
                    _isOnSecondaryPath = value;
                    OnPropertyChanged(nameof(IsOnSecondaryPath));
                }
            }
        }

        public bool IsBidirectional
        {
            get => _isBidirectional;
            set
            {
                if (_isBidirectional != value)
                {
                    _isBidirectional = value;
                    OnPropertyChanged(nameof(IsBidirectional));
                }
            }
        }

        /// <summary>
        /// All three flags start false, so a new connector sits on no path and is one-way until a
        /// caller sets them.
        /// </summary>
        public SelectableConnectorViewModel()
        {
            _isOnPrimaryPath = false;
            _isOnSecondaryPath = false;
            _isBidirectional = false;
        }
    }
}

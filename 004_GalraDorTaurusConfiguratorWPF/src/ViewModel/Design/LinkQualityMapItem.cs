/*
 * An observable entry of a link quality map between two nodes, each named "expander:device", where
 * device 0 denotes the expander itself. The constructor is private, so items come only from the
 * three factories, which fix the direction of the link. Value starts as null and raises change
 * notifications when set.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Design
{
    public class LinkQualityMapItem : ObservableObject
    {
        /// <summary>
        /// Lower bound constant for link quality values. Nothing in this class enforces it.
        /// </summary>
        public const double MIN_VALUE = -128;

        #region Public fields

        public string Source { get; private set; }

        public string Target { get; private set; }

        private double? _value;

        public double? Value
        {
            get => _value;
            set => SetProperty(ref _value, value);
        }

        #endregion

        private LinkQualityMapItem(string source, string target)
        {
            Source = source;
            Target = target;
            Value = null;
        }

        public static LinkQualityMapItem CreateBetweenExpanders(int sourceNumber, int targetNumber)
        {
            return new LinkQualityMapItem($"{sourceNumber}:0", $"{targetNumber}:0");
        }

        public static LinkQualityMapItem CreateBetweenExpanderAndChildDevice(int expanderNumber, int deviceNumber)
        {
            // For example, expander 2 and device 4 give source "2:0" and target "2:4". The factory
            // below swaps the two.
            return new LinkQualityMapItem($"{expanderNumber}:0", $"{expanderNumber}:{deviceNumber}");
        }

        public static LinkQualityMapItem CreateBetweenChildDeviceAndExpander(int expanderNumber, int deviceNumber)
        {
            return new LinkQualityMapItem($"{expanderNumber}:{deviceNumber}", $"{expanderNumber}:0");
        }
    }
}

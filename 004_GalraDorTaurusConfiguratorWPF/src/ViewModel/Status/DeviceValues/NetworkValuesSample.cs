/*
 * Defines a sample that holds ten double slots, all starting as NaN. Each slot can be reached by a
 * numeric indexer or by a named property, Value_01 through Value_10, and GetPropertyName turns a
 * slot index into that name. ToString joins all ten values with commas.
 */
namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Status.DeviceValues
{
    using System;

    public class NetworkValuesSample : Sample
    {
        public const int MAX_ITEMS = 5;
        /// <summary>
        /// Two slots per item, which gives 10 slots.
        /// </summary>
        public const int MAX_VALUES = MAX_ITEMS * 2;

        private readonly double[] _values;

        public NetworkValuesSample(DateTime timestamp)
            : base(timestamp)
        {
            this._values = new double[MAX_VALUES];
            for (var i = 0; i < this._values.Length; i++)
            {
                // NaN marks a slot that has no value yet. NetworkLinkLogEntryProcessor checks for
                // NaN to tell a first write from a later one.
                this._values[i] = double.NaN;
            }
        }

        public double Value_01 { get => this._values[0]; set { this._values[0] = value; } }
        public double Value_02 { get => this._values[1]; set { this._values[1] = value; } }
        public double Value_03 { get => this._values[2]; set { this._values[2] = value; } }
        public double Value_04 { get => this._values[3]; set { this._values[3] = value; } }
        public double Value_05 { get => this._values[4]; set { this._values[4] = value; } }
        public double Value_06 { get => this._values[5]; set { this._values[5] = value; } }
        public double Value_07 { get => this._values[6]; set { this._values[6] = value; } }
        public double Value_08 { get => this._values[7]; set { this._values[7] = value; } }
        public double Value_09 { get => this._values[8]; set { this._values[8] = value; } }
        public double Value_10 { get => this._values[9]; set { this._values[9] = value; } }

        /// <summary>
        /// The index goes straight to the array, so any index outside 0 to 9 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public double this[int index]
        {
            get => this._values[index];
            set
            {
                this._values[index] = value;
            }
        }

        public static string GetPropertyName(int index)
        {
            string result = null;

            // Index 0 gives "Value_01" and index 9 gives "Value_10". An index of 10 or more
            // returns null.
            if (index < MAX_VALUES)
            {
                var propertyIndex = 1 + index;
                result = $"Value_{propertyIndex:D2}";
            }

            return result;
        }

        public override string ToString() => string.Join(", ", this._values);
    }
}

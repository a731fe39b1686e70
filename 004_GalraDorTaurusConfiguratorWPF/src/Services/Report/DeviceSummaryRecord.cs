namespace GalraDor.TaurusConfigurator.WPF.Services.Report
{
    /// <summary>
    /// One row of the devices summary page: a device identifier, how many devices of the selected
    /// systems have it, and how many share its link subtype.
    /// </summary>
    internal class DeviceSummaryRecord
    {
        public string DeviceName { get; set; }

        public string DeviceDescription { get; set; }

        public int Count_Operational { get; set; }

        public int Count_Link { get; set; }

        /// <summary>
        /// Rows the aggregate count spans; 0 on the rows that the record above covers.
        /// </summary>
        public int RowSpan { get; set; }
    }
}

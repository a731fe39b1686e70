namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    /// <summary>
    /// Represents an Expander.
    /// </summary>
    public interface IExpanderModel
    {
        /// <summary>
        /// Gets or sets supervision timeout period.
        /// </summary>
        byte SupervisionPeriod { get; set; }

        /// <summary>
        /// Gets or sets link fault timeout period.
        /// </summary>
        byte LinkFaultTimeout { get; set; }
    }
}

namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    /// <summary>
    /// Represents a Coordinator.
    /// </summary>
    public interface ICoordinatorModel
    {
        /// <summary>
        /// Gets the minimum selectable Virtual Address.
        /// </summary>
        ushort MinVirtualAddress { get; }

        /// <summary>
        /// Gets the maximum selectable Virtual Addresss.
        /// </summary>
        ushort MaxVirtualAddress { get; }

        /// <summary>
        /// This is an int while the address bounds are ushort; it does not follow from the width of
        /// the address range.
        /// </summary>
        int MaxChildDevices { get; }

        /// <summary>
        /// Gets or sets tones interval.
        /// </summary>
        byte TonesPeriod { get; set; }
    }
}

namespace GalraDor.TaurusConfigurator.Data.Models.NetworkDevices
{
    /// <summary>
    /// Represents an Evmeria Coordinator.
    /// </summary>
    public interface IEvmeriaCoordinatorModel
    {
        /// <summary>
        /// Gets or sets a flag indicating whether the Coordinator is currently placed in Maintenance Mode.
        /// 
        /// This is NOT the actual Coordinator's state flag indicating whether it is in Maintenance Mode or not.
        /// This byte value mirrors the bit within the flags.
        /// </summary>
        /// <remarks>
        /// According to core requirements IRQ_089, IRQ_090, and IRQ_094, the Coordinator is currently
        /// in Maintenance Mode if bit 7 of cord_Param.ctNetSta is set.
        /// </remarks>
        bool MaintenanceModeActive { get; set; }
    }
}

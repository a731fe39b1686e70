namespace GalraDor.TaurusConfigurator.Data.KnowledgeBase
{
    /// <summary>
    /// Optional firmware capabilities. Members have no explicit values, so their numbers follow
    /// declaration order; new members go at the end to keep existing numbers unchanged.
    /// </summary>
    public enum FirmwareFeature
    {
        /// <summary>
        /// Support of "EnterWakeUpLink" command.
        /// </summary>
        Feature_20241001_ChildDevice_EnterWakeUpLinkCommand,

        /// <summary>
        /// Support of "Link Quality Analysis".
        /// </summary>
        Feature_NetworkDevice_LinkQualityAnalysis,

        /// <summary>
        /// Support for green led test.
        /// </summary>
        Feature_ChildDevice_GreenLedTest,

        // The coordinator feature that turns on the status monitor's link quality and data analysis.
        EnhancedFeatures = Feature_NetworkDevice_LinkQualityAnalysis
    }
}

namespace GalraDor.TaurusConfigurator.WPF.ViewModel
{
    /// <summary>
    /// What the status tab shows of its background task: none running, one started and still
    /// connecting, or one connected and running.
    /// </summary>
    internal enum TaskState
    {
        Inactive,
        Connecting,
        Active
    }
}

namespace GalraDor.TaurusConfigurator.WPF
{
    /// <summary>
    /// Tags of the Autofac lifetime scopes that the views begin; ViewModelModule registers the
    /// dialog view models per "dialog" scope.
    /// </summary>
    public static class AppLifetimeScope
    {
        public const string Dialog = "dialog";
    }
}

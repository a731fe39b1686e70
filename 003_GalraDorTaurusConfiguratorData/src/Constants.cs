namespace GalraDor.TaurusConfigurator.Data
{
    internal static class Constants
    {
        /// <summary>
        /// The mask of bit <paramref name="n"/> (0-7) of a byte.
        /// </summary>
        public static byte BIT(int n) => (byte)(1 << n);
    }
}

namespace GalraDor.TaurusConfigurator.Data.DataTypes;

/// <summary>
/// 0xFF and 0xFFFF are the default "empty" fill, not zero.
/// </summary>
public static class CommonHelper
{
    /// <summary>
    /// Creates empty byte array with specified length (all values equal emptyValue)
    /// </summary>
    /// <param name="length">Length of created byte array</param>
    /// <param name="emptyValue">Empty value (0xFF default)</param>
    public static byte[] CreateEmptyByteArray(int length, byte emptyValue = 0xFF)
    {
        // A negative length throws; zero returns an empty array.
        var result = new byte[length];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = emptyValue;
        }
        return result;
    }

    /// <summary>
    /// Creates empty ushort array with specified length (all values equal emptyValue)
    /// </summary>
    /// <param name="length">Length of created ushort array</param>
    /// <param name="emptyValue">Empty value (0xFFFF default)</param>
    public static ushort[] CreateEmptyUShortArray(int length, ushort emptyValue = 0xFFFF)
    {
        // A negative length throws; zero returns an empty array.
        var result = new ushort[length];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = emptyValue;
        }
        return result;
    }
}

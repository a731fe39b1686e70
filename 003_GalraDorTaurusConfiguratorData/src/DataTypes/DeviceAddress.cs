/*
 * Holds a device's expander number and device number, with value equality, a hash that agrees with
 * it, and ordering by expander first and then by device. Instances are built only inside the
 * assembly. Empty creates a new 0:0 address on every read, and IsEmpty compares with it by value.
 */
using System;
using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.Data.DataTypes;

/// <summary>
/// Stores device address (address +0000 in device configuration structure: byte device number, byte expander number)
/// </summary>
public sealed class DeviceAddress : IComparable<DeviceAddress>
{
    public static DeviceAddress Empty => new(0, 0);

    public byte ExpanderNumber { get; private set; }
    public byte DeviceNumber { get; private set; }

    public bool IsEmpty => Equals(Empty);

    internal DeviceAddress(byte expanderNumber = 0, byte deviceNumber = 0)
    {
        // These limits are checked only in debug builds; a release build stores any byte.
        Debug.Assert(expanderNumber <= 0x10);
        Debug.Assert(deviceNumber <= 32);

        ExpanderNumber = expanderNumber;
        DeviceNumber = deviceNumber;
    }

    public override string ToString()
    {
        return $"{ExpanderNumber}:{DeviceNumber}";
    }

    public override bool Equals(object? obj)
    {
        if (obj is DeviceAddress da)
        {
            return da.ExpanderNumber == ExpanderNumber && da.DeviceNumber == DeviceNumber;
        }

        return false;
    }

    public override int GetHashCode()
    {
        return ExpanderNumber ^ DeviceNumber;
    }

    public int CompareTo(DeviceAddress? other)
    {
        // Example: 1:5 sorts before 2:0 because the expander numbers decide before the device
        // numbers are compared.
        int expanderCompare = ExpanderNumber.CompareTo(other!.ExpanderNumber);
        if (expanderCompare != 0) return expanderCompare;

        return DeviceNumber.CompareTo(other.DeviceNumber);
    }
}

/*
 * Packs a production unique ID into one 64-bit value in which the year and week offsets, factory,
 * line and progressive number each have their own bit field. Each property setter checks its
 * range, stores the value minus its minimum, clears its field and ORs in the new bits. Properties
 * can therefore be set in any order and more than once. Getters add the minimum back. ToString,
 * ToHexString and ToByteArray pass the packed value to UniqueIDHelper.
 */
using System;
using GalraDor.TaurusConfigurator.Data;
using static GalraDor.TaurusConfigurator.Data.GettextHelper;

namespace GalraDor.TaurusConfigurator.Data.DataTypes;

public class UniqueIDBuilder
{
    public const uint MIN_YEAR_NUMBER = 2017;
    public const uint MAX_YEAR_NUMBER = 2080;

    public const uint MIN_WEEK_NUMBER = 1;
    public const uint MAX_WEEK_NUMBER = 53;

    public const uint MIN_FACTORY_ID = 0;
    public const uint MAX_FACTORY_ID = 15;

    public const uint MIN_LINE_ID = 1;
    public const uint MAX_LINE_ID = 32;

    public const uint MIN_PROGRESSIVE_NUMBER = 1;
    public const uint MAX_PROGRESSIVE_NUMBER = 32 * 1024;

    /// <summary>
    /// Bit layout: progressive number in bits 0–14, line in 17–21, factory in 24–27, year in 28–33,
    /// week in 34–39. Bits 15–16, 22–23 and 40 upward are never set.
    /// </summary>
    private ulong _uniqueID;

    private ulong _yearNumber; // [2017 - 2080] (range = 64, as the firmware uses)
    private ulong _weekNumber; // [01 - 53]     (range = 64)
    private ulong _factoryID; // [0 - 15]      (range = 16)
    private ulong _lineID; // [1 - 32]      (range = 32)
    private ulong _progressiveNumber; // [1 - 32768]   (range = 32768)

    public uint YearNumber
    {
        get => Convert.ToUInt32(_yearNumber + MIN_YEAR_NUMBER);
        set
        {
            // The range check runs before any field changes, so a rejected value leaves the ID as
            // it was.
            if (value < MIN_YEAR_NUMBER || value > MAX_YEAR_NUMBER)
                throw new ArgumentOutOfRangeException(Catalog.GetString("YearNumber must be within {0}-{1} range", MIN_YEAR_NUMBER, MAX_YEAR_NUMBER));

            // For 2020 the stored offset is 3, placed as 3 << 28 = 0x30000000; 2080 gives 63, the
            // largest six-bit value.
            _yearNumber = value - MIN_YEAR_NUMBER;

            ulong clearBits = 0x3F0000000;

            _uniqueID &= ~clearBits;
            _uniqueID |= ((_yearNumber & 0b00111111) << 28);
        }
    }

    public uint WeekNumber
    {
        get => Convert.ToUInt32(_weekNumber + MIN_WEEK_NUMBER);
        set
        {
            if (value < MIN_WEEK_NUMBER || value > MAX_WEEK_NUMBER)
                throw new ArgumentOutOfRangeException(Catalog.GetString("WeekNumber must be within {0}-{1} range", MIN_WEEK_NUMBER, MAX_WEEK_NUMBER));

            _weekNumber = value - MIN_WEEK_NUMBER;

            ulong clearBits = 0b1111110000000000000000000000000000000000;

            _uniqueID &= ~clearBits;
            _uniqueID |= ((_weekNumber & 0b00111111) << 34);
        }
    }

    public uint FactoryID
    {
        get => Convert.ToUInt32(_factoryID);
        set
        {
            if (value < MIN_FACTORY_ID || value > MAX_FACTORY_ID)
                throw new ArgumentOutOfRangeException(Catalog.GetString("FactoryID must be within {0}-{1} range", MIN_FACTORY_ID, MAX_FACTORY_ID));

            _factoryID = value;

            ulong clearBits = 0b1111 << 24;

            _uniqueID &= ~clearBits;
            _uniqueID |= ((_factoryID & 0b00001111) << 24);
        }
    }

    public uint LineID
    {
        get => Convert.ToUInt32(_lineID + MIN_LINE_ID);
        set
        {
            if (value < MIN_LINE_ID || value > MAX_LINE_ID)
                throw new ArgumentOutOfRangeException(Catalog.GetString("LineID must be within {0}-{1} range", MIN_LINE_ID, MAX_LINE_ID));

            _lineID = value - MIN_LINE_ID;

            ulong clearBits = 0b1111100000000000000000;

            _uniqueID &= ~clearBits;
            _uniqueID |= ((_lineID & 0b00011111) << 17);
        }
    }

    public uint ProgressiveNumber
    {
        get => Convert.ToUInt32(_progressiveNumber + MIN_PROGRESSIVE_NUMBER);
        set
        {
            if (value < MIN_PROGRESSIVE_NUMBER || value > MAX_PROGRESSIVE_NUMBER)
                throw new ArgumentOutOfRangeException(Catalog.GetString("ProgressiveNumber must be within {0}-{1} range", MIN_PROGRESSIVE_NUMBER, MAX_PROGRESSIVE_NUMBER));

            // 32768 is stored as 32767, which just fits the 15-bit mask 0x7FFF.
            _progressiveNumber = value - MIN_PROGRESSIVE_NUMBER;

            ulong clearBits = 0x00007FFF;

            _uniqueID &= ~clearBits;
            _uniqueID |= (_progressiveNumber & 0x00007FFF);
        }
    }

    public UniqueIDBuilder()
    {
        _uniqueID = 0;

        YearNumber = MIN_YEAR_NUMBER;
        WeekNumber = 1;
        FactoryID = 0;
        LineID = 1;
        ProgressiveNumber = 1;
    }

    public ulong ToULong() => _uniqueID;

    public override string ToString() => UniqueIDHelper.ToString(_uniqueID);

    public string ToHexString() => UniqueIDHelper.ToHexString(_uniqueID);
    public byte[] ToByteArray() => UniqueIDHelper.ToByteArray12(_uniqueID);
}

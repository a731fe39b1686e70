using System;
using System.Linq;
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;

namespace GalraDor.TaurusConfigurator.Data.Models
{
    /// <summary>
    /// Device model base class with most common data an functionality
    /// </summary>
    public abstract class DeviceModel : ITrackableModel<DeviceModel>, IEquatable<DeviceModel>, IDeviceProperties
    {
        /// <summary>
        /// Byte data for index table row
        /// </summary>
        protected byte[] _indexData;

        /// <summary>
        /// Byte data for details table row
        /// </summary>
        protected byte[] _detailsData;

        /// <inheritdoc/>
        public abstract DeviceAddress Address { get; }

        /// <inheritdoc/>
        public abstract DeviceIdentifier Identifier { get; set; }

        /// <inheritdoc/>
        public abstract ulong UniqueID { get; set; }

        /// <inheritdoc/>
        public abstract DataTypes.ProductionLot ProductionLot { get; set; }

        /// <summary>
        /// Creates a clone of this instance.
        /// </summary>
        public abstract DeviceModel Clone();

        /// <inheritdoc/>
        public int SystemID { get; set; }

        /// <inheritdoc/>
        public int? FloorID { get; set; }

        /// <inheritdoc/>
        public Guid? GUID { get; set; }

        /// <inheritdoc/>
        public DeviceType DeviceType => DeviceIdentifierHelper.GetDeviceType(Identifier);

        /// <inheritdoc/>
        public DeviceSubtype DeviceSubtype => (DeviceSubtype)DeviceIdentifierHelper.GetDeviceSubtype_Operational(Identifier);

        /// <inheritdoc/>
        public ushort VirtualAddress { get; set; }

        /// <inheritdoc/>
        public bool HasValidVirtualAddressValue => VirtualAddress != 65535;

        /// <inheritdoc/>
        public ushort? FCPZoneNumber { get; set; }

        /// <inheritdoc/>
        public string? Comment { get; set; }

        /// <inheritdoc/>
        public double OffsetX { get; set; }

        /// <inheritdoc/>
        public double OffsetY { get; set; }


        /// <summary>
        /// In the case where this constructor is called, loading data from the table
        /// is handled by the caller.
        ///
        /// This method generates default values for all properties.
        /// </summary>
        ///
        /// <param name="systemID">system ID</param>
        /// <param name="identifier">device identifier</param>
        /// <param name="indexTableID">index table ID</param>
        /// <param name="detailsTableID">details table ID</param>
        public DeviceModel(int systemID, DeviceIdentifier identifier, TableID indexTableID, TableID detailsTableID)
        {
            // Both rows start filled with 255 in every byte. Subclasses read and write fields
            // inside these buffers, so their lengths are fixed here from the table IDs and never
            // change later.
            _indexData = TableHelper.CreateEmptyRow(indexTableID, 255);
            _detailsData = TableHelper.CreateEmptyRow(detailsTableID, 255);

            // FloorID, FCPZoneNumber and the other settings take their shared defaults. A new
            // device therefore compares equal to another new device of the same type and system.
            SystemID = systemID;
            FloorID = Definitions.DefaultValues.Devices.DEFAULT_FLOOR_ID;
            GUID = null;

            // Identifier, UniqueID and ProductionLot are abstract. Their setters may write into
            // _indexData or _detailsData, so they must run after both buffers exist.
            Identifier = identifier;
            UniqueID = 0;
            ProductionLot = new DataTypes.ProductionLot(0, 0);
            // 65535 is the marker that HasValidVirtualAddressValue treats as "no virtual address".
            VirtualAddress = 65535;

            FCPZoneNumber = Definitions.DefaultValues.Devices.DEFAULT_FCP_ZONE_NUMBER;
            Comment = null;
            OffsetX = 0.0;
            OffsetY = 0.0;
        }

        /// <summary>
        /// Copy constructor, data from same device as index/details
        /// table data is only copied after the table IDs.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="indexTableID"></param>
        /// <param name="detailsTableID"></param>
        public DeviceModel(DeviceModel source, TableID indexTableID, TableID detailsTableID)
            : this(source.SystemID, source.Identifier, indexTableID, detailsTableID)
        {
            // These asserts run only after the chained constructor has already dereferenced
            // source. A null source fails there first, even in release builds.
            Debug.Assert(source != null);
            // CopyTo copies raw row bytes of the full source length. The types must match so that
            // both rows have the same table layout and length.
            Debug.Assert(GetType() == source.GetType());

            // This overwrites the defaults from the chained constructor, including the row bytes.
            // Identifier and the other abstract properties come along only as far as they live in
            // those bytes or the subclass override copies them.
            source.CopyTo(this);
        }

        /// <summary>
        /// Constructor for use from deserialization.
        /// The deserialized values will be assigned later, nothing is done
        /// here but to create the empty table data buffers.
        /// </summary>
        /// <param name="indexTableID"></param>
        /// <param name="detailsTableID"></param>
        protected DeviceModel(TableID indexTableID, TableID detailsTableID)
        {
            // Only the buffers and GUID are set here. The other properties keep their CLR defaults
            // until deserialization assigns them, so VirtualAddress stays 0, not 65535.
            _indexData = TableHelper.CreateEmptyRow(indexTableID, 255);
            _detailsData = TableHelper.CreateEmptyRow(detailsTableID, 255);

            GUID = null;
        }

        /// <summary>
        /// Gets copy of index data. It is safe to write to the returned array.
        /// </summary>
        public byte[] GetIndexData()
        {
            // This returns a copy so callers cannot change the model's rows without going through
            // SetData.
            return TableHelper.CreateRowCopy(_indexData);
        }

        /// <summary>
        /// Gets copy of details data. It is safe to write to the returned array.
        /// </summary>
        public byte[] GetDetailsData()
        {
            return TableHelper.CreateRowCopy(_detailsData);
        }

        /// <summary>
        /// Sets data to index and details. This is only used when observing/writing
        /// to the associated device.
        /// </summary>
        public virtual void SetData(byte[] indexData, byte[]? detailsData = null)
        {
            // The index row must match the buffer length exactly. The details row is not checked,
            // so a shorter array throws in Array.Copy and extra bytes are ignored.
            Debug.Assert(indexData != null && indexData.Length == _indexData.Length);

            Array.Copy(indexData, _indexData, _indexData.Length);
            // A null detailsData keeps the current details row, so only the index row is updated.
            if (detailsData != null)
            {
                Array.Copy(detailsData, _detailsData, _detailsData.Length);
            }
        }


        /// <inheritdoc/>
        public virtual void CopyTo(DeviceModel target)
        {
            Debug.Assert(target != null);

            // The copy uses the source lengths. A target whose rows are shorter throws, which is
            // why the copy constructor requires the same concrete type.
            Array.Copy(_indexData, target._indexData, _indexData.Length);
            Array.Copy(_detailsData, target._detailsData, _detailsData.Length);

            // Identifier, UniqueID and ProductionLot are not copied here. Subclasses that keep
            // them outside the rows must copy them in an override.
            target.SystemID = SystemID;
            target.FloorID = FloorID;
            target.GUID = GUID;

            target.VirtualAddress = VirtualAddress;

            target.Comment = Comment;
            target.OffsetX = OffsetX;
            target.OffsetY = OffsetY;

            target.FCPZoneNumber = FCPZoneNumber;
        }


        /// <inheritdoc/>
        public virtual bool Equals(DeviceModel? other)
        {
            // A null other is never equal, so the method returns false for it.
            if (other is null)
                return false;
            Debug.Assert(other != null);

            // GUID and OffsetX/OffsetY are compared as follows: GUID is left out, so two models
            // that differ only in GUID are equal. Scalars are checked first because they are
            // cheaper than the byte-wise row comparison.
            var result =
                SystemID == other.SystemID &&
                FloorID == other.FloorID &&
                VirtualAddress == other.VirtualAddress &&
                string.Equals(Comment, other.Comment) &&
                OffsetX == other.OffsetX &&
                OffsetY == other.OffsetY &&
                FCPZoneNumber == other.FCPZoneNumber;
            if (!result)
                return false;

            // The raw rows decide equality for everything stored in them, including the abstract
            // identity properties.
            result = _indexData.SequenceEqual(other._indexData);
            if (!result)
                return false;

            result = _detailsData.SequenceEqual(other._detailsData);
            if (!result)
                return false;

            return true;
        }
    }
}

/*
 * DeviceModel keeps a device's raw table data as two byte rows, one for the index table and one
 * for the details table, next to its addressing, floor and floor-plan properties. Subclasses
 * supply the identifier, unique ID, production lot and address. The clone constructor first runs
 * the normal constructor to size the rows, then lets CopyTo overwrite them. Data enters through
 * SetData and leaves through GetIndexData and GetDetailsData. Equals checks the plain properties
 * first and compares the two rows last.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.DataTypes.Devices;
using GalraDor.TaurusConfigurator.Data.Definitions;
using GalraDor.TaurusConfigurator.Data.Models.DataTypes;

namespace GalraDor.TaurusConfigurator.Data.Models
{
    public abstract class DeviceModel : ITrackableModel<DeviceModel>, IEquatable<DeviceModel>
    {
        /*==================================================*/

        /*private datafields*/

        protected byte[] _indexData;
        /// <summary>
        /// Each row's length is fixed when the constructor creates it from its table ID. SetData
        /// and CopyTo copy exactly that many bytes, so neither array ever changes size.
        /// </summary>
        protected byte[] _detailsData;

        public abstract DeviceAddress Address { get; }

        /*==================================================*/

        /*adders and subtracters*/

        /// <summary>
        /// Parent ID.
        /// </summary>
        public int SystemID { get; private set; }

        /// <summary>
        /// Floor ID.
        /// </summary>
        public int? FloorID { get; set; }

        /// <summary>
        /// GUID.
        /// </summary>
        public Guid? GUID { get; set; }

        /// <summary>
        /// Device identifier.
        /// </summary>
        public abstract DeviceIdentifier Identifier { get; protected set; }

        /// <summary>
        /// Device unique ID.
        /// </summary>
        public abstract ulong UniqueID { get; set; }

        /// <summary>
        /// Device production lot number.
        /// </summary>
        public abstract ProductionLot ProductionLot { get; set; }

        /// <summary>
        /// Device type.
        /// </summary>
        public DeviceType DeviceType => Identifier.GetDeviceType();

        /// <summary>
        /// Device subtype.
        /// </summary>
        public DeviceSubtype DeviceSubtype => (DeviceSubtype)Identifier.GetDeviceSubtype_Operational();

        /// <summary>
        /// Virtual address.
        /// </summary>
        public ushort VirtualAddress { get; set; }

        /// <summary>
        /// Indicates whether or not the virtual address holds a valid value.
        /// </summary>
        public bool HasValidVirtualAddressValue => VirtualAddress != 65535;

        /// <summary>
        /// FCP zone number.
        /// </summary>
        public ushort? FCPZoneNumber { get; set; }

        /// <summary>
        /// Comment.
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// Horizontal floor-plan X-offset.
        /// </summary>
        public double OffsetX { get; set; }

        /// <summary>
        /// Vertical floor-plan Y-offset.
        /// </summary>
        public double OffsetY { get; set; }

        /*==================================================*/

        /*constructors*/

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="systemID">Parent ID.</param>
        /// <param name="identifier">Device identifier.</param>
        public DeviceModel(int systemID, DeviceIdentifier identifier, TableID indexTableID, TableID detailsTableID)
        {
            // The rows are created before any property is set. Every later copy uses these
            // lengths.
            _indexData = TableHelper.CreateEmptyRow(indexTableID);
            _detailsData = TableHelper.CreateEmptyRow(detailsTableID);

            this.SystemID = systemID;
            this.FloorID = DefaultValues.Devices.DEFAULT_FLOOR_ID;
            this.GUID = null;
            this.Identifier = identifier;
            this.UniqueID = 0;
            this.ProductionLot = new ProductionLot(0, 0);
            // 65535 is the "no address" marker that HasValidVirtualAddressValue tests, so a new
            // device starts without a valid virtual address.
            this.VirtualAddress = 65535;
            this.FCPZoneNumber = DefaultValues.Devices.DEFAULT_FCP_ZONE_NUMBER;
            this.Comment = null;
            this.OffsetX = 0.0;
            this.OffsetY = 0.0;
        }

        /// <summary>
        /// Clone constructor.
        /// </summary>
        public DeviceModel(DeviceModel source, TableID indexTableID, TableID detailsTableID) : this(source.SystemID, source.Identifier, indexTableID, detailsTableID)
        {
            System.Diagnostics.Debug.Assert(source != null);

            System.Diagnostics.Debug.Assert(GetType() == source.GetType());
            // CopyTo replaces every value the chained constructor set. The base CopyTo does not
            // copy UniqueID and ProductionLot, so those keep the defaults set above unless a
            // subclass override copies them.
            source.CopyTo(this);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        protected DeviceModel(TableID indexTableID, TableID detailsTableID)
        {
            // Only the rows and GUID are set here. SystemID stays 0, and all other values are left
            // for the subclass to assign.
            _indexData = TableHelper.CreateEmptyRow(indexTableID);
            _detailsData = TableHelper.CreateEmptyRow(detailsTableID);

            this.GUID = null;
        }

        /*==================================================*/

        /*methods*/

        public void OverwriteSystemID(int systemID) => this.SystemID = systemID;

        /// <summary>
        /// Callers get the row through TableHelper.CreateRowCopy rather than the field itself.
        /// </summary>
        public byte[] GetIndexData() => TableHelper.CreateRowCopy(_indexData);
        public byte[] GetDetailsData() => TableHelper.CreateRowCopy(_detailsData);

        /// <summary>
        /// indexData must be exactly the row length, but this is asserted only in debug builds. A
        /// null detailsData leaves the details row unchanged. Array.Copy throws if a source array
        /// is shorter than the row, and ignores extra bytes in a longer detailsData.
        /// </summary>
        public virtual void SetData(byte[] indexData, byte[] detailsData = null)
        {
            System.Diagnostics.Debug.Assert((indexData != null) && (indexData.Length == _indexData.Length));

            Array.Copy(indexData, _indexData, _indexData.Length);

            if (detailsData != null)
            {
                Array.Copy(detailsData, _detailsData, _detailsData.Length);
            }
        }

        /// <summary>
        /// The base CopyTo copies both rows and the shared properties. It does not copy Identifier,
        /// UniqueID, ProductionLot or Address; those stay as the target has them unless an override
        /// copies them.
        /// </summary>
        public virtual void CopyTo(DeviceModel target)
        {
            System.Diagnostics.Debug.Assert(target != null);

            System.Diagnostics.Debug.Assert(this.GetType() == target.GetType());

            Array.Copy(_indexData, target._indexData, _indexData.Length);
            Array.Copy(_detailsData, target._detailsData, _detailsData.Length);

            target.SystemID = this.SystemID;
            target.FloorID = this.FloorID;
            target.GUID = this.GUID;
            target.VirtualAddress = this.VirtualAddress;
            target.Comment = this.Comment;
            target.OffsetX = this.OffsetX;
            target.OffsetY = this.OffsetY;
            target.FCPZoneNumber = this.FCPZoneNumber;
        }

        /// <summary>
        /// The check returns false at the first difference, testing the cheap scalar fields before
        /// comparing the rows byte by byte. Two null comments count as equal. Identifier, UniqueID
        /// and ProductionLot are not compared here.
        /// </summary>
        public virtual bool Equals(DeviceModel other)
        {
            if (other is null)
            {
                return false;
            }

            System.Diagnostics.Debug.Assert(other != null);

            bool equal =
                SystemID == other.SystemID &&
                FloorID == other.FloorID &&
                VirtualAddress == other.VirtualAddress &&
                string.Equals(Comment, other.Comment) &&
                OffsetX == other.OffsetX &&
                OffsetY == other.OffsetY &&
                FCPZoneNumber == other.FCPZoneNumber;
            if (!equal)
            {
                return false;
            }

            equal = _indexData.SequenceEqual(other._indexData);
            if (!equal)
            {
                return false;
            }

            equal = _detailsData.SequenceEqual(other._detailsData);
            if (!equal)
            {
                return false;
            }

            return true;
        }
    }
}

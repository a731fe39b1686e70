using GalraDor.TaurusConfigurator.Data.DataTypes;
using GalraDor.TaurusConfigurator.Data.Models;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
    /// <summary>
    /// Contains methods to create dummy instances of view model objects to implement tests.
    /// </summary>
    public static class ViewModelTestHelper
    {
        #region Methods

        /// <summary>
        /// Creates a dummy site.
        /// </summary>
        public static SiteViewModel CreateDummySite()
        {
            var siteModel = ModelTestHelper.CreateDummySite();
            return new SiteViewModel(siteModel);
        }

        /// <summary>
        /// Creates a dummy system.
        /// </summary>
        public static SystemViewModel CreateDummySystem(SiteViewModel siteVM = null)
        {
            // Without a site, a fresh dummy site is created so the system has a valid SiteID.
            if (siteVM == null)
                siteVM = CreateDummySite();

            var systemModel = ModelTestHelper.CreateDummySystem(siteVM.SiteID);
            return new SystemViewModel(siteVM, systemModel);
        }

        /// <summary>
        /// Creates a dummy building.
        /// </summary>
        public static BuildingViewModel CreateDummyBuilding(SiteViewModel siteVM = null)
        {
            if (siteVM == null)
                siteVM = CreateDummySite();

            var buildingModel = ModelTestHelper.CreateDummyBuilding(siteVM.SiteID);
            return new BuildingViewModel(siteVM, buildingModel);
        }

        /// <summary>
        /// Creates a dummy floor.
        /// </summary>
        public static FloorViewModel CreateDummyFloor(SiteViewModel siteVM = null, BuildingViewModel buildingVM = null)
        {
            if (siteVM == null)
                siteVM = CreateDummySite();

            // A building created here uses siteVM, so the floor and the building share the same site.
            if (buildingVM == null)
                buildingVM = CreateDummyBuilding(siteVM);

            var floorModel = ModelTestHelper.CreateDummyFloor(siteVM.SiteID, buildingVM.BuildingID);
            return new FloorViewModel(siteVM, floorModel);
        }

        /// <summary>
        /// Creates a dummy child device.
        /// </summary>
        public static ChildDeviceViewModel CreateDummyChildDevice(SystemViewModel systemVM = null)
        {
            if (systemVM == null)
                systemVM = CreateDummySystem();

            // The child model is always created from the argument 1, whatever system it is
            // attached to.
            var deviceModel = ModelTestHelper.CreateDummyChildDevice(1);
            return ChildDeviceViewModelHelper.CreateDevice(systemVM, deviceModel);
        }

        /// <summary>
        /// Creates a dummy network device.
        /// </summary>
        public static NetworkDeviceViewModel CreateDummyNetworkDevice(SystemViewModel systemVM = null)
        {
            if (systemVM == null)
                systemVM = CreateDummySystem();

            // The network device model is created without the system, and is linked to it only
            // through the helper.
            var deviceModel = ModelTestHelper.CreateDummyNetworkDevice();
            return NetworkDeviceViewModelHelper.CreateDevice(systemVM, deviceModel);
        }
        #endregion
    }
}

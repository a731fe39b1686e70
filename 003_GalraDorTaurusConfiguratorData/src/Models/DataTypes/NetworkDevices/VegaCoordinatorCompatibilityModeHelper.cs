/*
 * Extension methods that read a VegaCoordinatorCompatibilityMode value as
 * VegaCoordinatorCompatibilityModeFlags and test single bits, so callers do not mask bits
 * themselves.
 */
using System;

namespace GalraDor.TaurusConfigurator.Data.Models.DataTypes.NetworkDevices
{
	public static class VegaCoordinatorCompatibilityModeHelper
	{
		#region Public Methods

		public static Boolean HasToSeparateThermalDetectorType(this VegaCoordinatorCompatibilityMode compatibilityMode) => ((VegaCoordinatorCompatibilityModeFlags)compatibilityMode).HasFlag(VegaCoordinatorCompatibilityModeFlags.SeparateThermalDetectorType);


		public static Boolean HasToExposeExpandersOnLoop(this VegaCoordinatorCompatibilityMode compatibilityMode) => ((VegaCoordinatorCompatibilityModeFlags)compatibilityMode).HasFlag(VegaCoordinatorCompatibilityModeFlags.ExposeExpandersOnLoop);

		/// <summary>
		/// The test is inverted: it returns true when the ShowRemoteIndicators bit is clear, so a
		/// mode without that bit hides remote indicators.
		/// </summary>
		public static Boolean HasToHideRemoteIndicators(this VegaCoordinatorCompatibilityMode compatibilityMode) => !((VegaCoordinatorCompatibilityModeFlags)compatibilityMode).HasFlag(VegaCoordinatorCompatibilityModeFlags.ShowRemoteIndicators);

		#endregion
	}
}

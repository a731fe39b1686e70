/*
 * Wraps a discovery result model holding a timestamp, a flag and four result matrices, and exposes
 * each of them as a notifying property for views. The Set and GetEncoded methods pass string forms
 * straight to the model, which does all the encoding and decoding. Apart from the model and the
 * owning system, the view model keeps no state of its own.
 */
using System;
using System.Diagnostics;
using GalaSoft.MvvmLight;
using GalraDor.TaurusConfigurator.Data.Models;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
    public class DiscoveryDataViewModel : ObservableObject
    {
        #region Properties
        public DiscoveryDataModel    Model { get; private set; }
        public SystemViewModel       System { get; private set; }
        public DateTime              DateTime { get { return Model.DateTime; } set { if (Model.DateTime != value) { Model.DateTime = value; RaisePropertyChanged("DateTime"); } } }
        public bool                  IsMark2Included { get { return Model.IsMark2Included; } set { if (Model.IsMark2Included != value) { Model.IsMark2Included = value; RaisePropertyChanged("IsMark2Included"); } } }
        /// <summary>
        /// Matrices are compared by reference, so editing cells of the current array raises
        /// nothing; assign a new array to trigger a notification.
        /// </summary>
        public double[,]             LinkQualityMatrix { get { return Model.LinkQualityMatrix; } set { if (Model.LinkQualityMatrix !=value) { Model.LinkQualityMatrix = value; RaisePropertyChanged("LinkQualityMatrix"); } } }
        /// <summary>
        /// Raises the name of this property, not the model's PacketReceivedRatioMatrix name, so
        /// bindings must use this spelling.
        /// </summary>
        public double[,]             PacketReceivedRadioMatrix { get { return Model.PacketReceivedRatioMatrix; } set { if (Model.PacketReceivedRatioMatrix != value ) { Model.PacketReceivedRatioMatrix = value; RaisePropertyChanged("PacketReceivedRadioMatrix"); } } }
        public double[,]             DistanceMatrix { get { return Model.DistanceMatrix; } set { if (Model.DistanceMatrix != value) { Model.DistanceMatrix = value; RaisePropertyChanged("DistanceMatrix"); } } }
        public double[,]             WorkingDistanceMatrix { get { return Model.WorkingDistanceMatrix; } set { if( Model.WorkingDistanceMatrix != value) { Model.WorkingDistanceMatrix = value; RaisePropertyChanged("WorkingDistanceMatrix"); } } }
        #endregion Properties

        #region Constructors & Destructor
        /// <summary>
        /// Wraps an existing model, so edits made here land directly in that model instance.
        /// </summary>
        public DiscoveryDataViewModel(SystemViewModel system, DiscoveryDataModel model)
        {
            Debug.Assert(system != null);
            Debug.Assert(model != null);

            Model = model;
            System = system;
        }

        /// <summary>
        /// Creates its own model from the system's model, the time and the flag instead of wrapping
        /// an existing one.
        /// </summary>
        public DiscoveryDataViewModel(SystemViewModel system, DateTime dateTime, bool isMark2Included)
        {
            Debug.Assert(system != null);
            Debug.Assert(true);

            Model = new DiscoveryDataModel(system.Model, dateTime, isMark2Included);
            System = system;
        }
        #endregion Constructors & Destructor

        #region Methods
        /// <summary>
        /// Decoding happens in the model and no change notification is raised, so views bound to
        /// LinkQualityMatrix will not refresh on their own; the other Set methods behave the same
        /// way.
        /// </summary>
        public void SetLinkQualityMatrix(string encodedString)
        {
            Model.SetLinkQualityMatrix(encodedString);
        }

        /// <summary>
        /// Returns the model's string form of the matrix, the counterpart of SetLinkQualityMatrix.
        /// </summary>
        public string GetEncodedLinkQualityMatrix()
        {
            return Model.GetEncodedLinkQualityMatrix();
        }

        public void SetPacketReceivedRatioMatrix(string encodedString)
        {
            Model.SetPacketReceivedRatioMatrix(encodedString);
        }

        public string GetEncodedPacketReceivedRatioMatrix()
        {
            return Model.GetEncodedPacketReceivedRatioMatrix();
        }

        public void SetDistanceMatrix(string encodedString)
        {
            Model.SetDistanceMatrix(encodedString);
        }

        public string GetEncodedDistanceMatrix()
        {
            return Model.GetEncodedDistanceMatrix();
        }

        public void SetWorkingDistanceMatrix(string encodedString)
        {
            Model.SetWorkingDistanceMatrix(encodedString);
        }

        public string GetEncodedWorkingDistanceMatrix()
        {
            return Model.GetEncodedWorkingDistanceMatrix();
        }
        #endregion Methods
    }
}

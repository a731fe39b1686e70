/*
 * Exposes one DiscoveryDataModel to bindings. Each property reads and writes the model directly,
 * and each setter raises PropertyChanged only when the new value differs from the model's current
 * one. There are four two-dimensional double matrices, and each can also be set or read as an
 * encoded string through pass-through methods that go straight to the model. The view model either
 * wraps an existing model or builds a new one from the parent system's model, a timestamp and the
 * IsMark2Included flag.
 */
using System;
using System.Diagnostics;
using GalraDor.TaurusConfigurator.Data.Models;
using CommunityToolkit.Mvvm.ComponentModel;

namespace GalraDor.TaurusConfigurator.Data.ViewModels
{
	public class DiscoveryDataViewModel : ObservableObject
	{
		public DiscoveryDataModel Model { get; private set; }

		public SystemViewModel System { get; private set; }

		public DateTime DateTime
		{
			get => this.Model.DateTime;
			set
			{
				if (this.Model.DateTime != value)
				{
					this.Model.DateTime = value;
					OnPropertyChanged(nameof(DateTime));
				}
			}
		}

		public bool IsMark2Included
		{
			get => this.Model.IsMark2Included;
			set
			{
				if (this.Model.IsMark2Included != value)
				{
					this.Model.IsMark2Included = value;
					OnPropertyChanged(nameof(IsMark2Included));
				}
			}
		}

		/// <summary>
		/// Arrays are compared by reference, so assigning the same array again after changing its
		/// cells raises no notification. Listeners refresh only when a new array instance is
		/// assigned.
		/// </summary>
		public double[,] LinkQualityMatrix
		{
			get => this.Model.LinkQualityMatrix;
			set
			{
				if (this.Model.LinkQualityMatrix != value)
				{
					this.Model.LinkQualityMatrix = value;
					OnPropertyChanged(nameof(LinkQualityMatrix));
				}
			}
		}

		/// <summary>
		/// Reads and writes the model's PacketReceivedRatioMatrix, but the notification carries
		/// this property's own name, so bindings to PacketReceivedRadioMatrix are the ones
		/// refreshed.
		/// </summary>
		public double[,] PacketReceivedRadioMatrix
		{
			get => this.Model.PacketReceivedRatioMatrix;
			set
			{
				if (this.Model.PacketReceivedRatioMatrix != value)
				{
					this.Model.PacketReceivedRatioMatrix = value;
					OnPropertyChanged(nameof(PacketReceivedRadioMatrix));
				}
			}
		}

		public double[,] DistanceMatrix
		{
			get => this.Model.DistanceMatrix;
			set
			{
				if (this.Model.DistanceMatrix != value)
				{
					this.Model.DistanceMatrix = value;
					OnPropertyChanged(nameof(DistanceMatrix));
				}
			}
		}

		public double[,] WorkingDistanceMatrix
		{
			get => this.Model.WorkingDistanceMatrix;
			set
			{
				if (this.Model.WorkingDistanceMatrix != value)
				{
					this.Model.WorkingDistanceMatrix = value;
					OnPropertyChanged(nameof(WorkingDistanceMatrix));
				}
			}
		}

		#region Constructor methods ...

		public DiscoveryDataViewModel(SystemViewModel system, DiscoveryDataModel model)
		{
			Debug.Assert(system != null);
			Debug.Assert(model != null);

			this.Model = model;
			this.System = system;
		}

		public DiscoveryDataViewModel(SystemViewModel system, DateTime dateTime, bool isMark2Included)
		{
			Debug.Assert(system != null);
			Debug.Assert(true);

			// The model is built against system.Model, the data-layer object behind the given
			// system view model.
			this.Model = new DiscoveryDataModel(system.Model, dateTime, isMark2Included);
			this.System = system;
		}
		#endregion

		/// <summary>
		/// This and the other encoded setters write to the model and raise no PropertyChanged on
		/// the matching matrix property.
		/// </summary>
		public void SetLinkQualityMatrix(string encodedString) => this.Model.SetLinkQualityMatrix(encodedString);

		public string GetEncodedLinkQualityMatrix() => this.Model.GetEncodedLinkQualityMatrix();

		public void SetPacketReceivedRatioMatrix(string encodedString) => this.Model.SetPacketReceivedRatioMatrix(encodedString);

		public string GetEncodedPacketReceivedRatioMatrix() => this.Model.GetEncodedPacketReceivedRatioMatrix();

		public void SetDistanceMatrix(string encodedString) => this.Model.SetDistanceMatrix(encodedString);

		public string GetEncodedDistanceMatrix() => this.Model.GetEncodedDistanceMatrix();

		public void SetWorkingDistanceMatrix(string encodedString) => this.Model.SetWorkingDistanceMatrix(encodedString);

		public string GetEncodedWorkingDistanceMatrix() => this.Model.GetEncodedWorkingDistanceMatrix();
	}
}

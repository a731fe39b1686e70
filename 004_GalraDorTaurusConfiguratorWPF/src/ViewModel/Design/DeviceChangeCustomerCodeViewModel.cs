/*
 * Lets the user pick a device family and then one of that family's customer codes. The family list
 * is built once from CustomerCodeDataHelper.CustomerCodeDataList. Selecting a family refills
 * CustomerCodeList with the codes that match its ID, and selecting a code re-evaluates whether the
 * command can run. Running the command applies nothing itself; it only raises
 * RequestChangeCustomerCode for subscribers to handle.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using GalraDor.TaurusConfigurator.Data.ViewModels;
using GalraDor.TaurusConfigurator.Data.ViewModels.DataTypes;
using GalraDor.TaurusConfigurator.Services;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Design
{
    public class DeviceChangeCustomerCodeViewModel : ObservableObject
    {
        private NetworkDeviceViewModel _currentDevice;

        private DeviceFamilyData _selectedFamily;

        private CustomerCodeData _selectedCustomerCode;


        public event EventHandler RequestChangeCustomerCode;


        public NetworkDeviceViewModel CurrentDevice
        {
            get => _currentDevice;
            set
            {
                // Assigning this raises no property change notification.
                _currentDevice = value;
            }
        }

        public DeviceFamilyData SelectedFamily
        {
            get => _selectedFamily;
            set
            {
                // Skipping equal values means re-selecting the same family does not rebuild the
                // code list.
                if (_selectedFamily != value)
                {
                    _selectedFamily = value;
                    OnPropertyChanged(nameof(SelectedFamily));

                    if (SelectedFamily != null)
                    {
                        // The list holds only codes whose DeviceFamilyID equals the selected
                        // family's ID.
                        IEnumerable<CustomerCodeData> ccdl = CustomerCodeDataHelper.CustomerCodeDataList.Where(ccd => ccd.DeviceFamilyID == SelectedFamily.DeviceFamilyID);
                        CustomerCodeList.ReplaceRange(ccdl);
                    }
                    else
                    {
                        CustomerCodeList.Clear();
                    }
                }
            }
        }

        public List<DeviceFamilyData> DeviceFamilyList { get; private set; }

        public NotifiableCollection<CustomerCodeData> CustomerCodeList { get; private set; }

        public CustomerCodeData SelectedCustomerCode
        {
            get => _selectedCustomerCode;
            set
            {
                if (_selectedCustomerCode != value)
                {
                    _selectedCustomerCode = value;
                    OnPropertyChanged(nameof(SelectedCustomerCode));

                    // This makes bound controls query _ChangeCustomerCode_CanExecute again, so the
                    // command is enabled exactly while a code is selected.
                    ChangeCustomerCode.NotifyCanExecuteChanged();
                }
            }
        }


        public RelayCommand ChangeCustomerCode { get; private set; }


        private void _ChangeCustomerCode()
        {
            Debug.WriteLine("DeviceChangeCustomerCodeViewModel: _ChangeCustomerCode()");

            // With no subscriber, nothing happens.
            RequestChangeCustomerCode?.Invoke(this, EventArgs.Empty);
        }

        private bool _ChangeCustomerCode_CanExecute()
        {
            return SelectedCustomerCode != null;
        }
        

        public DeviceChangeCustomerCodeViewModel()
        {
            DeviceFamilyList = new List<DeviceFamilyData>();
            CustomerCodeList = new NotifiableCollection<CustomerCodeData>();

            // Get device family data
            Dictionary<byte, string> dfm = [];
            // When several codes share a family ID, the first code's Family name wins. For
            // example, two entries with ID 3 yield one family that carries the first entry's name.
            foreach (CustomerCodeData ccd in CustomerCodeDataHelper.CustomerCodeDataList)
            {
                if (!dfm.ContainsKey(ccd.DeviceFamilyID))
                    dfm[ccd.DeviceFamilyID] = ccd.Family;
            }

            DeviceFamilyList = [.. dfm.Select(kvp => new DeviceFamilyData
            {
                DeviceFamilyID = kvp.Key,
                Family = kvp.Value
            })];

            // The command is created last, so nothing earlier in the constructor may set
            // SelectedCustomerCode, because its setter calls this command.
            ChangeCustomerCode = new RelayCommand(_ChangeCustomerCode, _ChangeCustomerCode_CanExecute);
        }
    }
}

using GalraDor.TaurusConfigurator.Data.Models.DataTypes;
using System.Collections.Generic;

namespace GalraDor.TaurusConfigurator.WPF.ViewModel.Design
{
    /// <summary>
    /// The customer codes offered per device family by DeviceChangeCustomerCodeViewModel. No table
    /// of codes ships, so the list starts empty and the families list with it.
    /// </summary>
    public static class CustomerCodeDataHelper
    {
        public static List<CustomerCodeData> CustomerCodeDataList { get; } = new List<CustomerCodeData>();
    }
}

/*
 * Device enumeration that runs between Start and Stop and reports its results through
 * EnumerationCompleted.
 */
using System;

namespace GalraDor.TaurusConfigurator.Services.Communication.Adapters.BluetoothLE_TI
{
    internal interface IBluetoothLEDeviceWatcher
    {
        event EventHandler<BluetoothLEEnumerationCompletedEventArgs> EnumerationCompleted;

        void Start();
        void Stop();
    }
}

/*
 * Command and answer characteristic numbers used by the TI Bluetooth adapter.
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.Adapters.BluetoothLE_TI
{
    internal enum BluetoothLECharacteristicID : byte
    {
        Command = 3,
        Answer = 4
    }
}

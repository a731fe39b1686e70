// Stand-in for the Windows Runtime API (Windows.winmd, not served here): the radio state of
// Windows.Devices.Radios that the network-device Bluetooth discovery reads.
namespace Windows.Devices.Radios;

public enum RadioState
{
    On,
    Off
}

public sealed class Radio
{
    internal Radio(RadioState state)
    {
        State = state;
    }

    public RadioState State { get; }
}

using System.Diagnostics;

namespace GalraDor.TaurusConfigurator.WPF.View.Design.BuildSystemWizardControls
{
    public class DiscoveryChannelItem
    {
        public string Name { get; private set; }
        public byte ChannelIndex { get; private set; }
        public DiscoveryChannelItem(byte channelIndex)
        {
            ChannelIndex = channelIndex;

            // Valid indices are 0 to 2, named A to C; index 1 gives "B". This check runs only in
            // debug builds.
            Debug.Assert(channelIndex >= 0 && channelIndex < 3);
            // Channel name is simply the letter corresponding to the numerical index
            Name = ((char)('A' + channelIndex)).ToString();
        }
    }
}

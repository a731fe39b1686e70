using System;

namespace GalraDor.TaurusConfigurator.WPF.KnowledgeBase
{
    /* IMPORTANT NOTE:
     * If the order of the features gets changed in a new version, the order in the file 'FeatureMapper.cs' must be changed too!
     * 'Console commands' are part of the firmware! That means that a console command for a feature may change when new firmware
     * is released. Because we won't rename all the commands (there may be too many), the name of a command will (in general) satisfy
     * the following format:
     *  Feature_<date>_<name>_<command-name>
     * The date will be in this format: quasi ISO but with underlines (_), because the dash (-) would break the parsing in MintCon.
     * In <name>, underlines will be replaced with dots (.), because the underlines in the 'Feature_<date>_<name>' are separators!
     */
    public enum FirmwareFeature
    {
        // ================================ IDB-N feature ================================

        Feature_20241001_ChildDevice_EnterWakeUpLinkCommand, //Example
    }
}

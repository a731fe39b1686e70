/*
 * Holds the translated captions for the quick commands, grouped under Common, Design and Status.
 * Each field's initializer fetches its string from the gettext catalog. The text therefore follows
 * the language that is active when the field's class is initialized, not the language at display
 * time.
 */
using static GalraDor.TaurusConfigurator.WPF.GettextHelper;

namespace GalraDor.TaurusConfigurator.WPF.Resources;

public static class UIStrings
{
    public static class QuickCommands
    {
        /// <summary>
        /// Each nested class has its own static initialization, so Common, Design and Status may
        /// each capture the language at a different moment. A caption stays as first looked up
        /// unless its field is reassigned.
        /// </summary>
        public static class Common
        {
            public static string NetworkMap = Catalog.GetString("Network map");
        }

        public static class Design
        {
            public static string Wizard = Catalog.GetString("Build system wizard");
            public static string Assign = Catalog.GetString("Assign device");
            public static string Deny = Catalog.GetString("Deny devices' link");
            public static string Link = Catalog.GetString("Link device (by switch)");
            public static string Program_Local = Catalog.GetString("Program device (local)");
            public static string Program_Remote = Catalog.GetString("Program device (remote)");
            public static string Properties = Catalog.GetString("Edit device properties");
            public static string Read = Catalog.GetString("Read device data");
            public static string Remove = Catalog.GetString("Remove device");
            public static string Unassign = Catalog.GetString("Unassign device");
            public static string WakeUpLink = Catalog.GetString("Link device (by wake-up)");
            public static string Replace = Catalog.GetString("Replace device");
            public static string ReassignLoopAddresses = Catalog.GetString("Reassign loop addresses");
            /// <summary>
            /// The Lock and Unlock captions name entering and leaving maintenance mode.
            /// </summary>
            public static string Lock = Catalog.GetString("Enter maintenance mode");
            public static string Unlock = Catalog.GetString("Leave maintenance mode");
            public static string CustomerCode = Catalog.GetString("Change customer code");
            public static string SynchronizeRedundantSlave = Catalog.GetString("Synchronize redundant slave");
        }

        public static class Status
        {
            public static string Info = Catalog.GetString("Show device status' info");
            public static string Values = Catalog.GetString("Show device values");
            public static string Remote = Catalog.GetString("Show device command dialog");
            public static string Remote_Ch = Catalog.GetString("Show child device command dialog");
            public static string Reset = Catalog.GetString("Reset device");
        }
    }
}

/*
 * Command bytes sent to the PC interface, numbered implicitly from 0x00, so a member's position is
 * its wire value: ReadTableRow is 0x0A and EnterMaintenanceMode is 0x24. Inserting or reordering a
 * member shifts every later byte.
 */
namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface
{
    public enum CommandCode : byte
    {
        TestConnection = 0x00,
        /// <summary>
        /// Values 0x01 to 0x07 form the procedure group: start, abort, query state, step, and
        /// procedure data.
        /// </summary>
        StartProcedure,
        AbortProcedure,
        GetProcedureState,
        NextProcedureStep,
        EndProcedureStep,
        WriteProcedureData,
        ReadProcedureData,
        ClearTable,
        WriteTableRow,
        ReadTableRow,
        Reset,
        SynchronizeRTC,
        ReadIdentificationData,
        EnterConfigurationState,
        EnterOperatingState,
        EnterTestingState,
        EnterSurveyState,
        GetSurveyStateData,
        /// <summary>
        /// Values 0x13 to 0x15 are the dongle-specific commands.
        /// </summary>
        Dongle_TaurusFieldCommands,
        Dongle_TaurusSurveyCommands,
        Dongle_ProductionCommands,
        ReadVirtualTableRow,
        ReadEventPointers,
        ReadEvent,
        PushEvent,
        OpenSession,
        CloseSession,
        FlashUpdateTerminated,
        SendToOneChild,
        /// <summary>
        /// Values 0x1E to 0x23 work on the temporary table.
        /// </summary>
        LoadTempTable,
        StoreTempTable,
        ClearTempTable,
        ReadTempTableRow,
        WriteTempTableRow,
        WriteStoreTableRow,
        EnterMaintenanceMode,
        LeaveMaintenanceMode,
        ReadLastModificationData,
    };
}

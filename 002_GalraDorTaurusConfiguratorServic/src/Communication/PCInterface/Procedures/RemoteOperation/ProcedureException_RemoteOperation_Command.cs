/*
 * Exception for a remote operation command that received a non-success answer; its message names
 * both the answer and the command. It derives from Exception directly rather than from
 * ProcedureException, so catch blocks for ProcedureException do not receive it. The message is
 * built in a static helper during the base-constructor call, before Command and Answer are stored.
 * A Success answer makes that helper throw, so this exception exists only for real error answers.
 */
using System;

using GetText;

namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface.Procedures.RemoteOperation
{
    public class ProcedureException_RemoteOperation_Command : Exception
    {
        public ProcedureCommand_RemoteOperation Command { get; private set; }
        public ProcedureAnswer_RemoteOperation Answer { get; private set; }

        /// <summary>
        /// Looks up the command name and the answer text separately, then joins them into one
        /// localized sentence.
        /// </summary>
        private static string GetMessage(ProcedureCommand_RemoteOperation command, ProcedureAnswer_RemoteOperation answer)
        {
            // Both strings start empty, so an unlisted command or answer still gives a message
            // with empty quotes, e.g. "Error 'Invalid data' while executing command ''".
            string commandString = string.Empty;
            string answerString = string.Empty;

            switch (command)
            {
                case ProcedureCommand_RemoteOperation.BeginProgramming:
                    commandString = GettextHelper.Catalog.GetString("Begin programming");
                    break;
                case ProcedureCommand_RemoteOperation.EndProgramming:
                    commandString = GettextHelper.Catalog.GetString("End programming");
                    break;
                case ProcedureCommand_RemoteOperation.LoadTable:
                    commandString = GettextHelper.Catalog.GetString("Load table");
                    break;
                case ProcedureCommand_RemoteOperation.StoreTable:
                    commandString = GettextHelper.Catalog.GetString("Store table");
                    break;
                case ProcedureCommand_RemoteOperation.UndoTable:
                    commandString = GettextHelper.Catalog.GetString("Undo table");
                    break;
                case ProcedureCommand_RemoteOperation.ClearTempTable:
                    commandString = GettextHelper.Catalog.GetString("Clear temporary table");
                    break;
                case ProcedureCommand_RemoteOperation.ReadTempTableRow:
                    commandString = GettextHelper.Catalog.GetString("Read temporary table row");
                    break;
                case ProcedureCommand_RemoteOperation.WriteTempTableRow:
                    commandString = GettextHelper.Catalog.GetString("Write temporary table row");
                    break;
                case ProcedureCommand_RemoteOperation.ReadTableRow:
                    commandString = GettextHelper.Catalog.GetString("Read table row");
                    break;
                case ProcedureCommand_RemoteOperation.WriteStoreTableRow:
                    commandString = GettextHelper.Catalog.GetString("Write and store table row");
                    break;
                default:
                    break;
            }

            switch (answer)
            {
                case ProcedureAnswer_RemoteOperation.Success:
                    // A Success answer is rejected here; the ArgumentException escapes from the
                    // constructor, so no command exception is ever created for it.
                    throw new ArgumentException(GettextHelper.Catalog.GetString("Answer is not a valid exception code"));
                case ProcedureAnswer_RemoteOperation.InvalidCommand:
                    answerString = GettextHelper.Catalog.GetString("Invalid command");
                    break;
                case ProcedureAnswer_RemoteOperation.InvalidData:
                    answerString = GettextHelper.Catalog.GetString("Invalid data");
                    break;
                case ProcedureAnswer_RemoteOperation.InvalidOperation:
                    answerString = GettextHelper.Catalog.GetString("Invalid operation");
                    break;
                case ProcedureAnswer_RemoteOperation.InvalidProcedureState:
                    answerString = GettextHelper.Catalog.GetString("Invalid procedure state");
                    break;
                case ProcedureAnswer_RemoteOperation.InvalidMemoryState:
                    answerString = GettextHelper.Catalog.GetString("Invalid memory state");
                    break;
                case ProcedureAnswer_RemoteOperation.LocalTimeout:
                    answerString = GettextHelper.Catalog.GetString("Local timeout");
                    break;
                case ProcedureAnswer_RemoteOperation.RemoteTimeout:
                    answerString = GettextHelper.Catalog.GetString("Remote timeout");
                    break;
                default:
                    break;
            }

            // {0} is the answer and {1} the command, giving for example "Error 'Remote timeout'
            // while executing command 'Load table'".
            var message = GettextHelper.Catalog.GetString("Error '{0}' while executing command '{1}'", answerString, commandString);

            return message;
        }

        public ProcedureException_RemoteOperation_Command(ProcedureCommand_RemoteOperation command, ProcedureAnswer_RemoteOperation answer)
            :
            base(GetMessage(command, answer))
        {
            // Both values are kept for code that must react to a specific command or answer rather
            // than to the localized text.
            this.Command = command;
            this.Answer = answer;
        }
    }
}

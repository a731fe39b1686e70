/*
 * Exception raised when the device answers with an error code; it keeps the code and the raw
 * answer data and turns them into a localized message on demand. The asserts exclude success and
 * other non-error codes. The InvalidMemoryState case decodes the stored answer data to list the
 * flash errors.
 */
#region Using Directives

using GetText;
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

#endregion

namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface
{
  public class InvalidAnswerException : IOException
  {
    #region Public Properties

    public AnswerCode AnswerCode { get; private set; }

    #endregion

    #region Private Fields

    /// <summary>
    /// Raw answer bytes are kept so that Message can decode them later; only the InvalidMemoryState
    /// case reads them.
    /// </summary>
    private readonly byte[] _answerData;

    #endregion

    #region Constructors

    public InvalidAnswerException(AnswerCode answerCode, byte[] answerData)
    {
      Debug.Assert(answerCode != AnswerCode.Success);
      Debug.Assert(answerCode != AnswerCode.Dongle_Connected);
      Debug.Assert(answerCode != AnswerCode.Dongle_ForwardAnswer);
      Debug.Assert(answerCode != AnswerCode.Dongle_ProductionCommandAnswer);
      Debug.Assert(answerCode != AnswerCode.NotAuthorized);

      this.AnswerCode = answerCode;
      this._answerData = answerData;
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// The message is built through the gettext catalog each time it is read, so it follows the
    /// current translation.
    /// </summary>
    public override string Message
    {
      get
      {
        switch (AnswerCode)
        {
          case AnswerCode.InvalidFormat:
            return GettextHelper.Catalog.GetString("Invalid format");
          case AnswerCode.InvalidChecksum:
            return GettextHelper.Catalog.GetString("Invalid checksum");
          case AnswerCode.InvalidCommand:
            return GettextHelper.Catalog.GetString("Invalid command");
          case AnswerCode.InvalidData:
            return GettextHelper.Catalog.GetString("Invalid data");
          case AnswerCode.InvalidOperation:
            return GettextHelper.Catalog.GetString("Invalid operation");
          case AnswerCode.InvalidProcedureState:
            return GettextHelper.Catalog.GetString("Invalid procedure state");
          case AnswerCode.InvalidMemoryState:
            // AnswerDataHelper turns the stored bytes into an InvalidMemoryStateData; the HAL
            // result and the comma-joined flash error names are each formatted on their own line.
            InvalidMemoryStateData invalidStateData = AnswerDataHelper.GetInvalidMemoryStateData(_answerData);
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine(GettextHelper.Catalog.GetString("Invalid memory state:\n - Result: {0}", invalidStateData.Result));
            string errorsText = String.Join(", ", STM32_FlashErrorHelper.GetErrorStrings(invalidStateData.Errors));
            stringBuilder.AppendLine(GettextHelper.Catalog.GetString("- Errors: {0}", errorsText));

            return stringBuilder.ToString();
          case AnswerCode.Dongle_Disconnected:
            return GettextHelper.Catalog.GetString("Dongle disconnected");
          case AnswerCode.DeviceCommandFailed:
            return GettextHelper.Catalog.GetString("Device Command Failed");
          // Reading Message for any code not listed here throws InvalidOperationException instead
          // of returning text.
          default:
            throw new InvalidOperationException();
        }
      }
    }
    #endregion
  }
}

/*
 * Decodes the five data bytes of an invalid-memory-state answer: byte 0 is the HAL result, and
 * bytes 1–4 are a 32-bit flash error value read in the machine's byte order.
 */
#region Using Directives

using System;
using System.Diagnostics;

#endregion

namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface
{
  public class InvalidMemoryStateData
  {
    #region Public Properties

    public STM32_HALResult Result { get; private set; }

    public STM32_FlashError Errors { get; private set; }

    #endregion

    #region Constructors

    internal InvalidMemoryStateData(byte[] answerData)
    {
      Debug.Assert(answerData != null && answerData.Length == 5);

      this.Result = (STM32_HALResult) answerData[0];
      this.Errors = (STM32_FlashError)BitConverter.ToUInt32(answerData, 1);
    }

    #endregion
  }
}

/*
 * Flag set of analysis modes; values can be combined, though only one is defined.
 */
using System;

namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface
{

    [Flags]
    public enum AnalysisMode : uint
    {
      LinkQualityAnalysis     = 1,
    }

}

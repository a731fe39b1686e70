using System;

namespace GalraDor.TaurusConfigurator.WPF.View.Design
{
    /// <summary>
    /// A read code that names a device which cannot be added; the message is shown to the user.
    /// </summary>
    public class QRCodeException : Exception
    {
        public QRCodeException(string message)
            : base(message)
        {
        }
    }
}

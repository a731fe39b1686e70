/*
 * An exception type that carries no message, data or inner exception.
 */
using System;

namespace GalraDor.TaurusConfigurator.Services.Communication.PCInterface
{
    public class AuthorizationException : Exception
    {
        public AuthorizationException()
        {
        }
    }

}

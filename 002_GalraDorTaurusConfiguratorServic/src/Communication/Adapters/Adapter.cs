/*
 * Transport contract that channels drive. The usual order is Open the port, Write a request, Read
 * one answer, Flush pending bytes when needed, Close, and finally Dispose.
 */
using System;

namespace GalraDor.TaurusConfigurator.Services.Communication.Adapters
{
    public abstract class Adapter : IDisposable
    {
        #region Data Members

        /// <summary>
        /// Set by the first full dispose so that later dispose calls do nothing.
        /// </summary>
        protected bool disposedValue = false; // To detect redundant calls

        #endregion

        #region Properties

        public abstract bool IsOpen { get; }

        #endregion

        #region Constructor

        protected Adapter()
        { }

        #endregion

        #region Public Functions

        public abstract void Open();
        public abstract void Close();
        public abstract void Write(byte[] packet);
        public abstract byte[] Read();
        public abstract void Flush();
        #endregion

        #region IDisposable Support

        protected abstract void Dispose(bool disposing);

        public abstract void Dispose();

        #endregion
    }
}

namespace GalraDor.TaurusConfigurator.Services.Communication.Adapters
{
    using System;

    /// <summary>
    /// Serial Communication Adapter.
    /// </summary>
    public abstract class Adapter : IDisposable
    {
        /// <summary>
        /// To detect redundant disposing calls
        /// </summary>
        protected bool disposedValue = false;

        /// <summary>
        /// Gets a value indicating whether this instance is open.
        /// </summary>
        public abstract bool IsOpen { get; }

        /// <summary>
        /// Opens the communication line of the adapter.
        /// </summary>
        public abstract void Open();

        /// <summary>
        /// Closes the communication line of the adapter.
        /// </summary>
        public abstract void Close();

        /// <summary>
        /// Writes the specified packet.
        /// </summary>
        /// <param name="packet">The packet.</param>
        public abstract void Write(byte[] packet);

        /// <summary>
        /// Reads the next packet.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Intentional")]
        public abstract byte[] Read();

        /// <summary>
        /// Sends a packet to the target device and returns the received packet.
        /// </summary>
        /// <param name="packet">The packet.</param>
        /// <returns></returns>
        public abstract byte[] WriteAndRead(byte[] packet);

        /// <summary>
        /// Flushes the communication line.
        /// </summary>
        public abstract void Flush();

        /// <summary>Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.</summary>
        /// <param name="disposing"><see langword="true" /> if the method has been called directly or indirectly by a user's code; <see langword="false" /> if called by the runtime from inside the finalizer and you should not reference other objects.</param>
        protected abstract void Dispose(bool disposing);

        /// <summary>Releases all resources used by this <see cref="Adapter" /> instance.</summary>
        public abstract void Dispose();

        /// <summary>
        /// Protected constructor to defeat instantiation.
        /// </summary>
        protected Adapter()
        {
        }
    }
}

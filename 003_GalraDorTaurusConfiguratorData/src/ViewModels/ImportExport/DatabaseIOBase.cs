using GalraDor.TaurusConfigurator.Data.DataTypes;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Xml;
using System.Xml.Schema;

namespace GalraDor.TaurusConfigurator.Data.ViewModels.ImportExport
{
    /// <summary>
    /// Class which provides basic database import and export functions.
    /// </summary>
    public abstract class DatabaseIOBase
    {
        #region private consts, static fields

        /// <summary>
        /// Cypher key common to import and export procedures.
        /// </summary>
        private static readonly byte[] Key =
            new byte[]
            {
                0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,
                0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00
            };

        /// <summary>
        /// Initialization vector common to import and export procedures.
        /// </summary>
        private static readonly byte[] InitializationVector =
            new byte[]
            {
                0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
            };

        #endregion

        #region properties, indexers

        /// <summary>
        /// Frequency band of importing or exporting database.
        /// </summary>
        public FrequencyBand FrequencyBand { get; set; }

        #endregion

        #region methods

        /// <summary>
        /// Method to create the cryptographic input stream.
        /// </summary>
        /// <param name="fStream">The FileStream.</param>
        /// <returns>The CryptoStream.</returns>
        protected static CryptoStream _CreateInputStream(Stream fStream)
        {
            var aes = Aes.Create();
            aes.Padding = PaddingMode.ISO10126;

            var decryptor = aes.CreateDecryptor(Key, InitializationVector);
            var xmlReader = new CryptoStream(fStream, decryptor, CryptoStreamMode.Read);
            return xmlReader;
        }

        /// <summary>
        /// Method to create the cryptographic output stream.
        /// </summary>
        /// <param name="fStream">The FileStream.</param>
        /// <returns>The CryptoStream.</returns>
        protected static CryptoStream _CreateOutputStream(Stream fStream)
        {
            var aes = Aes.Create();
            aes.Padding = PaddingMode.ISO10126;

            var encryptor = aes.CreateEncryptor(Key, InitializationVector);
            var xmlReader = new CryptoStream(fStream, encryptor, CryptoStreamMode.Write);
            return xmlReader;
        }

        /// <summary>
        /// Method to get the XSD file name.
        /// </summary>
        /// <param name="requiredDatabaseVersion">Required database version.</param>
        /// <returns>The XSD file name.</returns>
        protected string _GetXmlSchemaFileName(int requiredDatabaseVersion)
        {
            return string.Format("TaurusSite_v{0}.xsd", requiredDatabaseVersion);
        }

        /// <summary>
        /// Method to get the XML schema namespace.
        /// </summary>
        /// <param name="requiredDatabaseVersion">Required database version.</param>
        /// <returns>The XML schema namespace.</returns>
        protected string _GetXmlSchemaNamespace(int requiredDatabaseVersion)
        {
            return "http://www.galrador.it/" + _GetXmlSchemaFileName(requiredDatabaseVersion);
        }

        /// <summary>
        /// Method to get the XSD schema stream.
        /// </summary>
        /// <param name="requiredDatabaseVersion">Required database version.</param>
        /// <returns>The XSD schema stream.</returns>
        protected Stream _GetXmlSchemaStream(int requiredDatabaseVersion)
        {
            var resourceName = "GalraDor.TaurusConfigurator.Data.ViewModels.ImportExport." + _GetXmlSchemaFileName(requiredDatabaseVersion);
            return Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
        }

        /// <summary>
        /// Method to get the XML reader settings.
        /// </summary>
        /// <param name="xsdReader">XML reader used to read XSD.</param>
        /// <returns>The XML reader settings.</returns>
        protected XmlReaderSettings _GetXmlReaderSettings(XmlReader xsdReader)
        {
            var xsdSchema = XmlSchema.Read(xsdReader, null);
            var settings = new XmlReaderSettings();
            settings.Schemas.Add(xsdSchema);
            settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
            settings.ValidationType = ValidationType.Schema;
            return settings;
        }

        #endregion
    }
}

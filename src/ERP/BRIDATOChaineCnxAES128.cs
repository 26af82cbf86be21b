/*
 * Holds the five parts of a decrypted connection string and exposes them read-only to COM callers;
 * ACDERP creates it after decryption.
 */
using System.Runtime.InteropServices;


namespace NordaVex.ERP
{
    /// <summary>
    /// Only the IACDChaineCnxAES128 interface is visible to COM clients.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class BRIDATOChaineCnxAES128 : IACDChaineCnxAES128
    {
        private string _login;
        private string _motDePasse;
        private string _serveur;
        private string _bDD;
        private string _codeDossier;

        /// <summary>
        /// Values are stored as given, including null or empty strings, and no setter exists, so
        /// they cannot change after construction.
        /// </summary>
        public BRIDATOChaineCnxAES128(string login, string motDePasse, string serveur, string bDD, string codeDossier)
        {
            _login = login;
            _motDePasse = motDePasse;
            _serveur = serveur;
            _bDD = bDD;
            _codeDossier = codeDossier;
        }

        public string login
        {
            get
            {
                return _login;
            }
        }

        public string motDePasse
        {
            get
            {
                return _motDePasse;
            }
        }

        public string serveur
        {
            get
            {
                return _serveur;
            }
        }

        public string bDD
        {
            get
            {
                return _bDD;
            }
        }

        public string codeDossier
        {
            get
            {
                return _codeDossier;
            }
        }
    }
}

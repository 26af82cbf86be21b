using System;
using System.Runtime.InteropServices;

namespace NordaVex.ERP
{
    /// <summary>
    /// Interface de la chaine de connexion décryptée
    /// </summary>
    [Guid("A8D85DDC-773E-4970-B253-47B80E26755A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDChaineCnxAES128
    {
        /// <summary>
        /// Retourne le login de la connexion dans BRIDATO SYS
        /// </summary>
        string login
        {
            // The decrypted fields come back in the order they were encrypted: login, password,
            // server, base, dossier code.
            get;
        }

        /// <summary>
        /// retourne le mot de passe dans AC DSYS
        /// </summary>
        string motDePasse
        {
            // Plain-text password after decryption.
            get;
        }

        /// <summary>
        /// retourne le serveur MYSQL  dans AC DSYS
        /// </summary>
        string serveur
        {
            // Server name.
            get;
        }

        /// <summary>
        /// retourne la Base ACDSYS pour la connexion   
        /// </summary>
        string bDD
        {
            // Database name.
            get;
        }

        /// <summary>
        /// Retourne le code dossier de la chaine de connexion
        /// </summary>
        string codeDossier
        {
            // Requested dossier code, the fifth field.
            get;
        }
    }
}

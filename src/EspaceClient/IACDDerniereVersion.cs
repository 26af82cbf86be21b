using System;
using System.Runtime.InteropServices;

namespace NordaVex.EspaceClient
{
    /// <summary>
    /// Structure de la dernière version disponible pour un programme
    /// </summary>
    [Guid("A017E9BC-A065-4B30-8E4A-247FE9D978FD")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDDerniereVersion
    {
        /// <summary>
        /// Retourner le lien du lisez-moi
        /// </summary>
        string LienLisezMoi
        {
            // Link to the readme.
            get;
        }

        /// <summary>
        /// Retourner la date de la dernière version disponible
        /// </summary>
        string Date
        {
            // The date is a string.
            get;
        }

        /// <summary>
        /// Retourner le lien de téléchargement
        /// </summary>
        string LienTelechargement
        {
            // Link to the download.
            get;
        }

        /// <summary>
        /// Renseigner version techniciel
        /// </summary>
        string Version
        {
            // Writable, so the caller can set the version it has before comparing.
            get; set;
        }

        /// <summary>
        /// Renseigner IdProgramme
        /// </summary>
        string IdProgramme
        {
            // Can be filled from IACDEspaceClient.RecupererIdProgramme.
            get; set;
        }
    }
}

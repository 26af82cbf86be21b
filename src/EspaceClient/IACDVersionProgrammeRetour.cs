using System;
using System.Runtime.InteropServices;

namespace NordaVex.EspaceClient
{
    /// <summary>
    /// Informations sur la version d'un programme renvoyée (nom du prog, lien de telechargement, version, Id programme)
    /// </summary>
    [Guid("0F8A8C19-BAE2-46CD-9531-868EC93F917C")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDVersionProgrammeRetour
    {
        /// <summary>
        /// Filled on return.
        /// </summary>
        string NomProgramme { set; get; }

        /// <summary>
        /// Download link.
        /// </summary>
        string LienTelechargement { set; get; }
        /// <summary>
        /// Version programme
        /// </summary>
        string Version
        {
            // Version string.
            get; set;
        }

        /// <summary>
        /// Id programme
        /// </summary>
        string IdProgramme
        {
            // Identifier matching the one sent in IACDVersionProgramme.
            get; set;
        }
    }
}

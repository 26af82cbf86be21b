using System;
using System.Runtime.InteropServices;

namespace NordaVex.EspaceClient
{
    /// <summary>
    /// Informations sur la version d'un programme (nom du programme + version)
    /// </summary>
    [Guid("ABAEA938-A2DF-4C09-B3CE-41D6C1C1E40A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDVersionProgramme
    {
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
            // Program identifier.
            get; set;
        }
    }
}

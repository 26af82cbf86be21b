using System;
using System.Runtime.InteropServices;

namespace NordaVex.EspaceClient
{
    /// <summary>
    /// Interface communiquant les versions disponibles pour chaque programme.
    /// </summary>
    [Guid("9F95FAEB-12E6-4AA4-94C2-4D57AE7EA160")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDVersions
    {
        /// <summary>
        /// Permet d'ajouter une version programme à la liste des versions disponibles
        /// </summary>
        /// <param name="versionProgramme"></param>
        void AjouterVersionProgramme(BRIDATOVersionProgramme versionProgramme);
    }
}

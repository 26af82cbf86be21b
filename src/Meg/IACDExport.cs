using System;
using System.Runtime.InteropServices;

namespace NordaVex.Meg
{
    /// <summary>
    /// Interface du résultat d'un export
    /// </summary>
    [Guid("fc6c47dd-fa32-485e-96b4-8ef284c416c1")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDExport
    {
        /// <summary>
        /// récupérer les informations d'export sous forme de tableau de journal
        /// </summary>
        BRIDATOJournal[] journaux
        { get;  }

        /// <summary>
        /// Récupérer l'erreur de l'export du dossier
        /// </summary>
        string erreurExport
        { get; }
    }
}

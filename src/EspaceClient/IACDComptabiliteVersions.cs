using System;
using System.Runtime.InteropServices;

namespace NordaVex.EspaceClient
{
    /// <summary>
    /// Interface IACDCompatibilité
    /// </summary>
    [Guid("9A479DCE-44BA-4998-86F2-307D3C8C21EF")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDComptabiliteVersions
    {
        /// <summary>
        /// Récupérer le test de compatibilité
        /// </summary>
        bool EstCompatible
        {
            // Overall result of the compatibility test.
            get;
        }

        /// <summary>
        /// Array form. RecupererNbVersionProgramme and RecupererVersionProgrammeRetour give the
        /// same data by index.
        /// </summary>
        BRIDATOVersionProgrammeRetour[] VersionsProgrammes
        {
            get;
        }

        /// <summary>
        /// Récupérer le nombre de version programme
        /// </summary>
        int RecupererNbVersionProgramme();

        /// <summary>
        /// Récupérer la version programme
        /// </summary>
        BRIDATOVersionProgrammeRetour RecupererVersionProgrammeRetour(int position);
    }
}

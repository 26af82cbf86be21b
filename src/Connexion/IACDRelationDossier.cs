using System;
using System.Runtime.InteropServices;

namespace NordaVex.Connexion
{
    /// <summary>
    /// Relation entre un dossier associé et un dossier avec sa part pour géner un tdvr pour OPTIMA TDVIR
    /// </summary>
    [Guid("E4CF4BCC-860A-4026-85F0-7381E0C92EB2")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDRelationDossier
    {
        /// <summary>
        /// Links to IACDDossier.adrid of the associated dossier.
        /// </summary>
        string AdrId
        {
            get;
        }

        /// <summary>
        /// String share, as in IACDRelationCorrespondant.NbParts.
        /// </summary>
        string NbParts
        {
            get;
        }

    }
}

using System;
using System.Runtime.InteropServices;

namespace NordaVex.Connexion
{
    /// <summary>
    /// Relation entre un correspondant et un dossier avec sa part pour générer un tdvr pour OPTIMA
    /// </summary>
    [Guid("E4CF4BCC-860A-4026-85F0-7381E0C92EB1")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDRelationCorrespondant
    {
        /// <summary>
        /// retourne le code du correspondant de la relation
        /// </summary>
        string CorId
        {
            // Matches IACDCorrespondant.id.
            get;
        }


        /// <summary>
        /// retourne le nombre de part entre le dossier et le cor
        /// </summary>
        string NbParts
        {
            // A string, so callers must convert it before doing arithmetic.
            get;
        }
    }
}

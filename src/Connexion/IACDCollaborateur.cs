using System;
using System.Runtime.InteropServices;

namespace NordaVex.Connexion
{
    /// <summary>
    /// Informations sur le collaborateur connecté
    /// </summary>
    [Guid("E4CF4BCC-860A-4026-85F0-7381E0C92EA3")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDCollaborateur
    {
        /// <summary>
        /// Retourne code collab
        /// </summary>
        string Code
        { get; }

        /// <summary>
        /// Retourne nom collab
        /// </summary>
        string Nom
        { get; }

        /// <summary>
        /// Retourne prenom collab
        /// </summary>
        string Prenom
        { get; }

        /// <summary>
        /// Retourne titre du collab
        /// </summary>
        string TitreCode
        { get; }

        /// <summary>
        /// Retourne libellé du titre du collab
        /// </summary>
        string TitreLibelle
        { get; }

        /// <summary>
        /// Retourne le code du cabinet du collab
        /// </summary>
        string SocieteCode
        { get; }

        /// <summary>
        /// Retourne le libellé du cabinet du collab
        /// </summary>
        string SocieteLibelle
        { get; }

        /// <summary>
        /// Retourne le code de la fonction du collab
        /// </summary>
        string FonctionCode
        { get; }

        /// <summary>
        /// Retourne le libellé de la fonction du collab
        /// </summary>
        string FonctionLibelle
        { get; }

        /// <summary>
        /// Retourne le téléphone du collab
        /// </summary>
        string Telephone
        { get; }

        /// <summary>
        /// Retourne le fax du collab
        /// </summary>
        string Fax
        { get; }

        /// <summary>
        ///  Retourne le code du service du collab
        /// </summary>
        string ServiceCode
        { get; }

        /// <summary>
        /// Retourne le libellé du service du collab
        /// </summary>
        string ServiceLibelle
        { get; }

        /// <summary>
        /// Retourne le poste du collab
        /// </summary>
        string Poste
        { get; }

        /// <summary>
        /// Retourne l'email du collab
        /// </summary>
        string Email
        { get;  }

        /// <summary>
        /// Retourne le Code sécurité de Paie
        /// </summary>
        string CodeSecuPaie
        { get;  }

        /// <summary>
        /// Retourne le Code sécurité de Compta
        /// </summary>
        string CodeSecuCompta
        { get;  }

        /// <summary>
        /// Retourne le Code sécurité de Gesti commerciale
        /// </summary>
        string CodeSecuGesCom
        { get;  }

        /// <summary>
        /// Retourne le mot de passe crypté
        /// </summary>
        string MotpasseCrypte
        { get; }

        /// <summary>
        /// retourne un tableau des securités
        /// </summary>
        Securite[] securites
        {
            // Read-only getter. Callers that cannot walk a returned array can use getNbsecuriteDia
            // with getSecurite instead.
            get;
        }
        /// <summary>
        /// Retourne le nb de sécurités
        /// </summary>
        int getNbsecuriteDia
        {
            // Count that goes with getSecurite, so a late-bound caller can loop from an index
            // without handling an array.
            get;
        }
       
        /// <summary>
        /// retourne une securite suivant le numero d'item
        /// </summary>
        /// <param name="inb">position securite</param>
        /// <returns>securité</returns>
        Securite getSecurite(int inb);
    }
}

/*
 * Declares a COM interface for late-bound clients that describes a correspondent of a dossier:
 * identity, contact, address, birth details and generic custom fields. Every member is a getter
 * with no setter, so a client can read a correspondent but never change one through this
 * interface.
 */
using System;
using System.Windows;
using System.Runtime.InteropServices;

namespace NordaVex.Connexion
{
    /// <summary>
    ///  Description des correspondants d'un dossier
    /// </summary>
    [Guid("E4CF4BCC-860A-4026-85F0-7381E0C92EAD")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDCorrespondant
    {
        string id
        { get; }
        string code
        { get; }
        string codeTitre
        { get; }
        string nom
        { get ;}
        string prenom
        { get ;}
        string tel1
        { get; }
        string tel2
        { get; }
        string gsm
        { get; }
        string fax
        { get; }
        string email
        { get ;}
        string adresse1
        { get; }
        string adresse2
        { get; }
        string adresse3
        { get; }
        string codePostal
        { get; }
        string ville
        { get; }
        string codePays
        { get; }
        string memo
        { get; }
        /// <summary>
        /// The birth date is a string, like date1 and date2, not a DateTime, so callers must parse
        /// it themselves.
        /// </summary>
        string dateNaissance
        { get; }
        string departementNaissance
        { get; }
        string villeNaissance
        { get; }
        string codeInseeNaissance
        { get; }
        string codePaysNaissance
        { get; }
        string nomMarital
        { get; }
        string urlWeb
        { get;  }
        /// <summary>
        /// chiffre1 and chiffre2 are the only members that are not strings. A decimal reaches COM
        /// clients as a DECIMAL variant.
        /// </summary>
        decimal chiffre1
        { get; }
        decimal chiffre2
        { get; }
        string texte1
        { get; }
        string texte2
        { get; }
        string texte3
        { get; }
        string texte4
        { get; }
        string liste1
        { get; }
        string liste2
        { get; }
        string liste3
        { get; }
        string liste4
        { get; }
        string date1
        { get; }
        string date2
        { get; }

        string nif
        { get; }
    }
}

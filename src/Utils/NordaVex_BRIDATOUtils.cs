/*
 * Declares the COM dispatch interfaces for company lookup, hashing and sending mail through
 * Outlook. Lookups by SIRET or VAT number return one record. Lookups by SIREN or name return an
 * array and accept optional city, department and postal code filters. Records are read only.
 */
using System.Runtime.InteropServices;

namespace NordaVex.Utils
{
    #region Interface COM+

    /// <summary>
    /// Carries no Guid attribute of its own, so its COM interface identifier is generated by the
    /// runtime from the type.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDUtils
    {
        string errmsg
        {
            get;
        }

        string errmsgcomplet
        {
            get;
        }

        bool setLog(string sfile, bool reinitLog = false);

        bool Connect(string psUser, string psPass, string psServeur, string psBase);

        InfoDossier getInfoDossierFromSiret(string siret);

        /// <summary>
        /// The three filters default to empty strings, so a call with only the SIREN passes no
        /// filter values.
        /// </summary>
        InfoDossier[] getInfoDossierFromSiren(string siren, string Ville = "", string Departement = "", string CodePostal = "");

        InfoDossier[] getInfoDossierFromNom(string Nom, string Ville = "", string Departement = "", string CodePostal = "");

        InfoDossier getInfoDossierFromTVA(string tva);

        /// <summary>
        /// version defaults to 0. isHashValid takes no version argument, so the version it checks
        /// against is not chosen by the caller.
        /// </summary>
        string getHash(string val, int version = 0);

        bool isHashValid(string hash, string val);

        /// <summary>
        /// The ref string arrays let COM callers pass arrays by reference for recipients, copies
        /// and attachments.
        /// </summary>
        void sendOutlookMail(string sujet, string bodyHTML, ref string[] destinataires, ref string[] CC, ref string[] CCi, ref string[] attachements, bool visible = true, bool AvecSignature = true);

        /// <summary>
        /// Single-string overload of the call above. Exported overloads get a numeric suffix, so
        /// COM callers see a separate name.
        /// </summary>
        void sendOutlookMail(string sujet, string bodyHTML, string destinataires, string CC, string CCi, string attachements, bool visible = true, bool AvecSignature = true);
    }

    /// <summary>
    /// All members are get-only strings, so a record can only be read.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IInfoDossier
    {
        string Adr_Complement { get; }

        string Adr_Hameau { get; }

        string Adr_Libelle { get; }

        string Adr_Numero { get; }

        string Adr_Repetition { get; }

        string Adr_Type { get; }

        string APE { get; }

        string CodePostal { get; }

        string Departement { get; }

        string NIC { get; }

        string Num_IntraCom { get; }

        string RaisonSociale { get; }

        string Region_Code { get; }

        string Siege { get; }

        string SIREN { get; }

        string Ville { get; }

        string Nom { get; }

        string Prenom { get; }

        string Sexe { get; }
    }
    #endregion
}

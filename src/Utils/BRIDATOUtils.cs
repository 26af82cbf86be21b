/*
 * Groups helpers exposed through interfaces on top of the BRIDATOCommon connection: company
 * lookups by SIRET, SIREN, name or VAT number, hashing, string encryption, and mail sent through
 * BRIDATOOutlook. The filter lookups go through RecupFromFiltre, which on a live connection loads
 * API credentials from collaborator parameters into static fields of BRIDATORecupInfoDossier and
 * wraps each result in InfoDossier. getSiretDossierFromSiren stores its results in a cache that
 * getInfoDossierFromSiret checks first. Caught failures set _errmsg and _errmsgcomplet and return
 * null, "", false or nothing.
 */
using BRIDATO.Outlook;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using BRIDATO.Util;
using NordaVex.Utils;
using BRIDATO.Secu;

namespace NordaVex.Utils
{
    /// <summary>
    /// The static constructor runs once, on first use of the class, and adds protocols to
    /// ServicePointManager.SecurityProtocol for the whole process.
    /// </summary>
    internal static class BRIDATOReseau
    {
        private const SecurityProtocolType Tls12 = SecurityProtocolType.Tls12;
        /// <summary>
        /// This constant is a cast from a raw value because the enum may not name it. The IsDefined
        /// test below decides whether it is added.
        /// </summary>
        private const SecurityProtocolType Tls13 = (SecurityProtocolType)12288; // Pas encore pour le framework 4.8 apparamment

        static BRIDATOReseau()
        {
            // The |= operator keeps protocols that were already enabled and only adds TLS 1.2,
            // then TLS 1.3 when the runtime's enum defines it. If a NotSupportedException is
            // thrown, the setting stays as far as it got.
            try
            {
                // Activer TLS 1.2
                ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;

                // Activer TLS 1.3 si disponible
                if (Enum.IsDefined(typeof(SecurityProtocolType), Tls13))
                {
                    ServicePointManager.SecurityProtocol |= Tls13;
                }
            }
            catch (NotSupportedException)
            {
                // Ignorer si non support
            }
        }

        /// <summary>
        /// Calling any static member forces the static constructor to run first, so callers use
        /// this empty method to get the protocols set before a web request.
        /// </summary>
        internal static void Initialiser()
        {
            // Ne fait rien si pas d'erreur sinon ca declenche l'initialisation et l'acive
        }
    }


    /// <summary>
    /// Read-only view over a BRIDATORecupInfoDossier.InfoDossier, exposed through IInfoDossier.
    /// Each property returns the matching member of the wrapped object.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class InfoDossier : IInfoDossier
    {
        internal BRIDATO.Util.BRIDATORecupInfoDossier.InfoDossier infoDossier;

        public InfoDossier(BRIDATO.Util.BRIDATORecupInfoDossier.InfoDossier info)
        {
            this.infoDossier = info;
        }

        public string Adr_Complement {  get { return infoDossier.Adr_Complement; } }
        public string Adr_Hameau { get { return infoDossier.Adr_Hameau; } }
        public string Adr_Libelle {  get { return infoDossier.Adr_Libelle; } }
        public string Adr_Numero {  get { return infoDossier.Adr_Numero; } }
        public string Adr_Repetition { get { return infoDossier.Adr_Repetition; } }
        public string Adr_Type { get { return infoDossier.Adr_Type; } }
        public string APE {  get { return infoDossier.APE; } }
        public string CodePostal { get { return infoDossier.CodePostal; } }
        public string Departement { get { return infoDossier.Departement; } }
        public string NIC { get { return infoDossier.NIC; } }
        public string Num_IntraCom { get { return infoDossier.Num_IntraCom; } }
        public string RaisonSociale { get { return infoDossier.RaisonSociale; } }
        public string Region_Code { get { return infoDossier.Region_Code; } }
        public string Siege { get { return infoDossier.Siege; } }
        public string SIREN { get { return infoDossier.SIREN; } }
        public string Ville { get { return infoDossier.Ville; } }
        public string Nom {  get { return infoDossier.Nom; } }
        public string Prenom { get { return infoDossier.Prenom; } }
        public string Sexe { get { return infoDossier.Sexe; } }
        public bool DiffusionPartielle { get { return infoDossier.DiffusionPartielle; } }
    }    

    [ClassInterface(ClassInterfaceType.None)]
    public class BRIDATOUtils : BRIDATOCommon , IACDUtils
    {
        /// <summary>
        /// This cache is filled by getSiretDossierFromSiren. getInfoDossierFromSiret searches
        /// these entries first and queries for a SIRET they do not hold.
        /// </summary>
        private InfoDossier[] informationDossier;

        public override bool Connect(string psUser, string psPass, string psServeur, string psBase)
        {
            return base.Connect(psUser, psPass, psServeur, psBase);
        }

        /// <summary>
        /// Returns the cached or fetched dossier for the SIRET, or null when nothing matches or the
        /// lookup throws. Before any getSiretDossierFromSiren call, informationDossier is null and
        /// ?. goes straight to the query. A SIREN of "123456789" with NIC "00012" matches
        /// "12345678900012", while a SIRET written with spaces never matches the cache.
        /// </summary>
        public InfoDossier getInfoDossierFromSiret(string siret)
        {
            razError();
            try
            {
                // A SIRET is matched as SIREN followed by NIC, with no separator. A SIRET
                // missing from the cached list is looked up below.
                InfoDossier enCache = informationDossier?.FirstOrDefault(dossier => $"{dossier.SIREN}{dossier.NIC}" == siret);
                if (enCache != null)
                {
                    return enCache;
                }

                // Créer le filtre avec le siret
                var filtre = new BRIDATO.Util.BRIDATORecupInfoDossier.Filtre
                {
                    Siret = siret
                };
                var lstInfoDossier = RecupFromFiltre(filtre);
                return lstInfoDossier?.FirstOrDefault();
            }
            catch (Exception ex)
            {
                _errmsg = "Erreur lors de la récupération des informations du dossier via le SIRET.";
                _errmsgcomplet = ex.Message;                               
                return null;
            }
        }

        /// <summary>
        /// Replaces the cache with the dossiers found for the SIREN and returns their SIRETs, each
        /// built as SIREN followed by NIC. A search with no result sets the cache to null, which
        /// drops the earlier entries. The error state is cleared by getInfoDossierFromSiren rather
        /// than here.
        /// </summary>
        public string[] getSiretDossierFromSiren(string siren, string Ville = "", string Departement = "", string CodePostal = "")
        {
            try
            {
                informationDossier = getInfoDossierFromSiren(siren, Ville, Departement, CodePostal);
                return informationDossier == null ? null : informationDossier.Select(x => x.SIREN + x.NIC).ToArray();
            }
            catch (Exception ex)
            {
                _errmsg = "Erreur lors de la récupéraion des Siret des entreprises";
                _errmsgcomplet = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Spaces are stripped from the SIREN, so "123 456 789" is sent as "123456789". The town,
        /// department and postal code narrow the search and are empty by default. No match and an
        /// error both return null, and only an error sets _errmsg.
        /// </summary>
        public InfoDossier[] getInfoDossierFromSiren(string siren, string Ville = "", string Departement = "", string CodePostal = "")
        {
            razError();
            var filtre = new BRIDATO.Util.BRIDATORecupInfoDossier.Filtre();
            filtre.Siren = siren.Replace(" ","");
            filtre.CdPos = CodePostal;
            filtre.Departement = Departement;
            filtre.Ville = Ville;
            try
            {
                var lstInfoDossier = RecupFromFiltre(filtre);
                return lstInfoDossier;
            }
            catch (Exception ex)
            {
                _errmsg = "Erreur lors de la récupéraion des informations dossier via le siren";
                _errmsgcomplet= ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Runs the same search as getInfoDossierFromSiren, but on the company name, which is
        /// passed as given.
        /// </summary>
        public InfoDossier[] getInfoDossierFromNom(string RSO, string Ville = "", string Departement = "", string CodePostal = "")
        {
            razError();
            var filtre = new BRIDATO.Util.BRIDATORecupInfoDossier.Filtre();
            filtre.RSO = RSO;
            filtre.CdPos = CodePostal;
            filtre.Departement = Departement;
            filtre.Ville = Ville;
            try
            {
                var lstInfoDossier = RecupFromFiltre(filtre);
                return lstInfoDossier;
            }
            catch (Exception ex)
            {
                _errmsg = "Erreur lors de la récupéraion des informations dossier via la raison sociale";
                _errmsgcomplet = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Only the first dossier returned for the VAT number is kept. A null or empty result and
        /// an exception both give null, and they differ only by _errmsg.
        /// </summary>
        public InfoDossier getInfoDossierFromTVA(string tva)
        {
            razError();
            try
            {
                var result = BRIDATO.Util.BRIDATORecupInfoDossier.RecupInfoFromTVA(tva);
                if (result == null || result.Length == 0) return null;

                return new InfoDossier(result[0]);
            }
            catch (Exception ex)
            {
                _errmsg = "Erreur lors de la récupéraion des informations dossier via le numéro intracommunotaire";
                _errmsgcomplet = ex.Message;
            }
            return null;
        }

        /// <summary>
        /// Credentials are loaded only while isConnecte() is true and only into fields that are
        /// still null, so once set they are reused by later lookups in the process. Without a
        /// connection, the lookup still runs with whatever keys are already set. Nothing found
        /// yields null, not an empty array.
        /// </summary>
        internal InfoDossier[] RecupFromFiltre(BRIDATO.Util.BRIDATORecupInfoDossier.Filtre oFiltre)
        {
            if(isConnecte())
            {
                if (BRIDATO.Util.BRIDATORecupInfoDossier.cleAPIPappers == null)
                {
                    BRIDATO.Util.BRIDATORecupInfoDossier.cleAPIPappers = cnxDia.parametres.getParamCollab("PAPPERS", "API_KEY", "", false);
                }
                if (BRIDATO.Util.BRIDATORecupInfoDossier.cleApiInseeClient == null)
                {
                    BRIDATO.Util.BRIDATORecupInfoDossier.cleApiInseeClient = cnxDia.parametres.getParamCollab("INSEE", "API_KEY", "", false);
                }
                if (BRIDATO.Util.BRIDATORecupInfoDossier.cleAPIOpenDataSoft == null)
                {
                    BRIDATO.Util.BRIDATORecupInfoDossier.cleAPIOpenDataSoft = cnxDia.parametres.getParamCollab("OPENDATASOFT", "PUBLIC_KEY", "", false);
                }
                // The identifier and password pair is stored only when both are non-empty.
                // Otherwise the field stays null and both parameters are read again on the next
                // lookup.
                if (BRIDATO.Util.BRIDATORecupInfoDossier.cleApiInpiClient == null)
                {
                    if(!string.IsNullOrEmpty(cnxDia.parametres.getParamCollab("INPI", "IDENTIFIANT", "", false)) && 
                        !string.IsNullOrEmpty(cnxDia.parametres.getParamCollab("INPI","PASSWORD","",false)))
                    {
                        BRIDATO.Util.BRIDATORecupInfoDossier.cleApiInpiClient = new KeyValuePair<string, string>(cnxDia.parametres.getParamCollab("INPI", "IDENTIFIANT", "", false), cnxDia.parametres.getParamCollab("INPI", "PASSWORD", "", false));
                    }
                }
            }
            
            var result = BRIDATO.Util.BRIDATORecupInfoDossier.RecupInfoFromFiltre(oFiltre);
            if (result == null || result.Length == 0) return null;

            return result.Select(dossier => new InfoDossier(dossier)).ToArray();

        }

        /// <summary>
        /// Casting an int to an enum never throws, so any version value reaches GenererHash, and
        /// the default 0 gives the enum's zero value. A failure returns "" with the error fields
        /// set.
        /// </summary>
        public string getHash(string val, int version = 0)
        {
            razError();
            VersionHash VersionHash = default(VersionHash);
            try
            {
                VersionHash = (VersionHash)version;
                return BRIDATOCryptographie.GenererHash(val, VersionHash);
            }
            catch (Exception ex)
            {
                _errmsg = "Erreur lors de du hashage des données";
                _errmsgcomplet = ex.Message;
            }
            return "";
        }

        /// <summary>
        /// False means either a mismatch or an exception, and only an exception sets _errmsg.
        /// </summary>
        public bool isHashValid(string hash, string val)
        {
            razError();
            try
            {
                return BRIDATOCryptographie.ComparerHash(hash, val);
                
            }
            catch (Exception ex)
            {
                _errmsg = "Erreur lors de du hashage des données";
                _errmsgcomplet = ex.Message;
            }
            return false;
        }

        /// <summary>
        /// Empty entries are dropped from every list, but only recipients in the to list are
        /// trimmed. Attachment paths become FileInfo objects, and a null array is passed on as
        /// null. The ref arrays are read and never reassigned. Errors are recorded and nothing is
        /// returned.
        /// </summary>
        public void sendOutlookMail(string sujet, string bodyHTML, ref string[] destinataires, ref string[] CC, ref string[] CCi, ref string[] attachements, bool visible = true, bool AvecSignature = true)
        {
            razError();
            try
            {
                BRIDATOOutlook _outlook = new BRIDATOOutlook();
                var to = destinataires?.Where(T => !string.IsNullOrEmpty(T))?.Select(T => T.Trim()).ToArray();
                var cc = CC?.Where(T => !string.IsNullOrEmpty(T)).ToArray();
                var cci = CCi?.Where(T => !string.IsNullOrEmpty(T)).ToArray();
                var attachement = attachements?.Where(T => !string.IsNullOrEmpty(T)).Select(T=>new System.IO.FileInfo(T)).ToArray();
                _outlook.SendEmail(sujet,bodyHTML, to,cc,cci,attachement,visible,AvecSignature);
            }
            catch (Exception ex)
            {
                _errmsg = "Erreur lors de l'envoi de l'email";
                _errmsgcomplet = ex.Message;
            }
        }

        /// <summary>
        /// Null arguments become "" and each string is split on ';'. The array overload then
        /// removes empty pieces, such as the middle one in "A;;B" or the one after a trailing ';'.
        /// That overload catches its own errors, so this catch only sees failures in the steps
        /// here.
        /// </summary>
        public void sendOutlookMail(string sujet, string bodyHTML, string destinataires, string CC, string CCi, string attachements, bool visible = true, bool AvecSignature = true)
        {
            razError();
            try
            {
                if(CC== null) CC = "";
                if(CCi== null) CCi = "";
                if (sujet == null) sujet = "";
                if (bodyHTML == null) bodyHTML = "";
                if (destinataires == null) destinataires = "";
                if (attachements == null) attachements = "";
                string[] to= destinataires.Split(';');
                string[] cc = CC.Split(';');
                string[] cci= CCi.Split(';');
                string[] attachement = attachements.Split(';');
                sendOutlookMail(sujet, bodyHTML, ref to,ref  cc,ref cci,ref attachement, visible, AvecSignature);
            }
            catch (Exception ex)
            {
                _errmsg = "Erreur lors de l'envoi de l'email";
                _errmsgcomplet = ex.Message;
            }
        }

        public string CrypterChaine(string chaine)
        {
            razError();
            try
            {
                return BRIDATOCryptographie.CryptageAES128(chaine);
            }
            catch (Exception ex)
            {
                _errmsg = "Erreur de cryptage";
                _errmsgcomplet = ex.Message;
            }
            // On failure null is returned, with _errmsg set.
            return null;
        }

        /// <summary>
        /// On failure the input comes back unchanged, so a caller can tell a failed decryption from
        /// a successful one only through _errmsg.
        /// </summary>
        public string DecrypterChaine(string chaine)
        {
            razError();
            try
            {
                return BRIDATOCryptographie.DecryptageAES128(chaine);
            }
            catch (Exception ex)
            {
                _errmsg = "Erreur de décryptage";
                _errmsgcomplet= ex.Message;               
            }
            return chaine;
        }

    }
}

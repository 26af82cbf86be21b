/*
 * Presents a correspondent record to COM callers as a flat set of read-only properties. It can be
 * built either from a BRIDATOModeleCorrespondant, whose Correspondant record then supplies every
 * value, or directly from a BRIDATOEnrCorresp. All getters read from _correpondant; only id and
 * codeTitre do more than return a member, converting the identifier to text and turning a missing
 * title into an empty string. No value is validated, trimmed or parsed, so dates and figures keep
 * the form the record gives them.
 */
using System.Runtime.InteropServices;
using BRIDATO.DiaClient.Gestion;

namespace NordaVex.Connexion
{
    /// <summary>
    /// As elsewhere in this namespace, only the IACDCorrespondant interface is visible to COM
    /// clients.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class Correpondant : IACDCorrespondant
    {
        #region constructeurs

        /// <summary>
        /// Source of every property value; it must be non-null before any getter runs.
        /// </summary>
        private BRIDATOEnrCorresp _correpondant;
        /// <summary>
        /// Keeps the whole model when the first constructor is used; the record-only constructor
        /// leaves it null.
        /// </summary>
        private BRIDATOModeleCorrespondant _adrcor;

        internal Correpondant(BRIDATOModeleCorrespondant correpondant)
        {
            // Reads correspondent.Correspondant, so a null model throws here rather than later in
            // a getter.
            _correpondant = correpondant.Correspondant;
            _adrcor = correpondant;
        }

        /// <summary>
        /// Used when only the bare record is at hand; nothing beyond the record is kept.
        /// </summary>
        internal Correpondant(BRIDATOEnrCorresp correspondant)
        {
            _correpondant = correspondant;
        }
        #endregion

        #region get

        public string id
        {
            // Converted with ToString so COM callers receive the identifier as text.
            get { return _correpondant.idId.ToString(); }
        }

        public string code
        {
            get { return _correpondant.sCode; }
        }
        public string codeTitre
        {
            // Returns the title's sCode when a title is attached and an empty string when oTitre
            // is null; a title whose own sCode is null still yields null.
            get { return (_correpondant.oTitre != null) ? _correpondant.oTitre.sCode : ""; }
        }

        public string nom
        {
            get
            {
                return _correpondant.sNom;
            }
        }

        public string prenom
        {
            get
            {
                return _correpondant.sPrenom;
            }
        }

        public string tel1
        {
            get
            {
                return _correpondant.sTel1;
            }
        }

        public string tel2
        {
            get
            {
                return _correpondant.sTel2;
            }
        }

        public string gsm
        {
            get
            {
                return _correpondant.sGsm;
            }
        }

        public string fax
        {
            get
            {
                return _correpondant.sFax;
            }
        }

        public string email
        {
            get
            {
                return _correpondant.sEmail;
            }
        }

        public string adresse1
        {
            get
            {
                return _correpondant.sAdr1;
            }
        }

        public string adresse2
        {
            get
            {
                return _correpondant.sAdr2;
            }
        }

        public string adresse3
        {
            get
            {
                return _correpondant.sAdr3;
            }
        }

        public string codePostal
        {
            get
            {
                return _correpondant.sPostalCode;
            }
        }

        public string ville
        {
            get
            {
                return _correpondant.sVille;
            }
        }

        public string codePays
        {
            get
            {
                return _correpondant.sPaysCode;
            }
        }

        public string memo
        {
            get
            {
                // Maps the record member named s as it stands.
                return _correpondant.s;
            }
        }

        public string dateNaissance
        {
            get
            {
                // The birth date is handed back as the record's string, not parsed into a date.
                return _correpondant.dDateNaissance;
            }
        }

        public string departementNaissance
        {
            get
            {
                return _correpondant.sDeptnaiss;
            }
        }

        public string villeNaissance
        {
            get
            {
                return _correpondant.sCommunenaiss;
            }
        }

        public string codeInseeNaissance
        {
            get
            {
                return _correpondant.sInseeCommunenaiss;
            }
        }

        public string codePaysNaissance
        {
            get
            {
                return _correpondant.sPaysCodeNaissance;
            }
        }

        public string nomMarital
        {
            get
            {
                return _correpondant.sNomMarital;
            }
        }

        public string urlWeb
        {
            get
            {
                return _correpondant.sWeb;
            }
        }

        public decimal chiffre1
        {
            // The free numeric fields keep the record's decimal type; the text, list and date
            // fields below are strings taken as stored.
            get { return _correpondant.rChiffre1; }
        }

        public decimal chiffre2
        {
            get { return _correpondant.rChiffre2; }
        }

        public string texte1
        {
            get { return _correpondant.sTexte1; }
        }

        public string texte2
        {
            get { return _correpondant.sTexte2; }
        }

        public string texte3
        {
            get { return _correpondant.sTexte3; }
        }

        public string texte4
        {
            get { return _correpondant.sTexte4; }
        }

        public string liste1
        {
            get { return _correpondant.sListe1; }
        }

        public string liste2
        {
            get { return _correpondant.sListe2; }
        }

        public string liste3
        {
            get { return _correpondant.sListe3; }
        }

        public string liste4
        {
            get { return _correpondant.sListe4; }
        }

        public string date1
        {
            get { return _correpondant.dDate1; }
        }

        public string date2
        {
            get { return _correpondant.dDate2; }
        }

        public string nif
        {
            get { return _correpondant.sNif; }
        }
        #endregion
    }
}

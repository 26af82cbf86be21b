using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace NordaVex.Connexion
{
    /// <summary>
    /// Définition d'un collaborateur
    /// </summary>        
    [ClassInterface(ClassInterfaceType.None)]
    public class Collaborateur : IACDCollaborateur
    {
        internal BRIDATO.DiaClient.Gestion.BRIDATOEnrCollab collab = null;
        internal Securite[] secus = new Securite[0];
        internal string _ServLibelle = null;
        private BRIDATO.DiaClient.Metier.BRIDATOBddDiaClientCnx cnx = null;

        internal Collaborateur( BRIDATO.DiaClient.Metier.BRIDATOBddDiaClientCnx connexion, BRIDATO.DiaClient.Gestion.BRIDATOEnrCollab enr) 
        {
            this.cnx = connexion;
            this.collab = enr;
            if (this.collab == null)
            {
                // The message is built after the null check, so the collaborator part of the text
                // is always empty; only the connection and record have been stored at this point.
                throw new BRIDATO.Util.BRIDATOException("Le collaborateur " + collab + " 'est inexistant ou inaccessible.");
            }

            // Rechargement des securites
            BRIDATO.DiaClient.Gestion.BRIDATOEnrProfilfct_collab[] secs = new BRIDATO.DiaClient.Metier.BRIDATOMetierCollab(cnx).getProfilsFonctionnelsSansArborescence(this.collab.sCode);
            if (secs != null)
            {
                // Each functional profile is wrapped once here, so securites and getSecurite
                // return the same Securite objects for the life of this instance.
                this.secus = secs.Select((T) => new Securite(T)).ToArray();
            }
        }

        /// <summary>
        /// Définition d'un collaborateur
        /// </summary>
        /// <param name="colcode">
        /// Code collaborateur à lire. Si nul ou "", le collaborateur identifié sur la connexion en cours est lu.
        /// </param>
        internal Collaborateur(BRIDATO.DiaClient.Metier.BRIDATOBddDiaClientCnx connexion, string colcode = "", bool avecSecurite = true)
        {
            this.cnx = connexion;
            // Rechargement du collaborateur
            if (string.IsNullOrEmpty(colcode))
            {
                this.collab = this.cnx.collabEnCours;
            }
            else
            {
                BRIDATO.DiaClient.Metier.BRIDATOMetierCollab mc = new BRIDATO.DiaClient.Metier.BRIDATOMetierCollab(cnx);
                // avecSecurite is passed through to the lookup; a null result falls through to the
                // exception below.
                this.collab = mc.RecupererCollaborateur(colcode, avecSecurite);
            }
            if (this.collab == null)
            {
                throw new BRIDATO.Util.BRIDATOException("Le collaborateur '" + colcode + "' est inexistant ou inaccessible.");
            }

            // Rechargement des securites
            BRIDATO.DiaClient.Gestion.BRIDATOEnrProfilfct_collab[] secs = new BRIDATO.DiaClient.Metier.BRIDATOMetierCollab(cnx).getProfilsFonctionnelsSansArborescence(this.collab.sCode);
            if (secs != null)
            {
                this.secus = secs.Select((T) => new Securite(T)).ToArray();
            }
        }

        /// <summary>
        /// Code du collaborateur
        /// </summary>
        public string Code
        {
            get { return this.collab.sCode; }
        }
        /// <summary>
        /// Nom du collaborateur
        /// </summary>
        public string Nom
        {
            get { return this.collab.sNom; }
        }
        /// <summary>
        /// Prenom du collaborateur
        /// </summary>
        public string Prenom
        {
            get { return this.collab.sPrenom; }
        }
        /// <summary>
        /// Code du titre du collaborateur
        /// </summary>
        public string TitreCode
        {
            get { return this.collab.oTitre != null ? this.collab.oTitre.sCode : ""; }
        }
        /// <summary>
        /// Libelle du titre du collaborateur
        /// </summary>
        public string TitreLibelle
        {
            get { return this.collab.oTitre != null ? this.collab.oTitre.sCourt : ""; }
        }
        /// <summary>
        /// Code de la société du collaborateur
        /// </summary>
        public string SocieteCode
        {
            get { return this.collab.oSociete != null ? this.collab.oSociete.sCode : ""; }
        }
        /// <summary>
        /// Libellé société du collaborateur
        /// </summary>
        public string SocieteLibelle
        {
            get { return this.collab.oSociete != null ? this.collab.oSociete.getLibelle() : ""; }
        }
        /// <summary>
        /// Code de la fonction du collaborateur
        /// </summary>
        public string FonctionCode
        {
            get { return this.collab.oFonction != null ? this.collab.oFonction.sCode : ""; }
        }
        /// <summary>
        /// Libellé de la fonction du collaborateur
        /// </summary>
        public string FonctionLibelle
        {
            get { return this.collab.oFonction != null ? this.collab.oFonction.sLibelle : ""; }
        }
        /// <summary>
        /// Téléphone du collaborateur
        /// </summary>
        public string Telephone
        {
            // Falls back to the second number only when the first is null or empty, so a blank
            // first number still yields sTel2, which may itself be empty.
            get { return !string.IsNullOrEmpty(this.collab.sTel1) ? this.collab.sTel1 : this.collab.sTel2; }
        }
        /// <summary>
        /// Fax du collaborateur
        /// </summary>
        public string Fax
        {
            get { return this.collab.sFax; }
        }
        /// <summary>
        /// Poste du collaborateur
        /// </summary>
        public string Poste
        {
            get { return this.collab.sPoste; }
        }
        /// <summary>
        /// Email du collaborateur
        /// </summary>
        public string Email
        {
            get { return this.collab.sEmail; }
        }
        /// <summary>
        /// Code du service du collaborateur
        /// </summary>
        public string ServiceCode
        {
            get { return this.collab.sServCode; }
        }
        /// <summary>
        /// Libellé du service du collaborateur
        /// </summary>
        public string ServiceLibelle
        {
            get
            {
                // The label is fetched once and cached; an unknown service is cached as "" so the
                // lookup is not repeated.
                if (this._ServLibelle == null)
                {
                    BRIDATO.DiaClient.Gestion.BRIDATOEnrService serv = new BRIDATO.DiaClient.Metier.BRIDATOMetierCollab(this.cnx).getService(this.collab.sServCode);
                    this._ServLibelle = serv != null ? serv.sLibelle : "";
                }
                return this._ServLibelle;
            }
        }
        /// <summary>
        /// Code secu paie du collaborateur
        /// </summary>
        public string CodeSecuPaie
        {
            get
            {
                // A stored code other than "DC_NON_DIA" is returned as is; only empty or
                // "DC_NON_DIA" falls back to the profiles.
                if (!string.IsNullOrEmpty(this.collab.sSecuPaie) && this.collab.sSecuPaie != "DC_NON_DIA")
                {
                    return this.collab.sSecuPaie;
                }
                else
                {
                    // With no profiles at all, "DC_NON_DIA" counts as administrator, while an
                    // empty code goes on to the profile test and returns "".
                    if (secus.Length == 0 && this.collab.sSecuPaie == "DC_NON_DIA") return "ADMIN";
                    // Any of the manager, functional or system superuser profiles grants "ADMIN"
                    // whatever the stored code.
                    if (this.secus.Where((T) => T.Code == "#BRIDATO_GST#" || T.Code == "#BRIDATO_ADM#" || T.Code == "#BRIDATO_SYS#").Any())
                    {
                        return "ADMIN";
                    }
                    return "";
                }
            }
        }
        /// <summary>
        /// Code secu compta du collaborateur
        /// </summary>
        public string CodeSecuCompta
        {
            get
            {
                if (!string.IsNullOrEmpty(this.collab.sSecuCompta) && this.collab.sSecuCompta != "DC_NON_DIA")
                {
                    return this.collab.sSecuCompta;
                }
                else
                {
                    // Same rule as CodeSecuPaie, applied to the accounting code.
                    if (secus.Length == 0 && this.collab.sSecuCompta == "DC_NON_DIA") return "ADMIN";
                    if (this.secus.Where((T) => T.Code == "#BRIDATO_GST#" || T.Code == "#BRIDATO_ADM#" || T.Code == "#BRIDATO_SYS#").Any())
                    {
                        return "ADMIN";
                    }
                    return "";
                }
            }
        }

        /// <summary>
        /// Code secu gestion commerciale du collaborateur
        /// </summary>
        public string CodeSecuGesCom
        {
            get
            {
                // Unlike the payroll and accounting codes, this getter writes "" back into the
                // record, and an empty profile list gives "ADMIN" for an empty code as well as for
                // "DC_NON_DIA"; superuser profiles are not checked.
                if (string.IsNullOrEmpty(this.collab.sSecuGescom) || this.collab.sSecuGescom == "DC_NON_DIA")
                {
                    this.collab.sSecuGescom = "";
                    if (secus.Length == 0) return "ADMIN";
                }
                return this.collab.sSecuGescom;
            }
        }



        /// <summary>
        /// Cette collection se compose des éléments suivants 
        /// - #BRIDATO_SYS# : superutilisateur (informatique) 
        /// - #BRIDATO_ADM# : superutilisateur (fonctionnel) 
        /// - #BRIDATO_STANDARD# : accès fenêtre standard (fonctionnel) 
        /// - #BRIDATO_GST# : compte gestionnaire (accès à l’ensemble de l’arbre fonctionnel)
        /// </summary>
        public Securite[] securites
        {
            get { return this.secus; }
        }
        public int getNbsecuriteDia { get { return this.secus.Length; } }
        public Securite getSecurite(int inb)
        {
            // A negative index is not rejected here and reaches the array access; an index at or
            // past the count returns null.
            if (inb < getNbsecuriteDia) return this.secus[inb];
            return null;
        }

        /// <summary>
        /// Mot de passe crypté
        /// </summary>
        public string MotpasseCrypte { get {return this.collab.sMotpasseCrypte; } }

    }
}

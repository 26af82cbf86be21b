using System;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace NordaVex.BRIDATOPaie
{
    /// <summary>
    /// Holds at most one client database connection. Failures are reported through ErrMsg and
    /// ErrMsgComplet instead of exceptions.
    /// </summary>
    public abstract class BRIDATOPaieConnexion
    {
        protected BRIDATO.DiaClient.Metier.BRIDATOBddDiaClientCnx CnxDia { get; private set; }

        /// <summary>
        /// Tentative de connexion à la base du dossier de travail.
        /// </summary>
        /// <param name="pServeur">Serveur MySQL du dossier de travail.</param>
        /// <param name="pBase">Base MySQL du dossier de travail.</param>
        /// <param name="pUser">Utilisateur MySQL du dossier de travail.</param>
        /// <param name="pPassword">Mot de passe de l'utilisateur MySQL du dossier de travail.</param>
        /// <param name="pCodeEnv">Codenv du dossier de travail.</param>
        /// <returns>Vrai si la connexion s'est établie, faux sinon.</returns>
        public bool Connecter(string pServeur, string pBase, string pUser, string pPassword, string pCodeEnv)
        {
            // Disposes any previous connection and runs FaireAvantDeconnecter before it is
            // replaced.
            Deconnecter();

            BRIDATO.DiaClient.Metier.BRIDATOBddDiaClientCnx cnx = new BRIDATO.DiaClient.Metier.BRIDATOBddDiaClientCnx(pCodeEnv);
            cnx.bgereReconnection = true;

            // Kept even when Connect fails, so EstConnecte reports the real state.
            CnxDia = cnx;
            return CnxDia.Connect(pUser, pPassword, pServeur, pBase);
        }

        /// <summary>
        /// False when no connection exists.
        /// </summary>
        public bool EstConnecte => CnxDia?.isConnecte() == true;

        /// <summary>
        /// Déconnecte la base de données.
        /// </summary>
        public void Deconnecter()
        {
            FaireAvantDeconnecter();
            CnxDia?.Dispose();
            CnxDia = null;
        }

        protected virtual void FaireAvantDeconnecter()
        {
            // Surchargez moi.
        }

        protected virtual void FaireAvantChangerDossier(string NouveauAdrCode)
        {
            // Surchargez moi.
        }

        /// <summary>
        /// Charge les informations du dossier sélectionné.
        /// </summary>
        /// <param name="adrCode">Le code du dossier à charger.</param>
        public bool SetCodeDossier(string adrCode)
        {
            RazErreur();
            try
            {
                // Returns false with empty error messages when not connected.
                if (!EstConnecte)
                {
                    return false;
                }
                // The hook runs before the file is looked up, even if the lookup or the change
                // then fails.
                FaireAvantChangerDossier(adrCode);
                var dossier = new BRIDATO.DiaClient.Metier.BRIDATOMetierDossier(CnxDia).getDossier(adrCode);
                return CnxDia.changeDossierCourant(dossier.idId);
            }
            catch (Exception ex)
            {
                // Uses the connection's wording for "ADRESSE", lower-cased.
                ErrMsg = "Erreur lors de la récupération du " + CnxDia.RecupererTerminologie("ADRESSE").ToLower();
                ErrMsgComplet = ex.Message;
                return false;
            }
        }

        protected void RazErreur()
        {
            ErrMsgComplet = string.Empty;
            ErrMsg = string.Empty;
        }

        protected void SetErreur(string msgUtilisateur, string msgComplet)
        {
            ErrMsg = msgUtilisateur;
            ErrMsgComplet = msgComplet;
        }

        protected void SetErreur(string msgUtilisateur, Exception ex)
        {
            SetErreur(msgUtilisateur, LireLesExceptions(ex));
        }

        /// <summary>
        /// Builds one line per exception with one tab per nesting level. An AggregateException
        /// lists every inner exception. Example: "A" wrapping "B" gives "A\r\n\tB".
        /// </summary>
        private string LireLesExceptions(Exception ex, int indent = 0)
        {
            if (ex is null) return "";

            // Padding to the message length plus indent adds exactly indent tabs.
            string retour = ex.Message.PadLeft((indent + ex.Message.Length), '\t') + "\r\n";
            if (ex is AggregateException _ex)
            {
                foreach (Exception inner in _ex.InnerExceptions)
                {
                    retour += LireLesExceptions(inner, indent + 1) + "\r\n";
                }
            }
            else
            {
                retour += LireLesExceptions(ex.InnerException, indent + 1);
            }

            // Drops the trailing line breaks added at each level.
            return retour.TrimEnd();
        }

        public string ErrMsg { get; private set; } = string.Empty;
        public string ErrMsgComplet { get; private set; } = string.Empty;
    }
}

using BRIDATO.PaieExpert.Calcul.Dossier.Teledeclaration;
using BRIDATO.PaieExpert.Metier;
using BRIDATO.PaieExpert.Metier.Dgfip;
using BRIDATO.Util;
using System;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.Net.Http;
using System.Text.Json;
using System.Security.Cryptography;

namespace NordaVex.BRIDATOPaie
{
    /// <summary>
    /// Each operation clears errors, shows a progress form and returns a bool. Failure details go
    /// to ErrMsg and ErrMsgComplet.
    /// </summary>
    public class BRIDATOPaieTeledeclaration : BRIDATOPaieConnexion
    {
        /// <summary>
        /// Télécharge les CRMs d'une écriture de déclaration.
        /// </summary>
        /// <param name="dsnId">Identifiant technique de l'écriture de déclaration dont il faut télécharger les CRMs.</param>
        /// <returns>Vrai si l'opération a réussi, faux sinon.</returns>
        public bool TelechargerCrmsDsn(int dsnId)
        {
            RazErreur();

            FormProgressionPaie fp = new FormProgressionPaie(true, ProgressBarStyle.Marquee, "Téléchargement des comptes rendus");
            try
            {
                // The error callback rethrows what it receives and ignores the message. Any
                // exception reaching the catch is recorded with its inner exceptions.
                return fp.FaireUneTache(
                                new TraitementTeledeclaration(CnxDia, fp.Cancellation.Token, (e, m) => throw e)
                                    .TelechargerCrmsDsn(dsnId, fp.Progress)
                );
            }
            catch (Exception ex)
            {
                SetErreur("Echec de téléchargement des comptes rendus.", ex);
                return false;
            }
        }

        /// <summary>
        /// Télécharge les CRMs à une date de téléchargement donnée.
        /// </summary>
        /// <param name="DateD"> Date de début au format yyyyMMdd.</param>
        /// <param name="DateF"> Date de fin au format yyyyMMdd.</param>
        /// <returns>Vrai si l'opération a réussi, faux sinon.</returns>
        public bool TelechargerCrmsDsnParDate(string DateD, string DateF)
        {
            // Parsing runs before RazErreur and outside the try. Anything it throws reaches the
            // caller and is not recorded in ErrMsg.
            DateTime dateDebut = BRIDATODate.DateChaineVersDateTime(DateD);
            // A null or empty DateF passes no end date.
            DateTime? dateFin = string.IsNullOrEmpty(DateF) ? (DateTime?)null : BRIDATODate.DateChaineVersDateTime(DateF);

            RazErreur();

            FormProgressionPaie fp = new FormProgressionPaie(true, ProgressBarStyle.Marquee, "Téléchargement des comptes rendus");
            try
            {
                return fp.FaireUneTache(
                                new TraitementTeledeclaration(CnxDia, fp.Cancellation.Token, (e, m) => throw e)
                                    .TelechargerCrmsDsnParDates(dateDebut, dateFin, fp.Progress)
                );
            }
            catch (Exception ex)
            {
                SetErreur("Echec de téléchargement des comptes rendus.", ex);
                return false;
            }
        }

        /// <summary>
        /// Import du fichier des taux PAS de la DGFiP pour la période en cours.
        /// </summary>
        /// <param name="fichierTauxPas">Fichier des taux PAS au format Excel.</param>
        /// <returns>Vrai si l'opération a réussi, faux sinon.</returns>
        public bool ImporterTauxPas(string fichierTauxPas)
        {
            RazErreur();

            FormProgressionPaie fp = new FormProgressionPaie(true, ProgressBarStyle.Marquee, "Importation des taux");
            try
            {
                // Wrapped in a task so FaireUneTache runs the import like the other operations.
                // The result is true only when the import returns without throwing.
                return fp.FaireUneTache(
                                Task.Factory.StartNew(() =>
                                {
                                    new BRIDATOMetierDgfip(CnxDia).ImporterTauxPasPeriodeEnCours(fichierTauxPas);
                                    return true;
                                })
                );
            }
            catch (Exception ex)
            {
                SetErreur("Echec d'importation des taux.", ex);
                return false;
            }
        }
    }
}

/*
 * Sends invoice status updates to the approved platform and selects the current dossier, both over
 * the shared DiaClient connection cnxDia inherited from BRIDATOCommon. Both methods require
 * bConnect, so Connect must be called first. Failures return an empty string or false, with
 * messages in _errmsg and _errmsgcomplet.
 */
using BRIDATO.DiaClient;
using BRIDATO.Util;
using NordaVex.Utils;
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace NordaVex.PIC
{
    /// <summary>
    /// ACDPIC implémente IACDPIC et se connecte au moteur BRIDATO.DiaClient.
    /// </summary>
    public class ACDPIC : BRIDATOCommon, IACDPIC
    {

        public ACDPIC() { }

        /// <summary>
        /// Envoi du statut facture à la Plateforme Agréée.
        /// Retourne le GUID du statut créé côté PA, ou une chaîne vide en cas d'échec.
        /// </summary>
        public string EnvoyerStatutFacture(string uuidFacturePic, int statut, DateTime dateStatut, int daaId, string commentaire)
        {
            ecritLog($"ACDPIC : EnvoyerStatutFacture uuid={uuidFacturePic}, statut={statut}");
            razError();

            if (!bConnect)
            {
                _errmsg = "Client COM non connecté. Appeler Connect() avant EnvoyerStatutFacture.";
                return string.Empty;
            }

            // The invoice identifier must parse as a GUID before anything is sent.
            if (!Guid.TryParse(uuidFacturePic, out var uuidFacture))
            {
                _errmsg = "UUID de facture PIC invalide.";
                return string.Empty;
            }

            try
            {
                var metierFournisseur = new BRIDATO.DiaClient.Metier.PlateformeAgreee.BRIDATOMetierFournisseur(cnxDia);
                // DateTime.MinValue is treated as "no date", so an unset date sends the current
                // local time.
                var dateCDV = dateStatut == DateTime.MinValue ? DateTime.Now : dateStatut;

                // The integer statut is cast straight to the library's status enum, with no range
                // check, so any integer is passed on.
                var parametres = new BRIDATO.DiaClient.Metier.PlateformeAgreee.Modeles.Facture.FactureStatutParametres
                {
                    UUIDFacture = uuidFacture,
                    CycleDeVie = (BRIDATO.DiaClient.Metier.PlateformeAgreee.Enums.Facture.BRIDATOEnumStatutFacture)statut,
                    DateCDV = dateCDV,
                    DaaId = daaId,
                };

                // Network setup from BRIDATOReseau runs before each send.
                NordaVex.Utils.BRIDATOReseau.Initialiser();

                // Task.Run followed by GetResult runs the async call on a thread-pool thread and
                // blocks until it finishes. GetResult rethrows the original exception rather than
                // an AggregateException, so the catch blocks below see a BRIDATOException
                // directly.
                var guidStatut = System.Threading.Tasks.Task.Run(() => metierFournisseur.EnvoyerStatutFactureAsync(parametres)).GetAwaiter().GetResult();
                return guidStatut.ToString();
            }
            catch (BRIDATOException eBridato)
            {
                // Library exceptions put their own message in both fields. Other exceptions get a
                // generic message and are logged with their stack trace.
                _errmsg = eBridato.Message;
                _errmsgcomplet = eBridato.Message;
                return string.Empty;
            }
            catch (Exception e)
            {
                _errmsg = "Erreur lors de l'envoi du statut de facture à la Plateforme Agréée / PIC.";
                _errmsgcomplet = e.Message;
                ecritLog("ACDPIC : EnvoyerStatutFacture echec - " + _errmsgcomplet + "\r\n" + e.StackTrace);
                return string.Empty;
            }
        }

        /// <summary>
        /// Permet de renseigner le code de l'adresse.
        /// </summary>
        /// <returns>Retourne un Booléen (True/False).</returns>
        public bool SetCodeDossier(string codeAdresse)
        {
            ecritLog($"ACDPIC : SetCodeDossier {codeAdresse}");
            razError();

            // When not connected, this returns false with no message, because razError has just
            // cleared the state.
            if (!bConnect) { return false; }

            try
            {
                var metier = new BRIDATO.DiaClient.Metier.BRIDATOMetierDossier(cnxDia);
                // The dossier is stored on the shared connection; an unknown code leaves no
                // current dossier and returns false.
                cnxDia.adresseEnCours = metier.getDossier(codeAdresse, false);

                // Success needs both the inherited isConnecte check and a dossier having been
                // found.
                return isConnecte() && cnxDia.adresseEnCours != null;
            }
            catch (Exception e)
            {
                _errmsg = $"Erreur lors de la récupération du {cnxDia.RecupererTerminologie("ADRESSE").ToLower()}";
                _errmsgcomplet = e.Message;
                return false;
            }
        }

    }
}

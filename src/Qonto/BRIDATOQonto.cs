/*
 * Works with a business banking API for the dossier held in cnxDia.adresseEnCours. SetCodeDossier
 * selects that dossier, DossierActif checks that it holds an OAuth token, and the two transaction
 * methods build a date-bounded request and block on the async business layer. Each public method
 * first clears the error state, and in its catch blocks puts a generic message in _errmsg and the
 * exception text in _errmsgcomplet. SetCodeDossier has to run first, since the other methods read
 * cnxDia.adresseEnCours.
 */
using BRIDATO.DiaClient;
using BRIDATO.DiaClient.Metier.Qonto;
using BRIDATO.DiaClient.Metier.Qonto.Modeles.API.Business.Transactions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using BRIDATO.DiaClient.Metier;
using Telerik.WinControls.UI;
using System.Globalization;
using BRIDATO.DiaClient.Metier.Qonto.Enums.API.Business.Transactions;
using NordaVex;

namespace NordaVex.Qonto
{
    public class BRIDATOQonto : BRIDATOCommon
	{

        public BRIDATOQonto()
        {
        }

        /// <summary>
        /// This only tests whether an OAuth token is present and sends no request to the bank. An
        /// exception while building the business object also yields false.
        /// </summary>
        public bool DossierActif()
        {
            ecritLog("BRIDATOQonto : test si le dossier est actif");
            razError();
            try
            {
                BRIDATOMetierQontoBusiness metierQontoBusiness = new BRIDATOMetierQontoBusiness(cnxDia);
                return metierQontoBusiness.PossedeJetonOauth();
            }
            catch (Exception ex)
            {
                _errmsg = "Erreur lors de la récupération du " + cnxDia.RecupererTerminologie("ADRESSE",false).ToLower();
                _errmsgcomplet = ex.Message;
                return false;
            }             
        }
        /// <summary>
        /// Returns the transactions as JSON keyed by string, sorted ascending, from the start of
        /// dateDebut to 23:59:59 on dateFin, both given as dd/MM/yyyy. An inactive dossier gives
        /// "", while a parse or fetch error gives the empty dictionary serialized as "{}" with the
        /// error fields set.
        /// </summary>
        public string RecupererMouvementsBancaire(string dateDebut, string dateFin)
        {
            ecritLog("BRIDATOQonto : RecupererMouvementsBancaire");
            razError();
            if (DossierActif())
            {
                BRIDATOMetierQontoBusiness metierQontoBusiness = new BRIDATOMetierQontoBusiness(cnxDia);

                Dictionary<string, List<BRIDATO.DiaClient.Metier.Qonto.Modeles.API.Business.Transactions.Transaction>> liste = new Dictionary<string, List<BRIDATO.DiaClient.Metier.Qonto.Modeles.API.Business.Transactions.Transaction>>();
                try
                {
                // Because the end date is pushed to the last second of its day, passing the same
                // day for both bounds covers that whole day.
                TransactionRequete transactionRequete = new TransactionRequete
                {
                    // Date au format dd/MM/yyyy
                    RegleeApres = DateTime.ParseExact(dateDebut, "dd/MM/yyyy", CultureInfo.InvariantCulture),
                    RegleeAvant = ((DateTime.ParseExact(dateFin, "dd/MM/yyyy", CultureInfo.InvariantCulture)).AddHours(23).AddMinutes(59).AddSeconds(59)),
                    Tri = BRIDATOEnumTransactionRequeteTri.Asc
                };

                    // Task.Run runs the async call on the thread pool, so the blocking GetResult
                    // does not wait on the caller's synchronization context. GetResult rethrows
                    // the original exception rather than an AggregateException.
                    liste = Task.Run(async () => await metierQontoBusiness.RecupererListeTransactionsSociete(cnxDia.adresseEnCours.idId, transactionRequete, 9999)).GetAwaiter().GetResult();
                }
                catch (Exception ex)
                {
                    _errmsg = "Erreur lors de la récupération du " + cnxDia.RecupererTerminologie("ADRESSE",false).ToLower();
                    _errmsgcomplet = ex.Message;
                }

                return JsonConvert.SerializeObject(liste);
            }          
            return "";
        }

        /// <summary>
        /// Uses the same date window as RecupererMouvementsBancaire, with no sort order set, and
        /// only reports whether the dossier has any transactions in it. False covers an inactive
        /// dossier, an empty window and an error.
        /// </summary>
        public bool MouvementsBancaire(string dateDebut, string dateFin)
        {
            ecritLog("BRIDATOQonto : RecupererMouvementsBancaire");
            razError();
            if (DossierActif())
            {
                BRIDATOMetierQontoBusiness metierQontoBusiness = new BRIDATOMetierQontoBusiness(cnxDia);

                try
                {
                TransactionRequete transactionRequete = new TransactionRequete
                {
                    // Date au format dd/MM/yyyy
                    RegleeApres = DateTime.ParseExact(dateDebut, "dd/MM/yyyy", CultureInfo.InvariantCulture),
                    RegleeAvant = ((DateTime.ParseExact(dateFin, "dd/MM/yyyy", CultureInfo.InvariantCulture)).AddHours(23).AddMinutes(59).AddSeconds(59)),
                };

                    // A failure reached through .Result is wrapped in an AggregateException, so
                    // _errmsgcomplet receives that wrapper's message.
                    return Task.Run(async () => await metierQontoBusiness.PossedeTransactionsSociete(cnxDia.adresseEnCours.idId, transactionRequete)).Result;
                }
                catch (Exception ex)
                {
                    _errmsg = "Erreur lors de la récupération du " + cnxDia.RecupererTerminologie("ADRESSE",false).ToLower();
                    _errmsgcomplet = ex.Message;
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// When bConnect is false, returns false and leaves the current dossier untouched.
        /// Otherwise it looks up the dossier by code and makes it current for the other methods.
        /// </summary>
        public bool SetCodeDossier(string codeAdresse)
        {
            ecritLog("BRIDATOQonto : SetCodeDossier " + codeAdresse);
            razError();
            if (!bConnect)
            {
                return false;
            }

            try
            {
                BRIDATOMetierDossier metierDossier = new BRIDATOMetierDossier(cnxDia);
                // The current dossier is replaced before the check; an unknown code leaves no
                // current dossier and returns false.
                cnxDia.adresseEnCours = metierDossier.getDossier(codeAdresse, false);
                return isConnecte() && cnxDia.adresseEnCours != null;
            }
            catch (Exception ex)
            {
                _errmsg = "Erreur lors de la récupération du "+ cnxDia.RecupererTerminologie("ADRESSE",false).ToLower();
                _errmsgcomplet = ex.Message;
                return false;
            }
        }

    }
}

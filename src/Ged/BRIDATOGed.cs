/*
 * Gives callers a document-management (GED) API over one dossier, built on the DiaClient business
 * layer. A caller first connects through one of the three Connect overrides, which create the
 * business object `metier`, then calls SetCodeDossier to load the dossier into `oadresse`; almost
 * every other public method checks both through isConnecte and then works on `oadresse.idId`
 * through `metier`. Failures are not thrown to the caller: they are caught, written to `_errmsg`
 * and `_errmsgcomplet`, and signalled by a neutral return value such as "", "0", null, false or 0.
 * Two pieces of state persist between calls: `_ListArbo`, a plan-de-classement filter built with
 * AjouterArbo, and `_BRIDATODocument`, a cached document list that the index-based accessors read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using BRIDATO.DiaClient.Gestion;
using BRIDATO.DiaClient.Gestion.GED.Filtre;
using BRIDATO.DiaClient.Gestion.GED.Modele;
using BRIDATO.DiaClient.Metier;
using BRIDATO.Util;

namespace NordaVex.Ged
{
    /// <summary>
    /// With ClassInterfaceType.None no class interface is generated for COM, so COM clients reach
    /// this class only through IACDGed and the inherited interfaces.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class BRIDATOGed : BRIDATOCommon, IACDGed
    {
        /// <summary>
        /// Dossier loaded by SetCodeDossier; isConnecte treats null as "no dossier selected", and
        /// RempliStruct copies its idId into every document it prepares.
        /// </summary>
        internal BRIDATOEnrAdresse oadresse = null;

        /// <summary>
        /// Created only after a successful connection and version check, so every method that uses
        /// it depends on one of the Connect overrides having succeeded first.
        /// </summary>
        internal BRIDATOMetierGed metier;

        /// <summary>
        /// Cache filled by RecupererListinfoDoc; RecupererNbListInfoDoc and
        /// RecupererInfoDocDansListe read from it, and AjouterArbo and ViderListeArbo leave it
        /// unchanged, so it reflects the filter in force at the last load.
        /// </summary>
        private BRIDATODocument[] _BRIDATODocument;

        /// <summary>
        /// Plan-de-classement ids used to filter RecupererListinfoDoc; null means no such filter,
        /// which differs from an empty list.
        /// </summary>
        private List<long> _ListArbo;

        /// <summary>
        /// Holds the unfiltered result of the last RecupererDaaIdGedNomOuPiece search, before the
        /// name filter and sort are applied.
        /// </summary>
        private BRIDATOEnrDoc_arbo_adr[] listeDocArboDossier;

        public override bool Connect(string psUser, string psPass, string psServeur, string psBase)
        {
            // The base connection comes first; the version check and the creation of `metier` need
            // its `cnxDia`.
            if (base.Connect(psUser, psPass, psServeur, psBase))
            {
                // An incompatible version leaves the base connection in place but no `metier`, and
                // the method returns false with the version message in both error fields.
                if (checkVersion(400))
                {
                    this.metier = new BRIDATOMetierGed(this.cnxDia);
                    return true;
                }
                this._errmsg = "La version de DiaClient installée n'est pas compatible. Version 8.000 Minimum";
                this._errmsgcomplet = this._errmsg;
                return false;
            }
            return false;
        }

        public override bool ConnectCnx(NordaVex.Connexion.BRIDATOConnexion cnx)
        {
            // Same sequence as Connect, starting from an existing connection object instead of
            // credentials.
            if (base.ConnectCnx(cnx))
            {
                if (checkVersion(400))
                {
                    this.metier = new BRIDATOMetierGed(this.cnxDia);
                    return true;
                }
                this._errmsg = "La version de DiaClient installée n'est pas compatible. Version 8.000 Minimum";
                this._errmsgcomplet = this._errmsg;
                return false;
            }
            return false;
        }

        public override bool ConnectService(string psUserBridatoSys, string psPassBridatoSys, string psServeur, string psBase)
        {
            // Same sequence as Connect, using the service account entry point of the base class.
            if (base.ConnectService(psUserBridatoSys, psPassBridatoSys, psServeur, psBase))
            {
                if (checkVersion(400))
                {
                    this.metier = new BRIDATOMetierGed(this.cnxDia);
                    return true;
                }
                this._errmsg = "La version de DiaClient installée n'est pas compatible. Version 8.000 Minimum";
                this._errmsgcomplet = this._errmsg;
                return false;
            }
            return false;
        }

        /// <summary>
        /// Initialisation du Dossier GED
        /// </summary>
        /// <param name="sadrcode">Code du dossier</param>
        /// <returns></returns>
        public bool SetCodeDossier(string sadrcode)
        {
            ecritLog("BRIDATOGed : SetCodeDossier " + sadrcode);
            razError();
            // Returns false without setting a message when there is no connection; isConnecte
            // would otherwise report it.
            if (!this.bConnect)
            {
                return false;
            }
            try
            {
                BRIDATOMetierDossier tmp = new BRIDATOMetierDossier(this.cnxDia);
                // The result may be null; isConnecte below turns that into a false return with an
                // "inexistant" message that uses the configured terminology for the dossier.
                this.oadresse = tmp.getDossier(sadrcode, false);
                return this.isConnecte();
            }
            catch (Exception err)
            {
                _errmsg = "Erreur lors de la récupération du " + cnxDia.RecupererTerminologie("ADRESSE", false).ToLower();
                _errmsgcomplet = err.Message;
                return false;
            }

        }

        /// <summary>
        /// Vérifie la connexion et la présence du dossier.
        /// </summary>
        /// <returns></returns>
        protected override bool isConnecte()
        {
            // Clears any previous error, so each public method that starts with this check reports
            // only its own failure.
            razError();
            if (!this.bConnect)
            {
                _errmsg = "Non connecté";
                return false;
            }
            if (this.oadresse == null)
            {
                // The message word comes from `RecupererTerminologie`, so the wording follows the
                // label configured for "ADRESSE" rather than a fixed term.
                _errmsg = "Code " + cnxDia.RecupererTerminologie("ADRESSE", false).ToLower() + " inexistant";
                return false;
            }
            return true;

        }

        /// <summary>
        /// Récupere le code de l'exercice de la date entrée.
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public string getCodeExerciceFromDate(string date)
        {
            razError();
            if (!this.isConnecte())
            {
                return "";
            }
            // The date must be a string in day, month, year order (JJMMAAAA); it is validated
            // before conversion so that a bad string gives a readable message rather than an
            // exception.
            if (!BRIDATO.Util.BRIDATODate.DateValide(date, BRIDATODate.Format.JJMMAAAA))
            {
                _errmsg = "La date " + date + " est invalide!";
                this._errmsgcomplet = this._errmsg;
                return "";
            }
            BRIDATOEnrExercice exo = new BRIDATOMetierDossier(cnxDia).RecupererExcerciceSelonDate(this.oadresse, BRIDATO.Util.BRIDATODate.DateChaineVersDateTime(date, BRIDATODate.Format.JJMMAAAA));
            // A null result means no exercice of the dossier covers that date, which is reported
            // as a normal error rather than an exception.
            if (exo == null)
            {
                _errmsg = "Aucun exercice ne couvre la date demandée (" + date + ")";
                this._errmsgcomplet = this._errmsg;
                return "";
            }
            return exo.sCode;
        }

        public string creerExercice(string datefin, string datedebut = "")
        {
            razError();
            if (!this.isConnecte())
            {
                return "";
            }
            if (!BRIDATO.Util.BRIDATODate.DateValide(datefin, BRIDATODate.Format.JJMMAAAA))
            {
                _errmsg = "La date de fin d'exercice " + datefin + " est invalide!";
                this._errmsgcomplet = this._errmsg;
                return "";
            }
            // An empty start date is allowed and selects the overload that takes only the end
            // date; a non-empty start date must be valid.
            if (!String.IsNullOrEmpty(datedebut) && !BRIDATO.Util.BRIDATODate.DateValide(datedebut, BRIDATODate.Format.JJMMAAAA))
            {
                _errmsg = "La date de debut d'exercice " + datedebut + " est invalide!";
                this._errmsgcomplet = this._errmsg;
                return "";
            }

            BRIDATOMetierDossier metier = new BRIDATOMetierDossier(cnxDia);
            BRIDATO.DiaClient.Gestion.BRIDATOEnrExercice exo = null;
            try
            {
                // With a start date both bounds are passed; otherwise the business layer works out
                // the exercice from its end date alone.
                if (!String.IsNullOrEmpty(datedebut))
                {
                   exo = metier.creeExercicefromDateFin(this.oadresse, BRIDATO.Util.BRIDATODate.DateChaineVersDateTime(datefin, BRIDATODate.Format.JJMMAAAA), BRIDATO.Util.BRIDATODate.DateChaineVersDateTime(datedebut, BRIDATODate.Format.JJMMAAAA));
                }
                else
                {
                    exo = metier.creeExercicefromDateFin(this.oadresse, BRIDATO.Util.BRIDATODate.DateChaineVersDateTime(datefin, BRIDATODate.Format.JJMMAAAA));
                }
              
            }
            catch (Exception err)
            {
                _errmsg = "Erreur lors de la création de l'exercice.";
                this._errmsgcomplet = err.Message;
                return "";
            }

            return exo.sCode;

        }

        /// <summary>
        /// Récupere le libellé du plan de classement
        /// </summary>
        /// <param name="arbogedid">identifiant du plan de classement</param>
        /// <returns>lelibellé du plan de classement</returns>
        public string getLibelleFromArbogedid(string arbogedid)
        {
            razError();
            if (!this.isConnecte())
            {
                return "";
            }
            try
            {
                // long.Parse throws on a non-numeric id, and the catch below turns that into an
                // error message and an empty return.
                return this.metier.getLibelleFromArbogedid(long.Parse(arbogedid));
            }
            catch (Exception err)
            {
                _errmsg = "Erreur lors de la recupération du libelle d'un plan de classement.";
                _errmsgcomplet = err.Message;
            }
            return "";
        }

        /// <summary>
        /// recupere le chemin d'un document
        /// </summary>
        /// <param name="sdaaid">DAA_ID du document</param>
        /// <returns>le chemin du document</returns>
        public string getDocument(string sdaaid)
        {
            ecritLog("BRIDATOGed : getDocument Daa : " + sdaaid);
            // Public entry point that asks for the decrypted file; getDocumentCrypte asks for the
            // same file without decryption.
            return getDocument(sdaaid, true);
        }

        /// <summary>
        /// recupere le chemin d'un document sans le décrypter
        /// </summary>
        /// <param name="sdaaid">DAA_ID du document</param>
        /// <returns>le chemin du document</returns>
        public string getDocumentCrypte(string sdaaid)
        {
            ecritLog("BRIDATOGed : getDocumentCrypte Daa : " + sdaaid);
            return getDocument(sdaaid, false);
        }

        private string getDocument(string sdaaid, bool decrypte)
        {
            razError();
            // Checks only the connection, not the dossier: a document is found by its own DAA_ID,
            // so no dossier needs to be selected.
            if (!this.bConnect)
            {
                return "";
            }
            long iId;
            // A non-numeric id falls back to 0 and is passed on to the lookup instead of being
            // rejected here.
            if (!long.TryParse(sdaaid, out iId))
                iId = 0;
            string currentRepertoire = System.IO.Directory.GetCurrentDirectory();
            // The current directory is switched to the DLL's folder for the duration of the call
            // and restored at the end, after the try/catch, so it is reset whether retrieval
            // succeeds or fails.
            System.IO.Directory.SetCurrentDirectory(getDLLDirectory(typeof(BRIDATOGed)));
            string sfilename = "";
            try
            {
                BRIDATOEnrDoc_arbo_adr docarbo = this.metier.RecupererDocument(iId, new BRIDATOGedFiltre());
                // Follows the version chain: while a record points to a newer version through
                // idVersionning, that record is loaded instead, so the file returned is the last
                // version of the chain (for example 10 pointing to 14, and 14 pointing to 0,
                // returns the file of 14).
                while (docarbo.idVersionning != 0)
                {
                    docarbo = this.metier.RecupererDocument(docarbo.idVersionning, new BRIDATOGedFiltre());
                }

                // The returned value is the full path of the file that the business layer makes
                // available on disk; on any exception the result stays "" and the error fields are
                // set.
                sfilename = this.metier.recupereDocument(docarbo, false, false, decrypte).FullName;
            }
            catch (Exception err)
            {
                _errmsgcomplet = err.ToString();
                _errmsg = "Erreur de récuperation du " + cnxDia.RecupererTerminologie("DOCUMENT", false).ToLower() + " " + iId.ToString();
            }
            System.IO.Directory.SetCurrentDirectory(currentRepertoire);
            return sfilename;
        }

        public string ajouteDocumentAuto(BRIDATODocumentStockage document)
        {
            ecritLog("BRIDATOGed : ajouteDocumentAuto");
            // Passes true, which takes the ajouteDocument branch of the private overload.
            return ajouteDocumentAuto(document, true);
        }

        public string ajouteDocumentCrypteAuto(BRIDATODocumentStockage document)
        {
            ecritLog("BRIDATOGed : ajouteDocumentCrypteAuto");
            // Passes false, which takes the ajouteDocumentCrypte branch of the private overload.
            return ajouteDocumentAuto(document, false);
        }

        private string ajouteDocumentAuto(BRIDATODocumentStockage document, bool crypte)
        {
            razError();
            // Unlike retrieval, adding needs a selected dossier, because RempliStruct attaches the
            // document to `oadresse`.
            if (!this.isConnecte())
            {
                return "";
            }
            string currentRepertoire = System.IO.Directory.GetCurrentDirectory();
            System.IO.Directory.SetCurrentDirectory(getDLLDirectory(typeof(BRIDATOGed)));
            string retour = "";

            try
            {
                // A missing source file returns "0" rather than "", after restoring the working
                // directory itself because it returns before the common restore at the end.
                if (!new System.IO.FileInfo(document._Fichier).Exists)
                {
                    errmsg = "Fichier inexistant (" + document.Fichier + ")";
                    System.IO.Directory.SetCurrentDirectory(currentRepertoire);
                    return "0";
                }
                // Fills the dossier id, author, name and criteria on `document.daa` before
                // storing; the criteria are appended there, which is why the semi-automatic path
                // resets them before its retry.
                RempliStruct(document);
                if (crypte)
                {
                    this.metier.ajouteDocument(document.daa, document._Fichier, BRIDATO.DiaClient.Gestion.GED.Enum.BRIDATOEnumModeAjout.Normal);
                }
                else
                {
                    this.metier.ajouteDocumentCrypte(document.daa, document._Fichier, BRIDATO.DiaClient.Gestion.GED.Enum.BRIDATOEnumModeAjout.Normal);
                }

                // The business layer assigns the new DAA_ID to `document.daa`, and it is returned
                // as a string; on an exception the method returns "".
                retour = document.daa.idId.ToString();
            }
            catch (Exception err)
            {
                _errmsgcomplet = err.ToString();
                _errmsg = "Erreur de la création du " + cnxDia.RecupererTerminologie("DOCUMENT", false).ToLower() + " ";
            }

            System.IO.Directory.SetCurrentDirectory(currentRepertoire);
            return retour;
        }

        public string ajouteDocumentSemiAuto(BRIDATODocumentStockage document, bool multidossier = false)
        {
            ecritLog("BRIDATOGed : ajouteDocumentSemiAuto");
            string retour = this.ajouteDocumentAuto(document);
            // Both failure signals from the automatic add are handled: "" for an exception or a
            // missing connection, "0" for a missing file.
            if (String.IsNullOrEmpty(retour) || retour == "0")
            {
                // The failed store has already attached the criteria; the dialog attaches them again.
                document.daa.criteres = null;
                retour = this.ajouteDocumentManuel(document, multidossier);
            }

            return retour;

        }


        public string ajouteDocumentManuel(BRIDATODocumentStockage document, bool multidossier = false)
        {
            ecritLog("BRIDATOGed : ajouteDocumentManuel");
            razError();
            if (!this.isConnecte())
            {
                return "";
            }
            // Same file check as the automatic path, also returning "0", before any dialog is
            // shown.
            if (!new System.IO.FileInfo(document._Fichier).Exists)
            {
                errmsg = "Fichier inexistant (" + document.Fichier + ")";
                return "0";
            }

            RempliStruct(document);

            // The creation dialog receives this object and the prepared document, so it works with
            // the same connection and dossier.
            var mydoc = new FCreationDocument(this, document, multidossier);
            // When the dialog appears it is activated and briefly made topmost, which brings it in
            // front of other windows without leaving it permanently on top.
            mydoc.Shown += (s, e) =>
            {
                mydoc.Activate();
                mydoc.BringToFront();
                mydoc.TopMost = true;
                mydoc.TopMost = false;
            };
            mydoc.ShowDialog();

            // The dialog's copy of the record replaces the caller's, so `document.daa` carries the
            // id assigned through the dialog.
            document.daa = mydoc.document.daa;
            return document.daa.idId.ToString();
        }

        internal void RempliStruct(BRIDATODocumentStockage document)
        {
            // Links the record to the current dossier; `oadresse` must be non-null here, which the
            // public callers ensure through isConnecte.
            document.daa.idAdr = this.oadresse.idId;
            // The document author defaults to the collaborator of the current connection only when
            // none is set.
            if (document.daa.oDocument.oCollab == null)
            {
                document.daa.oDocument.oCollab = cnxDia.collabEnCours;
            }
            // An empty name takes the file name without its extension; a given name ending with
            // the file's extension loses it, so "facture.pdf" for a file "facture.pdf" becomes
            // "facture". EndsWith is case-sensitive here, so a name ending in ".PDF" for a ".pdf"
            // file is kept unchanged.
            if (String.IsNullOrEmpty(document.daa.oDocument.sNom))
            {
                document.daa.oDocument.sNom = System.IO.Path.GetFileNameWithoutExtension(document._Fichier);
            }
            else 
            {
                string extension = System.IO.Path.GetExtension(document._Fichier);
                string sNomTmp = document.daa.oDocument.sNom;
                if (!string.IsNullOrEmpty(extension) &&  sNomTmp.EndsWith(extension))
                {
                    document.daa.oDocument.sNom = sNomTmp.Substring(0, sNomTmp.Length - extension.Length);
                }
            }
          
            // First pass: each caller criterion becomes a definition sent to CreeModifCriteres, so
            // that every code used exists in the business layer before values are attached.
            List<BRIDATOEnrCritged> listcritedtmp = new List<BRIDATOEnrCritged>();
            foreach (BRIDATOCritere tmp in document.doccrits)
            {
                BRIDATOEnrCritged tmp2 = new BRIDATOEnrCritged();
                // Codes are trimmed here and for the lookup further down.
                tmp2.sCode = tmp.Code.Trim();
                tmp2.sLibelle = tmp.Libelle;
                tmp2.iMode = 6;
                tmp2.sGenreCode = "";
                listcritedtmp.Add(tmp2);
            }
            // With no criteria, neither the business layer nor `document.daa.criteres` is touched.
            if (listcritedtmp.Count > 0)
            {
                this.metier.CreeModifCriteres(listcritedtmp.ToArray());
                if (document.daa.criteres == null)
                {
                    // Starts from an empty array so that the copy-and-append below always has a
                    // source list.
                    document.daa.criteres = new BRIDATOEnrDoc_crit[0];
                }
                // Reloads all criterion definitions keyed by upper-case code; ToDictionary throws
                // if two codes differ only by case, and that exception reaches the caller's catch.
                Dictionary<string, BRIDATOEnrCritged> newlistcrittmp = this.metier.RecupererCriteres().ToDictionary((T) => T.sCode.ToUpper(), (T) => T);

                foreach (BRIDATOCritere tmp in document.doccrits)
                {
                    BRIDATOEnrDoc_crit tmp2 = new BRIDATOEnrDoc_crit();
                    // The lookup uses the same Trim and ToUpper normalization as the key, so " tva
                    // " finds the definition stored as "TVA"; a code still absent throws
                    // KeyNotFoundException.
                    tmp2.oCritged = newlistcrittmp[tmp.Code.Trim().ToUpper()];
                    tmp2.sValeur = tmp.Valeur;
                    // The array is copied into a list, extended by one value and converted back,
                    // so each criterion is appended after any values already present.
                    List<BRIDATOEnrDoc_crit> newlist = new List<BRIDATOEnrDoc_crit>(document.daa.criteres);
                    newlist.Add(tmp2);
                    document.daa.criteres = newlist.ToArray();
                }
            }
        }

        public BRIDATODocument getEnrDocument(string daaid)
        {
            ecritLog("BRIDATOGed : getDocument");
            razError();
            if (!this.isConnecte())
            {
                return null;
            }

            try
            {
                BRIDATOGedFiltre tmpFiltre = new BRIDATOGedFiltre();
                // Asks for the document's criteria to be loaded with the record, so the returned
                // BRIDATODocument includes them.
                tmpFiltre.Criteres = true;
                // long.Parse on an invalid id throws and is caught below, giving null with the id
                // in the message.
                return  new BRIDATODocument(this.metier.RecupererDocument(long.Parse(daaid), tmpFiltre));
                 

            }catch (Exception err)
            {
                _errmsg = "Erreur lors de la récupération du document : "+ daaid;
                _errmsgcomplet = err.Message;
            }
            return null;

        }

        /// <summary>
        /// Recupere les documents d'un dossier / PDC en fonction d'un filtre de critère
        /// </summary>
        /// <param name="filtreCritere">Filtre BRIDATOFiltreCritere</param>
        /// <param name="arbogedid">Filtre facultatif pour le PDC</param>
        /// <returns></returns>
        public string[] GetDocumentsAvecFiltreCritere(BRIDATOFiltreCritere filtreCritere, string arbogedid = null)
        {
            ecritLog("BRIDATOGed : GetDocumentsAvecFiltreCritere");
            razError();
            if (!this.isConnecte())
            {
                return null;
            }

            // A null filter, null conditions and an empty list are all rejected with the same
            // message and a null return.
            if (filtreCritere?.conditions == null || filtreCritere.conditions.Count < 1)
            {
                this.errmsg = "Erreur le tableau de critères est vide";
                return null;
            }

            BRIDATOGedFiltreCritere tmpCriteres = new BRIDATOGedFiltreCritere();
            tmpCriteres.criteres = filtreCritere.conditions.ToArray();
            BRIDATOGedFiltre tmpFiltre = new BRIDATOGedFiltre();
            tmpFiltre.filtreAvance = new BRIDATOGedFiltreAvance();
            tmpFiltre.filtreAvance.filtreCritere = tmpCriteres;

            string[] filtresDaaId = null;

            try
            {
                BRIDATOEnrDoc_arbo_adr[] bridatoEnrDocArbo = null;
                // A blank or whitespace plan id searches the whole dossier; otherwise the id is
                // parsed and resolved to a plan de classement that narrows the search.
                if (string.IsNullOrWhiteSpace(arbogedid))
                {
                    bridatoEnrDocArbo = this.metier.recupereListeDocument(this.oadresse.idId, tmpFiltre);
                }
                else
                {
                    bridatoEnrDocArbo = this.metier.recupereListeDocument(this.oadresse.idId, this.metier.RecupererPlanDeClassement(Int64.Parse(arbogedid)), tmpFiltre);
                }

                // Only the DAA_IDs are returned, as strings; an empty match gives an empty array,
                // while errors give null.
                filtresDaaId = bridatoEnrDocArbo.Select(x => x.idId.ToString()).ToArray();
               
                
            } catch (Exception err)
            {
                _errmsg = "Erreur lors de la récupération des documents";
                this._errmsgcomplet = err.Message;
                return null;
            }
            return filtresDaaId;
        }

        /// <summary>
        /// Permet de supprimer plusieurs document à partir de ca clé primaire (DAA_ID)
        /// </summary>
        /// <param name="daaIds">Liste de DAA_ID</param>
        /// <returns>Nombre de document supprimé</returns>
        public int SupprimerDocuments(string[] daaIds)
        {
            ecritLog("BRIDATOGed : SupprimerDocuments");
            razError();
            if (!this.isConnecte())
            {
                return 0;
            }

            // A null or empty array returns 0 with an error message, so 0 alone does not
            // distinguish "nothing to delete" from "nothing deleted".
            if (daaIds == null || daaIds.Length < 1)
            {
                _errmsg = "Erreur le tableau de DAA_ID est vide";
                return 0;
            }

            List<String> erreurDaaId = new List<string>();
            int nbSuppression = 0;
            // Each id is handled on its own: a parse exception, a delete exception or a false
            // result only marks that id as failed, and the loop goes on with the rest.
            foreach (var item in daaIds)
            {
                try
                {
                    if (this.metier.supprimeDocument(Int64.Parse(item)))
                    {
                        nbSuppression++;
                    }
                    else
                    {
                        erreurDaaId.Add(item);
                    }
                }
                catch (Exception)
                {
                    erreurDaaId.Add(item);
                }
            }

            // Example: for ids "12", "abc" and "15", where "abc" cannot be parsed and 15 returns
            // false, the method returns 1 and the detailed message ends with "abc,15".
            if (erreurDaaId.Count>0)
            {
                this._errmsg = "Erreur lors de la suppression des documents";
                this._errmsgcomplet = "Les documents suivants n'ont pas pu être supprimé : "+String.Join(",", erreurDaaId);
               
            }

            return nbSuppression;

        }

        public BRIDATODocument RecupererInfoDocument(string daaId)
        {
            ecritLog("ACDiGed : RecupererInfoDocument");
            razError();
            try
            {
                // When isConnecte fails, its specific message is replaced by the generic
                // "Impossible de se connecter" in both fields.
                if (!this.isConnecte())
                {
                    errmsg = "Impossible de se connecter";
                    errmsgcomplet = "Impossible de se connecter";
                    return null;
                }
                if (oadresse == null)
                {
                    errmsg = "Une adresse doit etre definit pour faire cette action";
                    errmsgcomplet = "Une adresse doit etre definit pour faire cette action";
                    return null;
                }
                // Delegates to getEnrDocument, which loads the criteria too and does its own error
                // handling.
                return this.getEnrDocument(daaId);

            }
            catch (Exception err)
            {
                _errmsgcomplet = err.ToString();
                _errmsg = "Erreur de récuperation des informations du document.";
            }

            return null;
        
        }

        public bool ModifierDocument(BRIDATODocument document)
        {
            ecritLog("BRIDATOGed : Modifier document");
            razError();
            if (!this.isConnecte())
            {
                return false;
            }

            if (document == null)
            {
                _errmsg = "Erreur Aucun element a modifier";
                return false;
            }
            try
            {
                // The whole record is saved as it stands; success is reported as true without
                // re-reading it.
                this.metier.SauvegarderDocument(document.daa);
            }catch (Exception err)
            {
                _errmsg = "Le document n'a pas pu etre sauvegardé";
                _errmsgcomplet = err.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Permet d'affecter un code critere a un document. 
        /// </summary>
        /// <param name="daaId">le daa id du document</param>
        /// <param name="code">le code du critere</param>
        /// <param name="valeur">la valeur du critere</param>
        /// <returns></returns>
        public bool AffecterCritere(string daaId, string code, string valeur)
        {
            ecritLog("BRIDATOGed : AffecterCritere");
            razError();
            if (!this.isConnecte())
            {
                errmsg = "Impossible de se connecter";
                errmsgcomplet = "Impossible de se connecter";
                return false;
            }
            try
            {
                // Targets a single document by wrapping its parsed id in a one-element array; a
                // non-numeric id throws and is reported as false.
                this.metier.affecteCritere(new long[] { Int64.Parse(daaId) }, code, valeur);
            }catch (Exception err)
            {
                _errmsg = "Le critère n'a pas pu être affecté";
                _errmsgcomplet = err.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Permet de supprimer l'affectation d'un critere avec la cle primaire et le code
        /// </summary>
        /// <param name="daaId">daa id du document</param>
        /// <param name="code">le code du critere</param>
        /// <returns></returns>
        public bool SupprimerCritere(string daaId, string code)
        {
            ecritLog("BRIDATOGed : SupprimerCritere");
            razError();
            if (!this.isConnecte())
            {
                errmsg = "Impossible de se connecter";
                errmsgcomplet = "Impossible de se connecter";
                return false;
            }
            try
            {
                // Same single-element pattern as AffecterCritere, removing the value of that code
                // from one document.
                this.metier.SupprimerCritere(new Int64[] { Int64.Parse(daaId) }, code);
            }
            catch (Exception err)
            {
                _errmsg = "Le critère n'a pas pu être supprimer";
                _errmsgcomplet = err.Message;
                return false;
            }
            return true;
        }

        public int RecupererNbListInfoDoc()
        {
            // With no cached list yet, loads it and returns its length, or 0 when loading fails;
            // otherwise returns the cached count without reloading.
            if (this._BRIDATODocument == null) { return RecupererListinfoDoc()?.Length ?? 0; }
            else return this._BRIDATODocument.Length;
        }

        public BRIDATODocument[] RecupererListinfoDoc()
        {
            ecritLog("BRIDATOGed : RecupererListinfoDoc");
            razError();
            try
            {
                if (!this.isConnecte())
                {
                    errmsg = "Impossible de se connecter";
                    errmsgcomplet = "Impossible de se connecter";
                    return null;
                }
                if (oadresse == null)
                {
                    errmsg = "Une adresse doit etre definit pour faire cette action";
                    errmsgcomplet = "Une adresse doit etre definit pour faire cette action";
                    return null;
                }


                BRIDATOGedFiltre tmpFiltre = new BRIDATOGedFiltre();

                // Once AjouterArbo has been called, only documents in those plans de classement
                // are listed.
                if (_ListArbo != null)
                {
                    tmpFiltre.filtreSpecifique = new BRIDATOGedFiltreSpecifique();
                    tmpFiltre.filtreSpecifique.arbogedIds = _ListArbo.ToArray();

                }
                // The result replaces the cache even when it is empty; after a failure the
                // previous cache is left in place and null is returned.
                this._BRIDATODocument = this.metier.recupereListeDocument(oadresse.idId, tmpFiltre, null).Select(T => new BRIDATODocument(T)).ToArray();
                return this._BRIDATODocument;
            }
            catch (Exception err)
            {
                _errmsgcomplet = err.ToString();
                _errmsg = "Erreur de récuperation de la liste des documents.";
            }

            return null;
        }

        public BRIDATODocument RecupererInfoDocDansListe(int iPosition)
        {
            // The count may trigger the first load, so the first indexed access also fills the
            // cache; an out-of-range position or a failed load gives null.
            if (iPosition >= 0 && iPosition < this.RecupererNbListInfoDoc())
            {
                return this._BRIDATODocument[iPosition];
            }
            return null;
        }

        public bool AjouterArbo(int IdArbo)
        {
            if (_ListArbo == null)
            {
                _ListArbo = new List<long>();
            }
            // The int id is widened to long and appended; duplicates are not checked, and the
            // filter grows until ViderListeArbo.
            _ListArbo.Add(IdArbo);

            return true;
        }

        public bool ViderListeArbo()
        {
            // Resets to null rather than to an empty list, which turns plan filtering off in
            // RecupererListinfoDoc.
            _ListArbo = null;
            return true;
        }
        /// <summary>
        /// Récupère l'ensemble des identifiants Plan De classement associé au dossier
        /// </summary>
        /// <returns>un tableau des identifiant plan de classement</returns>
        public long[] RecupererPlanDeClassementDossier()
        {
            // The tree is requested with empty plans shown, so their ids are returned as well.
            var listplandeclassement = metier.recuperePlanDeClassementDossier(this.oadresse.idId,new BRIDATOGedParamPlanDeClassement() {bAffichePlanDeClassementVide = true, CachePlanDeClassementDocumentsPerdus = true });
            var arbogedId = new List<long>();
            // Walks the tree depth first and records each child before its own children; the root
            // itself is not recorded, so a root with children A (child A1) and B yields A, A1, B.
            void ExtractionRecursive(BRIDATOEnrArboged pdc)
            {
                foreach (BRIDATOEnrArboged arbo in pdc.fils)
                {
                    arbogedId.Add(arbo.idId);
                    if (arbo.fils != null && arbo.fils.Length > 0)
                    {
                        ExtractionRecursive(arbo);
                    }
                }
            }
            ExtractionRecursive(listplandeclassement);

            return arbogedId.ToArray();
        }

        public long[] RecupererDaaIdGedNomOuPiece(string arboGedId, string nomDocument, string piece, string exoCode)
        {
            try
            {
                if (!this.isConnecte())
                {
                    errmsg = "Impossible de se connecter";
                    errmsgcomplet = "Impossible de se connecter";
                    return null;
                }
                if (oadresse == null)
                {
                    errmsg = "Une adresse doit etre definit pour faire cette action";
                    errmsgcomplet = "Une adresse doit etre definit pour faire cette action";
                    return null;
                }

                BRIDATOGedFiltre tmpFiltre = new BRIDATOGedFiltre();
                BRIDATOGedFiltrePlanDeClassement tmpFilters = new BRIDATOGedFiltrePlanDeClassement();
                // Restricts the search to one plan de classement and, through sExoCode, to one
                // exercice; a non-numeric plan id throws and gives null.
                tmpFilters.ajouteArbogedId(long.Parse(arboGedId), false);
                tmpFiltre.filtrePDC = tmpFilters;
                tmpFiltre.sExoCode = exoCode;
                

                listeDocArboDossier = this.metier.recupereListeDocument(oadresse.idId, tmpFiltre, null);

                // Keeps documents whose name contains `nomDocument` or equals `piece` exactly,
                // then sorts by name descending; for "FAC-001", "FAC-002" and "AVOIR" with
                // nomDocument "FAC", the ids of FAC-002 then FAC-001 are returned. An empty
                // nomDocument matches every name, and a null one throws and gives null.
                long[] listeDocGed = listeDocArboDossier.Where(W => W.oDocument.sNom.Contains(nomDocument) || W.oDocument.sNom.Equals(piece))
                .OrderByDescending(W => W.oDocument.sNom)
                .Select(W => W.idId).ToArray();

                return listeDocGed;
            }
            catch (Exception err)
            {
                _errmsgcomplet = err.ToString();
                _errmsg = "Erreur de récuperation des DAA_ID du dossier.";
                return null;
            }
        }
    }

}

/*
 * Exposes Meg accounting operations to COM clients. A caller connects, selects a folder with
 * SetCodeDossier, and then queues ledger accounts, exports accounting entries, or requests and
 * fetches export batches. Connect creates the folder lookup and the pending account list.
 * SetCodeDossier sets the current address on the shared connection and builds the Meg business
 * object that later calls use, and Applique saves the queued accounts in one call and then drops
 * the folder. Results come back as numeric codes or booleans, with text in _errmsg and
 * _errmsgcomplet, and export progress is raised through EventStatutExport.
 */
using BRIDATO.DiaClient.Gestion;
using BRIDATO.DiaClient.Metier;
using BRIDATO.Log;
using BRIDATO.SQL;
using BRIDATO.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

#pragma warning disable CS0108 // Masque l'héritage du membre.
#pragma warning disable CS0114 // Masque l'héritage du membre.

namespace NordaVex.Meg {
    /// <summary>
    /// Wraps one business ledger account; the internal Compte object is what validation and the
    /// plan save receive, and the properties read and write straight through to it.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class MegCompteComptable: IMegCompteComptable {
        internal BRIDATOMetierMeg.WSCompteComptable Compte;

        public MegCompteComptable() {
            Compte = new BRIDATOMetierMeg.WSCompteComptable();
        }

        public string compteComptable {
            get {
                return Compte.compteComptable;
            }
            set {
                // Codes are stored upper-cased, so AjouteCompteComptable matches duplicates on the
                // upper-cased form; a null value throws from ToUpper.
                Compte.compteComptable = value.ToUpper();
            }
        }

        public string libelle {
            get {
                return Compte.libelle;
            }
            set {
                Compte.libelle = value;
            }
        }
    }

    /// <summary>
    /// Progress arguments for EventStatutExport; demandeExportsComptable raises them with encours
    /// equal to total and disponible true once its request has finished.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class statutExport : EventArgs {
        public int encours { get; set; }
        public int total { get; set; }
        public bool disponible { get; set; }
    }

    [ComSourceInterfaces(typeof(statutEvents))]
    [ClassInterface(ClassInterfaceType.None)]
    public class BRIDATOMeg: BRIDATOCommon, IACDMeg {
        /// <summary>
        /// Accounts queued by AjouteCompteComptable until Applique saves them; Connect creates the
        /// list, so it is null before a successful connection.
        /// </summary>
        List<MegCompteComptable> tabCompteComptableajouter;

        /// <summary>
        /// Folder chosen by SetCodeDossier; isConnecte requires it and a successful Applique clears
        /// it.
        /// </summary>
        private BRIDATOEnrAdresse oadresse;
        private BRIDATOMetierMeg metierMeg;
        private BRIDATOMetierDossier metierDossier;
        /// <summary>
        /// Result of the last demandeExportsComptable, kept for recupereEcrituresComptable to wrap.
        /// </summary>
        private BRIDATOMetierMeg.BRIDATOExports metierExports;

        public event MyEventWithArgsHandler EventStatutExport;

        public BRIDATOExports exports { get; set; }

        public BRIDATOMeg() {
            // Each instance registers its three-argument ecritLog on the static log callback, so
            // Meg log lines are appended to the messages of every registered instance.
            BRIDATOLog.callbackLog += ecritLog;
        }

        public bool isMegConfigure() {
            razError();
            // Without a connection this returns false and leaves the message empty; otherwise the
            // message uses the connection's own term for SOCIETE.
            if(cnxDia != null) {
                if(BRIDATOMetierMeg.isMegConfigure(cnxDia))
                    return true;
                _errmsg = "Le " + cnxDia.RecupererTerminologie("SOCIETE", false).ToLower() + " " + cnxDia.collabEnCours.oSociete.sNom + " n'est pas configuré pour Meg.";
            }
            return false;
        }

        public bool isMegDossierExiste() {
            razError();
            if(cnxDia != null) {
                if(BRIDATOMetierMeg.isMegDossierExiste(cnxDia))
                    return true;
                _errmsg = "Le " + cnxDia.RecupererTerminologie("ADRESSE", false).ToLower() + " " + cnxDia.adresseEnCours.sCode + " n'exite pas dans Meg.";
            }
            return false;
        }

        public override bool Connect(string psUser, string psPass, string psServeur, string psBase) {
            if(base.Connect(psUser, psPass, psServeur, psBase)) {
                // If checkVersion(501) fails, the method reports false and neither the folder
                // lookup nor the pending list is created.
                if(!checkVersion(501)) {
                    _errmsg = "La version de DiaClient installée n'est pas compatible. Version 11.000 Minimum";
                    _errmsgcomplet = _errmsg;
                    return false;
                }
                metierDossier = new BRIDATOMetierDossier(cnxDia);

                tabCompteComptableajouter = new List<MegCompteComptable>();
                return true;
            } else
                return false;
        }

        /// <summary>
        /// Gate for folder operations: true only after Connect and a SetCodeDossier that found the
        /// folder, and false again after Applique succeeds until the next SetCodeDossier.
        /// </summary>
        private bool isConnecte() {
            razError();
            if(!bConnect) {
                _errmsg = "Non connecté";
                return false;
            }
            if(oadresse == null) {
                _errmsg = "Code " + cnxDia.RecupererTerminologie("ADRESSE", false).ToLower() + " inexistant";
                return false;
            }
            return true;
        }

        public bool SetCodeDossier(string sadrcode) {
            razError();
            // Returns false with no message when not connected.
            if(!bConnect) return false;
            ecritLog("BRIDATOMeg : SetCodeDossier " + sadrcode);
            try {
                oadresse = metierDossier.getDossier(sadrcode, false);
                if(oadresse != null) {
                    // The static Meg checks and the export request read the connection's current
                    // address; each new Meg object also has its progress event forwarded to
                    // changeStatut.
                    cnxDia.adresseEnCours = oadresse;
                    metierMeg = new BRIDATOMetierMeg(cnxDia);
                    metierMeg.refreshStatut += new BRIDATOMetierMeg.eventStatut(changeStatut);
                }
                // oadresse is overwritten even when the code is unknown, so a previous folder is
                // dropped and isConnecte reports the missing code.
                return isConnecte();
            } catch(Exception ex) {
                _errmsg = "Erreur lors de la recupération du " + cnxDia.RecupererTerminologie("ADRESSE", false).ToLower();
                _errmsgcomplet = ex.Message;
                return false;
            }
        }

        public int AjouteCompteComptable(MegCompteComptable valeur) {
            if(!isConnecte())
                return CONST_ERREURACD_ERREURTECHNIQUE;
            ecritLog("MegCompteComptable : Ajoute valeur - compteComptable : " + valeur.compteComptable + " - libelle  : " + valeur.libelle);
            try {
                // Each account re-checks the Meg configuration and the folder's existence, then
                // runs the business validation on the wrapped account.
                if(!BRIDATOMetierMeg.isMegConfigure(cnxDia) || !BRIDATOMetierMeg.isMegDossierExiste(cnxDia))
                    return CONST_ERREURACD_ERREURTECHNIQUE;
                if(!metierMeg.controleCompteComptable(valeur.Compte))
                    return CONST_ERREURACD_ERREURTECHNIQUE;

                // An entry with the same code and label is replaced by the new object instead of
                // being queued twice; the same code with a different label is queued as a separate
                // entry.
                MegCompteComptable existant = tabCompteComptableajouter.Where(T => T.compteComptable == valeur.compteComptable && T.libelle == valeur.libelle).FirstOrDefault();
                if(existant != null) {
                    tabCompteComptableajouter.Remove(existant);
                    tabCompteComptableajouter.Add(valeur);
                    return CONST_ERREURACD_OK;
                }
            } catch(BRIDATOMetierMeg.ExceptionValeurInterdite ex) {
                _errmsgcomplet = ex.ToString();
                _errmsg = "Le code est inexistant : " + ex.Message;
                return CONST_ERREURACD_CODEINEXISTANT;
            } catch(BRIDATOMetierMeg.ExceptionRubriquemanquante ex) {
                _errmsgcomplet = ex.ToString();
                _errmsg = ex.Message;
                // A missing field returns 1, which differs from the other codes.
                return 1;
            } catch(Exception ex) {
                _errmsgcomplet = ex.ToString();
                _errmsg = "Erreur de l'ajout des comptes comptables";
                return CONST_ERREURACD_ERREURTECHNIQUE;
            }
            // Reached only when validation passed and no matching entry was already queued.
            tabCompteComptableajouter.Add(valeur);
            return CONST_ERREURACD_OK;
        }

        public bool Applique() {
            razError();
            if(!isConnecte())
                return false;
            ecritLog("BRIDATOMeg : Applique");
            try {
                _errmsgcomplet = "";
                _errmsg = "";
                // An empty queue skips the save but still counts as success.
                if(tabCompteComptableajouter.Count > 0) {
                    metierMeg.sauvegardePlanComptable(tabCompteComptableajouter.Select(T => T.Compte).ToArray());
                }
            } catch(Exception ex) {
                // Detail already set during the save is kept; the exception text is stored only if
                // none was set. On failure the queue and the folder remain, so Applique can be
                // called again.
                if(string.IsNullOrEmpty(_errmsgcomplet))
                    _errmsgcomplet = ex.ToString();
                _errmsg = "Erreurs lors de la sauvegarde du plan comptable";
                return false;
            }
            // After a successful save the queue starts empty and the folder is dropped, so
            // SetCodeDossier must be called before the next operation.
            tabCompteComptableajouter = new List<MegCompteComptable>();
            oadresse = null;
            return true;
        }

        public int EcrituresComptablesExport(string repDestination, string dateHeureDebut, string dateHeureFin, bool avecpiecejointe = false) {
            ecritLog("BRIDATOMeg : Export ecritures comptables meg : reperoire de destination >" + repDestination + " fichier ");
            razError();
            if(!isConnecte())
                return CONST_ERREURACD_ERREURTECHNIQUE;
            try {
                if(!BRIDATOMetierMeg.isMegConfigure(cnxDia) || !BRIDATOMetierMeg.isMegDossierExiste(cnxDia))
                    return CONST_ERREURACD_ERREURTECHNIQUE;

                // The string result becomes dateHeureLastExport, and an empty one is reported as
                // no result.
                _dateHeureLastExport = metierMeg.ecrituresComptablesExport(repDestination, dateHeureDebut, dateHeureFin, avecpiecejointe);
                if(string.IsNullOrEmpty(dateHeureLastExport))
                    return CONST_ERREURACD_PASRESULTAT;
            } catch(Exception ex) {
                _errmsgcomplet = ex.ToString();
                _errmsg = "Erreur de l'export des ecritures comptables meg (" + repDestination + ", export du " + dateHeureDebut + " au " + dateHeureFin + ")";
                return CONST_ERREURACD_ERREURTECHNIQUE;
            }
            return CONST_ERREURACD_OK;
        }

        public int demandeExportsComptable(string dateHeureDebut, string dateHeureFin, bool avecpiecejointe = false) {
            ecritLog("BRIDATOMeg : Export ecritures comptables meg :");
            razError();
            if(!isConnecte()) {
                return CONST_ERREURACD_ERREURTECHNIQUE;
            }
            try {
                if(!BRIDATOMetierMeg.isMegConfigure(cnxDia) || !BRIDATOMetierMeg.isMegDossierExiste(cnxDia)) {
                    return CONST_ERREURACD_ERREURTECHNIQUE;
                }

                // Both bounds must be compact date-time strings; an invalid bound returns 2 with
                // its message in errmsg.
                if(!BRIDATODate.DateValide(dateHeureDebut, BRIDATODate.Format.DATEHEURE_COMPACT)) {
                    errmsg = "La date de debut " + dateHeureDebut + " n'est pas valide.";
                    return 2;
                }
                if(!BRIDATODate.DateValide(dateHeureFin, BRIDATODate.Format.DATEHEURE_COMPACT)) {
                    errmsg = "La date de fin " + dateHeureFin + " n'est pas valide.";
                    return 2;
                }
                DateTime dDateHeureDebut = BRIDATODate.DateChaineVersDateTime(dateHeureDebut, BRIDATODate.Format.DATEHEURE_COMPACT);
                DateTime dDateHeureFin = BRIDATODate.DateChaineVersDateTime(dateHeureFin, BRIDATODate.Format.DATEHEURE_COMPACT);

                // The session wait_timeout is raised to 6000 only around getExports and then set
                // back to its previous value.
                int wait_timeout_old = Convert.ToInt32(cnxDia.getVariable("wait_timeout"));
                cnxDia.setVariable("wait_timeout", "6000");

                metierExports = metierMeg.getExports(cnxDia.adresseEnCours.idId, dDateHeureDebut, dDateHeureFin, avecpiecejointe);

                cnxDia.setVariable("wait_timeout", wait_timeout_old.ToString());

                // A null list means no result; metierExports still holds it, so
                // recupereEcrituresComptable will later report that no export is available.
                if(metierExports.exports == null) {
                    return CONST_ERREURACD_PASRESULTAT;
                }

                // Each export date plus one millisecond, in UTC, becomes a fixed-width 17-digit
                // string, so the string maximum is also the latest time: 10:15:30.250 UTC ends in
                // 101530251. This is the format setExportDate parses.
                _dateHeureLastExport = metierExports.exports.Max(T => {
                    return T.exportDate.AddMilliseconds(1).ToUniversalTime().ToString("yyyyMMddHHmmssfff");
                });
                if(string.IsNullOrEmpty(dateHeureLastExport))
                    return CONST_ERREURACD_PASRESULTAT;
                changeStatut(metierExports.exports.Count(), metierExports.exports.Count(), true);
            } catch(Exception ex) {
                _errmsgcomplet = ex.ToString();
                _errmsg = "Erreur de l'export des ecritures comptables meg ( export du " + dateHeureDebut + " au " + dateHeureFin + ")";
                return CONST_ERREURACD_ERREURTECHNIQUE;
            }
            return CONST_ERREURACD_OK;
        }

        public int recupereEcrituresComptable() {
            ecritLog("BRIDATOMeg : Export ecritures comptables meg :");
            razError();
            if(!isConnecte()) {
                return CONST_ERREURACD_ERREURTECHNIQUE;
            }
            try {
                // When no request has been made, exports keeps its current value, and the return
                // code depends on that value.
                if(metierExports != null) {
                    exports = metierExports.exports == null ? null : new BRIDATOExports(metierExports);
                }
                if(exports != null)
                    return CONST_ERREURACD_OK;
                _errmsg = "Aucun exports disponibles";
                // 1 signals that no export is available.
                return 1;
            } catch(Exception ex) {
                _errmsgcomplet = ex.ToString();
                _errmsg = "Erreur lors de la récuperation des exports meg";
                return CONST_ERREURACD_ERREURTECHNIQUE;
            }
        }

        public delegate void eventStatut(int iencours, int itotal, bool disponible = false);

        public string dateHeureLastExport {
            get => _dateHeureLastExport;
            set => _dateHeureLastExport = value;
        }
        private string _dateHeureLastExport;

        public string getExportDate() {
            ecritLog("BRIDATOMeg : recuperation date export Diaclient");
            razError();
            // An empty string is returned both when not connected and on failure; errmsg tells the
            // two cases apart.
            if(!isConnecte())
                return "";
            try {
                return metierMeg.getExportDate();
            } catch(Exception ex) {
                _errmsgcomplet = ex.ToString();
                _errmsg = "Erreur de la recuperation date export";
            }
            return "";
        }

        public int setExportDate(string dateExport) {
            ecritLog("BRIDATOMeg : mise à jour de la date export" + dateExport);
            razError();
            if(!isConnecte())
                return CONST_ERREURACD_ERREURTECHNIQUE;
            try {
                // The text must match yyyyMMddHHmmssfff exactly, the same format as
                // dateHeureLastExport; any other text throws and is reported as a technical error.
                DateTime dtDateExport = DateTime.ParseExact(dateExport, "yyyyMMddHHmmssfff", null);
                metierMeg.setExportDate(dtDateExport);
            } catch(Exception ex) {
                _errmsgcomplet = ex.ToString();
                _errmsg = "Erreur lors de l'enregistrement de la date export";
                return CONST_ERREURACD_ERREURTECHNIQUE;
            }
            return CONST_ERREURACD_OK;
        }

        /// <summary>
        /// Log callback that appends only messages for the Meg domain and Meg class to _errmsg,
        /// each on a new line, so they add to the error text the caller sees.
        /// </summary>
        private void ecritLog(BRIDATOEnumLogMetier metier, BRIDATOEnumLogClasse classe, string message) {
            if(metier == BRIDATOEnumLogMetier.EMetierMEG && classe == BRIDATOEnumLogClasse.EClasseMeg) {
                _errmsg += Environment.NewLine + message;
            }
        }

        /// <summary>
        /// With no handler attached the invocation throws, and the empty catch discards that
        /// exception as it does handler exceptions, so status reporting never interrupts the
        /// caller.
        /// </summary>
        private void changeStatut(int encours, int total, bool disponible = false) {
            try {
                statutExport OstatutExport = new statutExport();
                OstatutExport.encours = encours;
                OstatutExport.total = total;
                OstatutExport.disponible = disponible;
                EventStatutExport(this, OstatutExport);
            } catch(Exception) {
            }
        }
    }

    /// <summary>
    /// COM view of an export batch: the parameterless form holds an empty array, and the other
    /// wraps each business export in order.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class BRIDATOExports: IACDExports {
        public BRIDATOExport[] export { get; internal set; }

        public BRIDATOExports() {
            export = new BRIDATOExport[0];
        }

        public BRIDATOExports(BRIDATOMetierMeg.BRIDATOExports exportsmetier) {
            export = exportsmetier.exports.Select(T => { return new BRIDATOExport(T); }).ToArray();
        }
    }

    [ClassInterface(ClassInterfaceType.None)]
    public class BRIDATOExport: IACDExport {
        public BRIDATOJournal[] journaux { get; internal set; }
        public string erreurExport { get; internal set; }

        public BRIDATOExport() {
        }

        /// <summary>
        /// Copies the export's error text and wraps each of its journals.
        /// </summary>
        public BRIDATOExport(BRIDATOMetierMeg.BRIDATOExport exportmetier) {
            erreurExport = exportmetier.errExport;
            journaux = exportmetier.journaux.Select(T => { return new BRIDATOJournal(T); }).ToArray();
        }
    }
}

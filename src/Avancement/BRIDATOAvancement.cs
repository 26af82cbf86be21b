/*
 * Lets a COM client stage production-progress data for one folder and then write it in one pass.
 * After Connect succeeds, SetCodeDossier looks up the folder. AjouteCodeFamille, AjouteCode and
 * AjouteValeur check each item against the business layer and the items already staged, then keep
 * it in memory. Applique saves families, then codes, then values, and on success empties the
 * staging lists and forgets the folder. Deletions and status updates go to the business layer at
 * once, and the deletion methods keep the values they could not delete for
 * RecupererValeurNonSupprimeeAvecParcours. Errors go to _errmsg and _errmsgcomplet, alongside a
 * bool or numeric result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using BRIDATO.DiaClient.Gestion;
using BRIDATO.DiaClient.Metier;
using BRIDATO.Util;

namespace NordaVex.Avancement
{
    /// <summary>
    /// ClassInterfaceType.None: COM clients use IACDAvancement rather than a generated class
    /// interface.
    /// </summary>
    [
    ClassInterface(ClassInterfaceType.None),
    ]
    public class BRIDATOAvancement : BRIDATOCommon,IACDAvancement
    {
        /// <summary>
        /// Pending families, codes and values are created by a successful Connect and replaced by
        /// empty lists after a successful Applique. They stay null until Connect gets past the
        /// version check.
        /// </summary>
        List<AvancementCodeFamille> tabfamilleaajouter;
        List<AvancementCode> tabcodeaajouter;
        List<AvancementValeur> tabvaleuraajouter;
        /// <summary>
        /// Holds the values a deletion reported as not deleted. Each successful SupprimerCode,
        /// SupprimerCodeFamille or SupprimerValeurs replaces it, while a failed call leaves the
        /// previous array.
        /// </summary>
        AvancementValeur[] tabValeursNonSupprimees;

        /// <summary>
        /// Business layer for progress data, built in Connect on the connection cnxDia.
        /// </summary>
        private BRIDATOMetierAvcproduction metier;

        /// <summary>
        /// Folder record chosen by SetCodeDossier. When it is null, isConnecte reports an unknown
        /// code. Applique resets it to null.
        /// </summary>
        private BRIDATOEnrAdresse oadresse;


        public BRIDATOAvancement()
        {
        }


        /// <summary>
        /// Adds a minimum-version check on top of the base connection. The business object and
        /// staging lists exist only once both succeed.
        /// </summary>
        public override bool Connect(string psUser, string psPass, string psServeur, string psBase)
        {
            if (base.Connect(psUser, psPass, psServeur, psBase))
            {
                // When this check fails, the method returns false even though the base connection
                // has already succeeded.
                if (!checkVersion(400))
                {
                    _errmsg = "La version de DiaClient installée n'est pas compatible. Version 8.000 Minimum";
                    _errmsgcomplet = _errmsg;
                    return false;
                }


                metier = new BRIDATOMetierAvcproduction(cnxDia);
                tabfamilleaajouter = new List<AvancementCodeFamille>();
                tabcodeaajouter = new List<AvancementCode>();
                tabvaleuraajouter = new List<AvancementValeur>();

                return true;
            }
            return false;
        }
        public bool SetCodeDossier(string sadrcode)
        {
            razError();
            if (!bConnect)
            {
                return false;
            }
            ecritLog("BRIDATOAvancement : SetCodeDossier " + sadrcode);

            try
            {
                // The result is stored even when null, so a failed lookup also clears any folder
                // chosen earlier. isConnecte then turns null into the "inexistant" message and
                // false.
                oadresse = metier.DossierExiste(sadrcode);
                return isConnecte();
            }
            catch (Exception e)
            {
                _errmsg = "Erreur lors de la recupération du " + cnxDia.RecupererTerminologie("ADRESSE", false).ToLower();
                _errmsgcomplet = e.Message;
                return false;
            }
        }


        /// <summary>
        /// Shared guard for methods that need both a connection and a folder. It clears the error
        /// first, then sets _errmsg for whichever condition fails first.
        /// </summary>
        private bool isConnecte()
        {
            razError();
            if (!bConnect)
            {
                _errmsg = "Non connecté";
                return false;
            }
            if (oadresse == null)
            {
                _errmsg = "Code " + cnxDia.RecupererTerminologie("ADRESSE", false).ToLower() + " inexistant";
                return false;
            }
            return true;
        }


        
        /// <summary>
        /// Stages each family once. A second family with the same Code (compared case-sensitively)
        /// returns true and leaves the first one staged.
        /// </summary>
        public bool AjouteCodeFamille(AvancementCodeFamille codeFamille)
        {
            razError();
            if (!isConnecte())
            {
                return false;
            }

            ecritLog("BRIDATOAvancement : Ajoute Code Famille - Code : " + codeFamille.Code);
            try
            {
                // First throws InvalidOperationException when nothing matches. The empty catch
                // reads that as "not staged yet", and control falls through to Add.
                tabfamilleaajouter.Where(T => T.Code == codeFamille.Code).First();
                return true;
            }
            catch (Exception)
            {
            }

            tabfamilleaajouter.Add(codeFamille);
            return true;
        }

        
        /// <summary>
        /// Same duplicate rule as families, keyed on CodeProd. A new code must also pass
        /// ControleCode before it is staged.
        /// </summary>
        public bool AjouteCode(AvancementCode code)
        {
            razError();
            if (!isConnecte())
            {
                return false;
            }
            ecritLog("BRIDATOAvancement : Ajoute Code Production - Code : " + code.CodeProd);
            try
            {
                tabcodeaajouter.Where(T => T.CodeProd == code.CodeProd).First();
                return true;
            }
            catch (Exception)
            {
            }

            try
            {
                // ControleCode receives the codes of the families staged so far in this batch.
                // ExceptionCodeInexistant is reported as an unknown family and the code is not
                // staged; other exceptions are not caught here.
                metier.ControleCode(code.code, tabfamilleaajouter.Select(T => T.codefamille).ToArray());

            }
            catch (BRIDATOMetierAvcproduction.ExceptionCodeInexistant e)
            {
                _errmsgcomplet = e.ToString();
                _errmsg = "Le code famille est inexistant";

                return false;
            }
            tabcodeaajouter.Add(code);
            return true;
        }

        
        /// <summary>
        /// Returns 0 when staged, 1 for a missing field, 2 for an unknown production code and 3
        /// when there is no connection or no folder.
        /// </summary>
        public int AjouteValeur(AvancementValeur valeur)
        {
            razError();
            if (!isConnecte())
            {
                return 3;
            }
            ecritLog("BRIDATOAvancement : Ajoute valeur - Code Production : " + valeur.CodeProd + " - Periode  : " + valeur.AAAAMM);
            // The folder id, the current time in IS020 format and the current collaborator's code
            // in upper case are written onto the value before control. The folder id then also
            // takes part in the duplicate search below.
            valeur.ProdValeur.idAdr = oadresse.idId;
            valeur.ProdValeur.dDateSynchro = BRIDATODate.DateTimeVersDateChaine(DateTime.Now, BRIDATODate.Format.IS020);
            valeur.ProdValeur.sColCodeSynchro = cnxDia.collabEnCours.sCode.ToUpper();

            try
            {
                // The codes staged in this batch are passed to ControleValeur. Its two caught
                // exceptions map to return codes 2 and 1.
                metier.ControleValeur(valeur.ProdValeur, tabcodeaajouter.Select(T => T.code).ToArray());

                // A staged value with the same folder, production code, period and both grouping
                // fields is replaced, with code and groups compared ignoring case. For example,
                // code "abc" then "ABC" for one period keeps only the second, which moves to the
                // end of the list.
                AvancementValeur testValeur = tabvaleuraajouter.Where(T => T.ProdValeur.idAdr == valeur.ProdValeur.idAdr
                && T.ProdValeur.oAvcproduction.sCode.ToUpper() == valeur.ProdValeur.oAvcproduction.sCode.ToUpper()
                && T.ProdValeur.sAaaamm == valeur.ProdValeur.sAaaamm
                && T.ProdValeur.sRegroup.ToUpper() == valeur.ProdValeur.sRegroup.ToUpper()
                && T.ProdValeur.sRegroup2.ToUpper() == valeur.ProdValeur.sRegroup2.ToUpper()).FirstOrDefault();
                if (testValeur != null)
                {
                    tabvaleuraajouter.Remove(testValeur);
                    tabvaleuraajouter.Add(valeur);
                    return 0;
                }
            }
            catch (BRIDATOMetierAvcproduction.ExceptionCodeInexistant)
            {
                _errmsg = "Le code production est inexistant";
                return 2;
            }
            catch (BRIDATOMetierAvcproduction.ExceptionRubriquemanquante e)
            {
                _errmsg = e.Message;
                return 1;
            }

            tabvaleuraajouter.Add(valeur);
            return 0;
        }

        
        /// <summary>
        /// Needs only a connection, not a folder. Saves in dependency order: families, then codes,
        /// then values. The first failing stage returns false and leaves all three lists as they
        /// were, with earlier stages not undone here, so calling again resends everything.
        /// </summary>
        public bool Applique()
        {
            razError();
            if (!bConnect)
            {
                return false;
            }
            ecritLog("BRIDATOAvancement : Applique");

            try
            {
                if (tabfamilleaajouter.Count > 0)
                {
                    metier.sauvegardeCodesFamilleavecControle(tabfamilleaajouter.Select(T => T.codefamille).ToArray());
                }
            }
            catch (Exception e)
            {
                _errmsgcomplet = e.ToString();
                _errmsg = "Erreurs lors de la sauvegarde des Codes Familles";
                return false;
            }

            try
            {
                if (tabcodeaajouter.Count > 0)
                {
                    metier.sauvegardeCodesavecControle(tabcodeaajouter.Select(T => T.code).ToArray());
                }
            }
            catch (Exception e)
            {
                _errmsgcomplet = e.ToString();
                _errmsg = "Erreurs lors de la sauvegarde des Codes Productions";
                return false;
            }

            try
            {
                if (tabvaleuraajouter.Count > 0)
                {
                    metier.sauvegardeValeursavecControle(tabvaleuraajouter.Select(T => T.ProdValeur).ToArray());
                }
            }
            catch (Exception e)
            {
                _errmsgcomplet = e.ToString();
                _errmsg = "Erreurs lors de la sauvegarde des valeurs";
                return false;
            }
            // Only after all three stages succeed are the lists emptied and the folder forgotten,
            // so the next batch must call SetCodeDossier again.
            tabfamilleaajouter = new List<AvancementCodeFamille>();
            tabcodeaajouter = new List<AvancementCode>();
            tabvaleuraajouter = new List<AvancementValeur>();
            oadresse = null;
            return true;
        }

        
        /// <summary>
        /// Attaches a tracking entry to a value's log array. Unlike the other members, it neither
        /// clears the error nor checks the connection or folder. When ControleSuiviLog returns
        /// false, nothing is attached and the method still returns true.
        /// </summary>
        public bool AjouteDestinataire(AvancementValeur avcValeur, BRIDATOAvancementSuivi valeur)
        {
            // Reads oAvcproductionsuivi, which the BRIDATOAvancementSuivi constructor creates. The
            // raw int type and state are cast to their enums for display.
            ecritLog("BRIDATOAvancement : Ajoute Destinataire - Code Production : " + avcValeur.CodeProd + " - Periode  : " + avcValeur.AAAAMM + " - Infent : " + valeur.SuiviValeurLog.oAvcproductionsuivi.sInfent + " - Destinataire : " + valeur.SuiviValeurLog.oAvcproductionsuivi.sDestinataire + " - Type : " + ((BRIDATOEnumAvcTypeSuivi)valeur.SuiviValeurLog.iTypeSuivi).ToString() + " - Etat : " + ((BRIDATOEnumAvcEtatSuivi)valeur.SuiviValeurLog.iEtatSuivi).ToString());

            try
            {
                if (metier.ControleSuiviLog(valeur.SuiviValeurLog))
                {
                    if (avcValeur.ProdValeur.tblSuiviLog == null)
                    {
                        // A null log array becomes an empty one so the List copy has a source.
                        // Arrays cannot grow, so the entry is added through a List and the array
                        // is then replaced.
                        avcValeur.ProdValeur.tblSuiviLog = new BRIDATOEnrAvcproductionsuivilog[0];
                    }
                    List<BRIDATOEnrAvcproductionsuivilog> listSuiviLog = new List<BRIDATOEnrAvcproductionsuivilog>(avcValeur.ProdValeur.tblSuiviLog);
                    listSuiviLog.Add(valeur.SuiviValeurLog);
                    avcValeur.ProdValeur.tblSuiviLog = listSuiviLog.ToArray();
                }

            }
            catch (BRIDATOMetierAvcproduction.ExceptionRubriquemanquante e)
            {
                _errmsg = e.Message;
                return false;
            }
            catch (BRIDATOMetierAvcproduction.ExceptionValeurInterdite e)
            {
                _errmsg = e.Message;
                return false;
            }
            catch (Exception e)
            {
                _errmsgcomplet = e.ToString();
                _errmsg = "Erreurs lors de l'ajout destinataire";
                return false;
            }

            return true;
        }

        
        /// <summary>
        /// etat is cast to the enum without a range check. setAcs and setArs differ only in the
        /// tracking type they pass.
        /// </summary>
        public int setAcs(string idInfent, string destinataire, int etat, string info)
        {
            return setEtat(idInfent, destinataire, BRIDATOEnumAvcTypeSuivi.eAcs, (BRIDATOEnumAvcEtatSuivi)etat, info);
        }

        
        public int setArs(string idInfent, string destinataire, int etat, string info)
        {
            return setEtat(idInfent, destinataire, BRIDATOEnumAvcTypeSuivi.eArs, (BRIDATOEnumAvcEtatSuivi)etat, info);
        }


        

        /// <summary>
        /// Returns 0 on success, and 3 when not connected or when the update throws. It needs no
        /// folder: only idInfent and destinataire identify the target.
        /// </summary>
        private int setEtat(string idInfent, string destinataire, BRIDATOEnumAvcTypeSuivi type, BRIDATOEnumAvcEtatSuivi etat, string info)
        {
            ecritLog("BRIDATOAvancement : SetEtat - Infent : " + idInfent + " - Destinataire : " + destinataire + " - Type : " + type.ToString() + " - Etat : " + etat.ToString());

            try
            {
                razError();
                if (!bConnect)
                {
                    return 3;
                }
                metier.setEtatSuiviLog(idInfent, destinataire, info, type, etat);
            }
            catch (Exception e)
            {
                // The short message names ACS or ARS after the tracking type; the exception text
                // goes to _errmsgcomplet.
                switch (type)
                {
                    case BRIDATOEnumAvcTypeSuivi.eAcs:
                        _errmsg = "Erreur lors de la mise à jour de l'ACS";
                        break;
                    case BRIDATOEnumAvcTypeSuivi.eArs:
                        _errmsg = "Erreur lors de la mise à jour de l'ARS";
                        break;
                    default:
                        _errmsg = "Erreur lors de la mise à jour de l'état de suivi";
                        break;
                }
                _errmsgcomplet = e.Message;
                return 3;
            }
            return 0;
        }

        
        /// <summary>
        /// Deletes the matching tracking entries at once. Returns 0 or 3; on failure _errmsg is
        /// left empty and the exception message goes to _errmsgcomplet.
        /// </summary>
        public int supprimeDestinataire(BRIDATOAvancementFiltreSuivi filtre)
        {
            razError();
            if (!isConnecte())
            {
                return 3;
            }

            ecritLog("BRIDATOAvancement : Supprime Destinataires");
            try
            {
                BRIDATOAvcSuiviFiltre filtreDiaclient = new BRIDATOAvcSuiviFiltre();
                // The current folder's id is put into the filter alongside the caller's criteria.
                filtreDiaclient.iAdrId = oadresse.idId;
                filtreDiaclient.idInfent = filtre.idInfent;
                filtreDiaclient.Destinataire = filtre.Destinataire;
                // -1 in the COM filter means "no criterion".
                filtreDiaclient.TypeSuivi = filtre.TypeSuivi == -1 ? null : (BRIDATOEnumAvcTypeSuivi?)filtre.TypeSuivi;
                filtreDiaclient.EtatSuivi = filtre.EtatSuivi == -1 ? null : (BRIDATOEnumAvcEtatSuivi?)filtre.EtatSuivi;

                metier.supprimeDestinataire(filtreDiaclient);
            }
            catch (Exception e)
            {
                _errmsg = "";
                _errmsgcomplet = e.Message;
                return 3;
            }
            return 0;
        }

        
        /// <summary>
        /// Deletes one value immediately instead of staging it. The folder id is stamped on the
        /// value first, and the business layer's bool is returned.
        /// </summary>
        public bool SupprimerValeur(AvancementValeur valeur)
        {
            razError();
            if (!isConnecte())
            {
                return false;
            }

            ecritLog("BRIDATOAvancement : SupprimerValeur");
            try
            {
                valeur.ProdValeur.idAdr = oadresse.idId;
                return metier.SupprimerValeur(valeur.ProdValeur);
            }

            catch (Exception e)
            {
                _errmsg = "Il y a eu une erreur lors de la suppression de la valeur";
                _errmsgcomplet = e.Message;
                return false;
            }

        }

        
        /// <summary>
        /// Returns the number of values the business layer reported as not deleted, or -1 on
        /// failure. Those values stay available through RecupererValeurNonSupprimeeAvecParcours.
        /// </summary>
        public int SupprimerCode(AvancementCode code)
        {
            razError();
            if (!isConnecte())
            {
                return -1;
            }

            ecritLog("BRIDATOAvancement : SupprimerCode");
            try
            {
                // Each returned record is wrapped in an AvancementValeur. The new array replaces
                // any earlier one, so browsing reflects the latest successful deletion.
                tabValeursNonSupprimees = metier.SupprimerCode(code.code).Select(T => new AvancementValeur(T)).ToArray();
                return tabValeursNonSupprimees.Length;
            }
            catch (Exception e)
            {
                _errmsg = "";
                _errmsgcomplet = e.Message;
                return -1;
            }

        }

        
        /// <summary>
        /// Same contract as SupprimerCode, applied to a whole family.
        /// </summary>
        public int SupprimerCodeFamille(AvancementCodeFamille codeFamille)
        {
            razError();
            if (!isConnecte())
            {
                return -1;
            }

            ecritLog("BRIDATOAvancement : SupprimerCodeFamille");
            try
            {
                tabValeursNonSupprimees = metier.SupprimerCodeFamille(codeFamille.codefamille).Select(T => new AvancementValeur(T)).ToArray();
                return tabValeursNonSupprimees.Length;
            }
            catch (Exception e)
            {
                _errmsg = "";
                _errmsgcomplet = e.Message;
                return -1;
            }
        }

        
        /// <summary>
        /// Deletes values of the current folder only. Debut and Fin are eight-digit year-month-day
        /// strings, and the result follows SupprimerCode's contract.
        /// </summary>
        public int SupprimerValeurs(BRIDATOAvancementFiltre filtre)
        {
            razError();
            if (!isConnecte())
            {
                return -1;
            }

            ecritLog("BRIDATOAvancement : SupprimerValeurs");
            try
            {
                BRIDATOAvcFiltre filtreBRIDATO = new BRIDATOAvcFiltre();
                filtreBRIDATO.tabadrid = new long[] { oadresse.idId };
                filtreBRIDATO.codeFamille = filtre.CodeFamille;
                filtreBRIDATO.codeProd = filtre.CodeProd;
                filtreBRIDATO.debut = BRIDATODate.DateChaineVersDateTime(filtre.Debut, BRIDATODate.Format.AAAAMMJJ);
                filtreBRIDATO.fin = BRIDATODate.DateChaineVersDateTime(filtre.Fin, BRIDATODate.Format.AAAAMMJJ);
                // Passed through unchanged; this class does not act on it.
                filtreBRIDATO.garderValeurForce = filtre.garderValeurForce;
                tabValeursNonSupprimees = metier.SupprimerValeurs(filtreBRIDATO).Select(T => new AvancementValeur(T)).ToArray();
                return tabValeursNonSupprimees.Length;
            }
            catch (Exception e)
            {
                _errmsg = "";
                _errmsgcomplet = e.Message;
                return -1;
            }
        }

        /// <summary>
        /// position is zero-based: after a deletion that returned 3, positions 0 to 2 are valid and
        /// 3 gets the "indice" message. A folder is also required, through isConnecte, which resets
        /// the error as well.
        /// </summary>
        public AvancementValeur RecupererValeurNonSupprimeeAvecParcours(int position)
        {
            ecritLog("BRIDATOConnexion : RecupererValeurNonSupprimeeAvecParcours");
            if (!isConnecte())
            {
                return null;
            }
            if (tabValeursNonSupprimees == null || tabValeursNonSupprimees.Count() == 0)
            {
                _errmsg = "Aucune valeur non supprimée.";
                return null;
            }
            if (position >= tabValeursNonSupprimees.Count())
            {
                _errmsg = "L'indice est supérieur au nombre de valeurs non supprimées.";
                return null;
            }
            return tabValeursNonSupprimees[position];
        }
    }

    /// <summary>
    /// Write-only COM wrapper that fills a tracking-log record for AjouteDestinataire.
    /// </summary>
    [
  ClassInterface(ClassInterfaceType.None),
  ]
    public class BRIDATOAvancementSuivi : IACDAvancementSuivi
    {
        internal BRIDATOEnrAvcproductionsuivilog SuiviValeurLog;

        /// <summary>
        /// Creates the log record and its nested tracking object, so every setter below has an
        /// object to write into.
        /// </summary>
        public BRIDATOAvancementSuivi()
        {
            if (SuiviValeurLog == null)
            {
                SuiviValeurLog = new BRIDATOEnrAvcproductionsuivilog();
                SuiviValeurLog.oAvcproductionsuivi = new BRIDATOEnrAvcproductionsuivi();
            }
        }

        
        public string idInfent
        {
            set
            {
                // idInfent and Destinataire are stored in upper case, while Info is kept as given.
                SuiviValeurLog.oAvcproductionsuivi.sInfent = value.ToUpper();
            }
        }

        
        public int TypeSuivi
        {
            set
            {
                // Kept as a raw int; it is cast to the tracking-type and state enums only when
                // logged.
                SuiviValeurLog.iTypeSuivi = value;
            }
        }

        
        public int EtatSuivi
        {
            set
            {
                SuiviValeurLog.iEtatSuivi = value;
            }
        }

        
        public string Destinataire
        {
            set
            {
                SuiviValeurLog.oAvcproductionsuivi.sDestinataire = value.ToUpper();
            }
        }

        
        public string Info
        {
            set
            {
                SuiviValeurLog.sInfo = value;
            }
        }

    }

    /// <summary>
    /// Criteria for supprimeDestinataire. TypeSuivi and EtatSuivi start at -1, which that method
    /// turns into "no criterion", so fields left unset do not narrow the deletion.
    /// </summary>
    [
ClassInterface(ClassInterfaceType.None),
]
    public class BRIDATOAvancementFiltreSuivi : IACDAvancementFiltreSuivi
    {
        string _Nic;
        string _idInfent;
        string _Destinataire;
        int _TypeSuivi = -1;
        int _EtatSuivi = -1;
        public BRIDATOAvancementFiltreSuivi()
        {
        }
        
        public string Nic
        {
            set
            {
                _Nic = value;
            }
            get
            {
                return _Nic;
            }
        }

        
        public string idInfent
        {
            set
            {
                _idInfent = value;
            }
            get
            {
                return _idInfent;
            }
        }

        
        public int TypeSuivi
        {
            set
            {
                _TypeSuivi = value;
            }
            get
            {
                return _TypeSuivi;
            }
        }

        
        public int EtatSuivi
        {
            set
            {
                _EtatSuivi = value;
            }
            get
            {
                return _EtatSuivi;
            }
        }

        
        public string Destinataire
        {
            set
            {
                _Destinataire = value;
            }
            get
            {
                return _Destinataire;
            }
        }


    }

    /// <summary>
    /// Criteria for SupprimerValeurs. Debut and Fin are parsed there as eight-digit year-month-day
    /// strings.
    /// </summary>
    [
  ClassInterface(ClassInterfaceType.None),
  ]
    public class BRIDATOAvancementFiltre : IACDAvancementFiltre
    {
        public string CodeFamille { get; set; }

        public string CodeProd { get; set; }

        public string Debut { get; set; }

        public string Fin { get; set; }

        public bool garderValeurForce { get; set; }
    }
}

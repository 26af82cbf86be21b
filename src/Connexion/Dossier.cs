/*
 * Wraps one client-file record loaded through the DiaClient library and exposes it to COM callers
 * through IACDDossier. Most properties read a field of the wrapped record straight through.
 * Countries, region, activity, banks, linked files, relations, licence options and the current
 * fiscal year are looked up through the business helpers on first read and kept in private fields
 * for later reads. Linked files are wrapped in new Dossier instances that share the same
 * connection. A few setters write into the in-memory record, and the correspondent lookups can
 * swap the wrapped record for one reloaded from the connection.
 */
using System;
using System.Linq;

namespace NordaVex.Connexion
{
    /// <summary>
    /// With ClassInterfaceType.None, COM generates no class interface, so COM clients reach this
    /// object only through the interfaces it implements, here IACDDossier.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class Dossier : IACDDossier
    {
        /// <summary>
        /// The connection is shared with every Dossier, Collaborateur and relation object built
        /// from this one. Both business helpers below are created on it once, in the constructor.
        /// </summary>
        private BRIDATO.DiaClient.Metier.BRIDATOBddDiaClientCnx cnxDia;
        /// <summary>
        /// The wrapped record that almost every property reads. It is internal rather than readonly
        /// because getcorrespondants and getcorrespondant replace it with a reloaded copy.
        /// </summary>
        internal BRIDATO.DiaClient.Gestion.BRIDATOEnrAdresse dossier;
        private BRIDATO.DiaClient.Metier.BRIDATOMetierDossier metier;
        private BRIDATO.DiaClient.Metier.BRIDATOMetierRelation metierRelation;

        /// <summary>
        /// Lazy caches, one per looked-up value; null means not loaded yet. Once a cache is filled
        /// it is never refreshed, even if the wrapped record is later replaced.
        /// </summary>
        private string[] _optionIsuite;
        private Societe _osociete;
        /// <summary>
        /// The three country caches, pays, paysfact and paysnaissance, are each filled by their own
        /// loader. After the first load they hold either the lookup result or a placeholder, so
        /// they are never null again.
        /// </summary>
        private BRIDATO.DiaClient.Gestion.BRIDATOEnrPays pays;
        private BRIDATO.DiaClient.Gestion.BRIDATOEnrRegion region;
        private Dossier _prescripteur;
        private BRIDATO.DiaClient.Gestion.BRIDATOEnrActivite activite;
        private Banque[] _banques;
        private IACDDossier _facturation;
        private BRIDATO.DiaClient.Gestion.BRIDATOEnrPays paysfact;
        private Dossier _mereIntegation;
        private Dossier _SIE;
        private Dossier _Conseil;
        private Dossier _OGA;
        private BRIDATO.DiaClient.Gestion.BRIDATOEnrPays paysnaissance;
        private BRIDATO.DiaClient.Gestion.BRIDATOEnrExercice courant;
        private BRIDATORelationCorrespondant[] _relationsCorrespondants;
        private BRIDATORelationDossier[] _relationsDossiers;
        /// <summary>
        /// Holds the list from the most recent getcorrespondants call, whatever casquette it used.
        /// getCorrespondantPosition indexes into this list.
        /// </summary>
        private Correpondant[] _correspondant;

        /// <summary>
        /// Nothing is loaded here. The constructor stores the record and connection and builds the
        /// two helpers that later lazy reads go through.
        /// </summary>
        public Dossier(BRIDATO.DiaClient.Gestion.BRIDATOEnrAdresse dossier, BRIDATO.DiaClient.Metier.BRIDATOBddDiaClientCnx cnx)
        {
            this.dossier = dossier;
            cnxDia = cnx;
            metier = new BRIDATO.DiaClient.Metier.BRIDATOMetierDossier(cnxDia);
            metierRelation = new BRIDATO.DiaClient.Metier.BRIDATOMetierRelation(cnxDia);
        }

        public string code
        {
            get
            {
                return dossier.sCode;
            }
        }

        public string adrid
        {
            get { return dossier.idId.ToString(); }
        }

        public string codePaie
        {
            get
            {
                return dossier.sDosspaie;
            }
        }

        public string codeCompta
        {
            get
            {
                return dossier.sDosscpta;
            }
        }

        public string[] optionIsuite
        {
            get
            {
                // The options are fetched once per instance through a licence object on the same
                // connection. Only the Values of the returned collection are kept, in its
                // enumeration order; the keys are dropped.
                if (_optionIsuite == null)
                {
                    BRIDATO.DiaClient.Gestion.BRIDATOLicenceDia Lic = new BRIDATO.DiaClient.Gestion.BRIDATOLicenceDia(cnxDia);
                    _optionIsuite = Lic.RecupererOptionsWebDossier(dossier).Values.ToArray();
                }

                return _optionIsuite;
            }
        }

        public bool morale
        {
            get
            {
                return dossier.bMorale;
            }
        }

        public string codeGesCom
        {
            get
            {
                return dossier.sClicodeGescom;
            }
        }

        public Societe societe
        {
            get
            {
                // The Societe wrapper is cached only when the record has a société. Without one,
                // every read checks again and returns null.
                if (_osociete == null)
                {
                    if (dossier.oSociete != null)
                    {
                        _osociete = new Societe(dossier.oSociete);
                    }
                }

                return _osociete;
            }
        }

        public string codeTitre
        {
            get
            {
                // A record with no titre gives "" rather than null; libTitre and libTitreLong
                // follow the same rule.
                if (dossier.oTitre != null)
                    return dossier.oTitre.sCode;
                else
                    return "";
            }
        }

        public string nom
        {
            get
            {
                return dossier.sNom;
            }
        }

        public string prenom
        {
            get
            {
                return dossier.sPrenom;
            }
        }

        public string nomPhonique
        {
            get
            {
                return dossier.sNomphon;

            }
        }

        public string codeGenre
        {
            get
            {
                if (dossier.oGenre != null)
                    return dossier.oGenre.sCode;
                else
                    return "";
            }
        }

        public string adresse1
        {
            get
            {
                return dossier.sAdr1;
            }
        }

        public string adresse2
        {
            get
            {
                return dossier.sAdr2;
            }
        }

        public string adresse3
        {
            get
            {
                return dossier.sAdr3;
            }
        }

        public string ville
        {
            get
            {
                return dossier.sVille;
            }
        }

        public string codePostal
        {
            get
            {
                return dossier.sPostalCode;
            }
        }

        /// <summary>
        /// Shared loader for codePays, codeA2Pays and libPays. The lookup runs only when the cache
        /// is empty and the record has a non-empty country code. If nothing is found, a placeholder
        /// that keeps the raw code with empty labels is cached. So an unknown code such as "ZZ"
        /// makes codePays return "ZZ" and libPays return "", and the lookup is not retried later.
        /// </summary>
        void getpays()
        {
            if (pays == null)
            {
                if (!string.IsNullOrEmpty(dossier.sPaysCode))
                {
                    pays = metier.getPays(dossier.sPaysCode);
                }
            }
            if (pays == null)
            {
                pays = new BRIDATO.DiaClient.Gestion.BRIDATOEnrPays();
                // The raw code is copied as is, so a null sPaysCode makes codePays return null
                // while the two labels are "".
                pays.sCode = dossier.sPaysCode;
                pays.sCodea2 = "";
                pays.sLibelle = "";
            }
        }

        public string codePays
        {
            get
            {
                getpays();
                return pays.sCode;
            }
        }

        public string codeA2Pays
        {
            get
            {
                getpays();
                return pays.sCodea2;
            }
        }

        public string libPays
        {
            get
            {
                getpays();
                return pays.sLibelle;
            }
        }

        /// <summary>
        /// Same two-step pattern as getpays: look up only a non-empty code, then fall back to a
        /// cached placeholder that keeps the raw code and an empty label.
        /// </summary>
        void getRegion()
        {
            if (region == null)
            {
                if (!string.IsNullOrEmpty(dossier.sRegionCode))
                {
                    region = metier.getRegion(dossier.sRegionCode);
                }
            }
            if (region == null)
            {
                region = new BRIDATO.DiaClient.Gestion.BRIDATOEnrRegion();
                region.sCode = dossier.sRegionCode;
                region.sLibelle = "";
            }
        }

        public string codeRegion
        {
            get
            {
                getRegion();
                return region.sCode;
            }
        }

        public string libRegion
        {
            get
            {
                getRegion();
                return region.sLibelle;
            }
        }

        public Dossier prescripteur
        {
            get
            {
                // Linked file, loaded on first read. An id of zero or less means none and returns
                // null without a lookup. If the lookup finds nothing, null is returned but not
                // cached, so the next read looks it up again. The result is a full Dossier on the
                // same connection, with its own lazy caches.
                if (_prescripteur == null)
                {
                    if (dossier.idPresc > 0)
                    {
                        BRIDATO.DiaClient.Gestion.BRIDATOEnrAdresse prescripteur = metier.getDossier(dossier.idPresc);
                        if (prescripteur != null)
                        {
                            _prescripteur = new Dossier(prescripteur, cnxDia);
                        }
                    }
                }

                return _prescripteur;
            }
        }

        public string telephone1
        {
            get
            {
                return dossier.sTel1;
            }
        }

        public string telephone2
        {
            get
            {
                return dossier.sTel2;
            }
        }

        public string fax
        {
            get
            {
                return dossier.sFax;
            }
        }

        public string email
        {
            get
            {
                return dossier.sEmail;
            }
        }

        public string web
        {
            get
            {
                return dossier.sWeb;
            }
        }

        public string memo1
        {
            get
            {
                return dossier.s1;
            }
        }

        public string memo2
        {
            get
            {
                return dossier.s2;
            }
        }

        public string memo3
        {
            get
            {
                return dossier.s3;
            }
        }

        /// <summary>
        /// Same two-step pattern as getpays, using the activity code and RecupererActivite. Only
        /// codeActivite and libActivite depend on it.
        /// </summary>
        void getActivite()
        {
            if (activite == null)
            {
                if (!string.IsNullOrEmpty(dossier.sActCode))
                {
                    activite = metier.RecupererActivite(dossier.sActCode);
                }
            }
            if (activite == null)
            {
                activite = new BRIDATO.DiaClient.Gestion.BRIDATOEnrActivite();
                activite.sCode = dossier.sActCode;
                activite.sLibelle = "";
            }
        }

        public string codeActivite
        {
            get
            {
                getActivite();
                return activite.sCode;
            }
        }

        public string libActivite
        {
            get
            {
                // A non-empty free-text profession overrides the activity label. In that case
                // libActivite need not describe the code that codeActivite returns, and the
                // activity lookup is skipped entirely.
                if (!string.IsNullOrEmpty(dossier.sProfession))
                {
                    return dossier.sProfession;
                }
                else
                {
                    getActivite();
                    return activite.sLibelle;
                }
            }
        }

        public string codeNAF
        {
            get
            {
                return dossier.sNafCode;
            }
        }

        public string codeJuridique
        {
            get
            {
                return dossier.sJurCode;
            }
        }

        public string SIRET
        {
            get
            {
                return dossier.sSiret;
            }
        }

        public string NUMRC
        {
            get
            {
                return dossier.sNumrc;
            }
        }

        public string numeroTVA
        {
            get
            {
                return dossier.sNumtva;
            }
        }

        public string numeroCompte
        {
            get
            {
                return dossier.sNumcompte;
            }
        }

        /// <summary>
        /// Asks the record which collaborator code is assigned at the given level. A null or empty
        /// answer gives null; otherwise a new Collaborateur is built on the shared connection on
        /// every call, with no caching.
        /// </summary>
        public Collaborateur getcollaborateur(int niveau)
        {
            string collaborateur = dossier.RecupererCollaborateurAffecteParNiveau(niveau);
            if (string.IsNullOrEmpty(collaborateur))
            {
                return null;
            }

            return new Collaborateur(cnxDia, collaborateur, true);
        }

        public string codeTarif
        {
            get
            {
                return dossier.sTarifCode;
            }
        }

        public string codeTVAClient
        {
            get
            {
                return dossier.sTvacliCode;
            }
        }

        public int periodeReglement
        {
            get
            {
                return dossier.iPeriodeReg;
            }
        }

        public int delaiReglement
        {
            get
            {
                return dossier.iDelareg;
            }
        }

        public bool reglementFindemois
        {
            get
            {
                return dossier.bFinmoisReg;
            }
        }

        public string jourFindemois
        {
            get
            {
                return dossier.sJoursReg;
            }
        }

        public int nombreEcheanceReglement
        {
            get
            {
                return dossier.iNbechReg;
            }
        }

        public bool reglementDecadaire
        {
            get
            {
                return dossier.bDecadReg;
            }
        }

        public string jourFacturationAuto
        {
            get
            {
                return dossier.sJFactauto;
            }
        }

        public string codeReglement
        {
            get
            {
                return dossier.sRegCode;
            }
        }

        public Banque[] banques
        {
            get
            {
                // The bank list is loaded once for this record's id and each entry is wrapped in a
                // Banque. An empty result is cached as a zero-length array, so it is not fetched
                // again.
                if (_banques == null)
                {
                    _banques = metier.getBanquesClient(dossier.idId).ToArray().Select(T => { return new Banque(T); }).ToArray();
                }

                return _banques;
            }
        }

        /// <summary>
        /// Reading banques here makes sure the cache is filled, which banque relies on before it
        /// indexes _banques.
        /// </summary>
        public int nbBanques()
        {
            return banques.Length;
        }

        public Banque banque(int position)
        {
            // nbBanques runs first and fills _banques, so the direct index below is valid. A
            // position equal to or past the count gives null; for example, with 2 banks, position
            // 2 returns null.
            if (position < nbBanques())
            {
                return _banques[position];
            }
            return null;
        }

        public string collectif
        {
            get
            {
                return dossier.sCollectif;
            }
        }

        /// <summary>
        /// Same lazy pattern as prescripteur, using idFact, but exposed as IACDDossier instead of
        /// Dossier.
        /// </summary>
        public IACDDossier facturation
        {
            get
            {
                if (_facturation == null)
                {
                    if (dossier.idFact > 0)
                    {
                        BRIDATO.DiaClient.Gestion.BRIDATOEnrAdresse facturation = metier.getDossier(dossier.idFact);
                        if (facturation != null)
                        {
                            _facturation = new Dossier(facturation, cnxDia);
                        }
                    }
                }

                return _facturation;
            }
        }

        public string dateEntree
        {
            get
            {
                return dossier.dDateEntree;
            }
        }

        public string dateSortie
        {
            get
            {
                return dossier.dDateSortie;
            }
        }

        public string motifSortie
        {
            get
            {
                return dossier.sMotifSortie;
            }
        }

        public string codeVentilation
        {
            get
            {
                return dossier.sVentcliCode;
            }
        }

        public string codeGroupe
        {
            get
            {
                return dossier.sGrpCode;
            }
        }

        public string codeTitreFact
        {
            get
            {
                return dossier.sCodeTitrefact;
            }
        }

        public string nomFact
        {
            get
            {
                return dossier.sNomfact;
            }
        }

        public string adresse1Fact
        {
            get
            {
                return dossier.sAd1fact;
            }
        }

        public string adresse2Fact
        {
            get
            {
                return dossier.sAd2fact;
            }
        }

        public string adresse3Fact
        {
            get
            {
                return dossier.sAd3fact;
            }
        }

        public string villeFact
        {
            get
            {
                return dossier.sVillefact;
            }
        }

        public string codePostalFact
        {
            get
            {
                return dossier.sCpostalfact;
            }
        }

        /// <summary>
        /// Billing-country loader for the three *PaysFact properties. It uses sCodePaysfact with
        /// the same lookup-then-placeholder rule as getpays, and keeps its own cache separate from
        /// pays.
        /// </summary>
        void getpaysfact()
        {
            if (paysfact == null)
            {
                if (!string.IsNullOrEmpty(dossier.sCodePaysfact))
                {
                    paysfact = metier.getPays(dossier.sCodePaysfact);
                }
            }
            if (paysfact == null)
            {
                paysfact = new BRIDATO.DiaClient.Gestion.BRIDATOEnrPays();
                paysfact.sCode = dossier.sCodePaysfact;
                paysfact.sCodea2 = "";
                paysfact.sLibelle = "";
            }
        }

        public string codePaysFact
        {
            get
            {
                getpaysfact();
                return paysfact.sCode;
            }
        }

        public string codeA2PaysFact
        {
            get
            {
                getpaysfact();
                return paysfact.sCodea2;
            }
        }

        public string libPaysFact
        {
            get
            {
                getpaysfact();
                return paysfact.sLibelle;
            }
        }

        public string numeroTVAFact
        {
            get
            {
                return dossier.sNumtvaFact;
            }
        }

        public string collaborateurCreat
        {
            get
            {
                return dossier.sColCodeCreat;
            }
        }

        public string collaborateurModif
        {
            get
            {
                return dossier.sColCodeModif;
            }
        }

        public string dateCreat
        {
            get
            {
                return dossier.dDateCreat;
            }
        }

        public string dateModif
        {
            get
            {
                return dossier.dDateModif;
            }
        }

        public string regimeImposition
        {
            get
            {
                return dossier.sImposition;
            }
            // The setter only changes the in-memory record; no method in this class saves it. The
            // other setters here, regimeFiscal, typeRegimeFiscal, regimeTva, tenue, depenseRecette
            // and integrationFiscale, behave the same way.
            set
            {
                dossier.sImposition = value;
            }
        }

        public string regimeFiscal
        {
            get
            {
                return dossier.sRegFiscal;
            }
            set
            {
                dossier.sRegFiscal = value;
            }
        }

        public string typeRegimeFiscal
        {
            get
            {
                return dossier.sTypReg;
            }
            set
            {
                dossier.sTypReg = value;

            }
        }

        public string FRP
        {
            get
            {
                return dossier.sFrp;
            }
        }

        public string codeCDI
        {
            get
            {
                return dossier.sCdi;
            }
        }

        public string INSP
        {
            get
            {
                return dossier.sInsp;
            }
        }

        /// <summary>
        /// Parent file for fiscal integration, resolved from idTypeint with the same lazy rule as
        /// prescripteur: a positive id is looked up, a found record is cached, and a missing one is
        /// retried on each read.
        /// </summary>
        public Dossier societeMere
        {
            get
            {
                if (_mereIntegation == null)
                {
                    if (dossier.idTypeint > 0)
                    {
                        BRIDATO.DiaClient.Gestion.BRIDATOEnrAdresse mere = metier.getDossier(dossier.idTypeint);
                        if (mere != null)
                        {
                            _mereIntegation = new Dossier(mere, cnxDia);
                        }
                    }
                }

                return _mereIntegation;
            }
        }

        public bool SSF
        {
            get
            {
                return dossier.bSsf;
            }
        }

        /// <summary>
        /// Same lazy linked-file rule, using idSie.
        /// </summary>
        public Dossier SIE
        {
            get
            {
                if (_SIE == null)
                {
                    if (dossier.idSie > 0)
                    {
                        BRIDATO.DiaClient.Gestion.BRIDATOEnrAdresse SIE = metier.getDossier(dossier.idSie);
                        if (SIE != null)
                        {
                            _SIE = new Dossier(SIE, cnxDia);
                        }
                    }
                }

                return _SIE;
            }
        }

        /// <summary>
        /// Same lazy linked-file rule, using idConseil.
        /// </summary>
        public Dossier Conseil
        {
            get
            {
                if(_Conseil == null)
                {
                    if (dossier.idConseil>0)
                    {
                        BRIDATO.DiaClient.Gestion.BRIDATOEnrAdresse conseil = metier.getDossier(dossier.idConseil);
                        if (conseil != null)
                        {
                            _Conseil = new Dossier(conseil, cnxDia);
                        }
                    }
                }

                return _Conseil;
            }
        }

        /// <summary>
        /// Same lazy linked-file rule, using idOga.
        /// </summary>
        public Dossier OGA
        {
            get
            {
                if (_OGA == null)
                {
                    if (dossier.idOga>0)
                    {
                        BRIDATO.DiaClient.Gestion.BRIDATOEnrAdresse oga = metier.getDossier(dossier.idOga);
                        if (oga != null)
                        {
                            _OGA = new Dossier(oga, cnxDia);
                        }
                    }
                }

                return _OGA;
            }
        }

        public string numeroAdherentOGA
        {
            get
            {
                return dossier.sOgaNumadhr;
            }
        }

        public string anneeOGA
        {
            get
            {
                return dossier.sOgaAnnee;
            }
        }

        public string dateOGA
        {
            get
            {
                return dossier.dOga;
            }
        }

        public string numeroAgrementOGA
        {
            get
            {
                return dossier.sOgaNumagrement;
            }
        }

        public string regimeTva
        {
            get
            {
                return dossier.sTvaReg;
            }
            set
            {
                dossier.sTvaReg = value;
            }
        }

        public string qualite
        {
            get
            {
                return dossier.sQualite;
            }
        }

        public string dateHeureModif
        {
            get
            {
                return dossier.dhDateheureModif;
            }
        }

        public string profession
        {
            get
            {
                return dossier.sProfession;
            }
        }

        public double nombrePart
        {
            get
            {
                return dossier.rMNbpart;
            }
        }

        public string codeINSEE
        {
            get
            {
                return dossier.sInseeCommune;
            }
        }

        public string nomMarital
        {
            get
            {
                return dossier.sNomMarital;
            }
        }

        public string departementNaissance
        {
            get
            {
                return dossier.sDeptnaiss;
            }
        }

        public string communeNaissance
        {
            get
            {
                return dossier.sCommunenaiss;
            }
        }

        public string codeINSEENaissance
        {
            get
            {
                return dossier.sInseeCommunenaiss;
            }
        }

        public string dateNaissance
        {
            get
            {
                return dossier.dDatenaiss;
            }
        }

        /// <summary>
        /// Birth-country loader for the three *PaysNaissance properties, with the same
        /// lookup-then-placeholder rule as getpays, keyed on sPaysnaiss.
        /// </summary>
        void getpaysnaissance()
        {
            if (paysnaissance == null)
            {
                if (!string.IsNullOrEmpty(dossier.sPaysnaiss))
                {
                    paysnaissance = metier.getPays(dossier.sPaysnaiss);
                }
            }
            if (paysnaissance == null)
            {
                paysnaissance = new BRIDATO.DiaClient.Gestion.BRIDATOEnrPays();
                paysnaissance.sCode = dossier.sPaysnaiss;
                paysnaissance.sCodea2 = "";
                paysnaissance.sLibelle = "";
            }
        }

        public string codePaysNaissance
        {
            get
            {
                getpaysnaissance();
                return paysnaissance.sCode;
            }
        }

        public string codeA2PaysNaissance
        {
            get
            {
                getpaysnaissance();
                return paysnaissance.sCodea2;
            }
        }

        public string libPaysNaissance
        {
            get
            {
                getpaysnaissance();
                return paysnaissance.sLibelle;
            }
        }

        public int arretActivite
        {
            get
            {
                return dossier.iArretActivite;
            }
        }

        public Exercice exerciceCourant
        {
            get
            {
                // Only the raw record is cached, and only once it is found. A null result is
                // retried on every read. Each successful read returns a new Exercice wrapper over
                // the same cached record.
                if (courant == null)
                {
                    courant = metier.RecupererExerciceCourant(dossier.idId);
                }

                if (courant == null)
                {
                    return null;
                }
                return new Exercice(courant);
            }
        }

        public string libTitre
        {
            get
            {
                if (dossier.oTitre != null)
                {
                    return dossier.oTitre.sCourt;
                }
                else
                {
                    return "";
                }
            }
        }

        public string libTitreLong
        {
            get
            {
                if (dossier.oTitre != null)
                {
                    return dossier.oTitre.sLong;
                }
                else
                {
                    return "";
                }
            }
        }

        public string libGenre
        {
            get
            {
                if (dossier.oGenre != null)
                {
                    return dossier.oGenre.sLibelle;
                }
                else
                {
                    return "";
                }
            }
        }

        public string typeIntegrationFiscale
        {
            get
            {
                // Maps the stored integer to a one-letter code: 1 gives "N", 2 gives "M", 3 gives
                // "F", and any other value, including 0, gives "". For example, iTypeintFisc 2
                // returns "M".
                switch (dossier.iTypeintFisc)
                {
                    case 1: return "N";
                    case 2: return "M";
                    case 3: return "F";
                    default: return "";
                }
            }
        }

        public string tenue
        {
            get
            {
                return dossier.sTenue;
            }
            set
            {
                dossier.sTenue = value;
            }
        }

        public string depenseRecette
        {
            get
            {
                return dossier.sTresorerie;
            }
            set
            {
                dossier.sTresorerie = value;
            }
        }

        public string integrationFiscale
        {
            get
            {
                return dossier.sIntFiscale;
            }
            set
            {
                dossier.sIntFiscale = value;
            }
        }

        /// <summary>
        /// A value of 0 defers to the société setting and 1 forces true; any other value gives
        /// false. A file with no société defers to false.
        /// </summary>
        public bool isAvac
        {
            get
            {
                if (dossier.iAvac == 0)
                {
                    // Convert.ToBoolean on an integer is true for any non-zero value. So when the
                    // file defers, a société iAvac of 1 or 2 gives true and 0 gives false.
                    return dossier.oSociete != null && Convert.ToBoolean(dossier.oSociete.iAvac);
                }
                else if (dossier.iAvac == 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public string jurCodeInsee
        {
            get
            {
                // A null stored value reads back as "". Since the setter writes straight through,
                // setting null and then reading also gives "".
                if (dossier.sJurCodeInsee != null)
                {
                    return dossier.sJurCodeInsee;
                }
                else
                {
                    return "";
                }
            }

            set
            {
                dossier.sJurCodeInsee = value;
            }
        }

        public BRIDATORelationCorrespondant[] GetCorrespondantsAssocies
        {
            get
            {
                // Relations pointing from this file to correspondents are loaded once, and each is
                // wrapped with the shared connection. getNbRelCorrespondant, getRelCorrespondant
                // and getcorrespondantRelation all build on this cache.
                if (_relationsCorrespondants == null)
                {
                    _relationsCorrespondants = metierRelation.RecupererRelationsAssociesVersCorrespondant(dossier).Select(T => { return new BRIDATORelationCorrespondant(cnxDia, T); }).ToArray();
                }

                return _relationsCorrespondants;
            }
        }

        public int getNbRelCorrespondant
        {
            get
            {
                // When the cache is empty, reading GetCorrespondantsAssocies fills it as a side
                // effect. getRelCorrespondant depends on this to index _relationsCorrespondants
                // safely.
                if (_relationsCorrespondants == null)
                {
                    return GetCorrespondantsAssocies.Length;
                }
                return _relationsCorrespondants.Length;
            }
        }

        public BRIDATORelationCorrespondant getRelCorrespondant(int iPosition)
        {
            // getNbRelCorrespondant runs before the index and fills the cache. A position at or
            // past the count gives null.
            if (iPosition < getNbRelCorrespondant)
            {
                return _relationsCorrespondants[iPosition];
            }
            return null;
        }

        public BRIDATORelationDossier[] GetDossiersAssocies
        {
            get
            {
                // Same caching as GetCorrespondantsAssocies, but for relations that point to other
                // files. getNbRelDossier, getRelDossier and getdossierRelation use it.
                if (_relationsDossiers == null)
                {
                    _relationsDossiers = metierRelation.RecupererRelationsAssociesVersDossier(dossier).Select(T => { return new BRIDATORelationDossier(cnxDia, T); }).ToArray();
                }

                return _relationsDossiers;
            }
        }

        public int getNbRelDossier
        {
            get
            {
                // Fills the relation cache when needed, so getRelDossier can index
                // _relationsDossiers directly afterwards.
                if (_relationsDossiers == null)
                {
                    return GetDossiersAssocies.Length;
                }
                return _relationsDossiers.Length;
            }
        }

        public BRIDATORelationDossier getRelDossier(int iPosition)
        {
            if (iPosition < getNbRelDossier)
            {
                return _relationsDossiers[iPosition];
            }
            return null;
        }

        /// <summary>
        /// An uncached lookup by the given code, independent of this record's own country. An
        /// unmatched code gives "". GetCodePays2 works the same way but returns the two-letter
        /// field.
        /// </summary>
        public string GetLibPays(string CodePays)
        {
            BRIDATO.DiaClient.Gestion.BRIDATOEnrPays Pays = metier.getPays(CodePays);
            if (Pays != null)
            {
                return Pays.sLibelle;
            }
            return "";
        }

        public string GetCodePays2(string CodePays)
        {
            BRIDATO.DiaClient.Gestion.BRIDATOEnrPays Pays = metier.getPays(CodePays);

            if (Pays != null)
            {
                return Pays.sCodea2;
            }
            return "";
        }

        public string GetLibPays2(string CodePays)
        {
            // Same as GetLibPays, except the lookup goes through getPays2 instead of getPays.
            BRIDATO.DiaClient.Gestion.BRIDATOEnrPays Pays = metier.getPays2(CodePays);

            if (Pays != null)
            {
                return Pays.sLibelle;
            }
            return "";
        }

        public bool isSynchroNecessaire(int iProduction)
        {
            // Builds a fresh business helper on the shared connection for each call and asks it
            // about this record's id for the given production number. MajSynchro records the same
            // pair as done.
            return new BRIDATO.DiaClient.Metier.BRIDATOMetierDossier(cnxDia).isSynchroNecessaire(iProduction, dossier.idId);
        }

        public Exercice RecupererExerciceParCode(string ExoCode)
        {
            // Looks up the fiscal year by this record's id and the given code. Nothing is cached,
            // so each call queries again.
            return new Exercice(metier.getExercice(dossier.idId, ExoCode));
        }

        public void MajSynchro(int iProduction)
        {
            new BRIDATO.DiaClient.Metier.BRIDATOMetierDossier(cnxDia).SetSynchroFaite(dossier.idId, iProduction);
        }

        public Correpondant[] getcorrespondants(int casquette)
        {
            // When the record has no correspondents loaded, it is replaced by the copy that
            // getDossier returns for the same id with the extra true argument. Every property that
            // reads dossier afterwards sees that reloaded record, while values already cached in
            // this instance stay as they were.
            if (!dossier.hasCorresps())
            {
                dossier = metier.getDossier(dossier.idId, true);
            }

            // The int casquette is cast straight to the correspondent-type enum. The list is
            // rebuilt on every call and overwrites _correspondant, so a later call with another
            // casquette changes what getCorrespondantPosition sees.
            _correspondant = dossier.getCorresps((BRIDATO.DiaClient.Gestion.BRIDATOEnumTypeCorrespondant)casquette).ToArray().Select(T => { return new Correpondant(T); }).ToArray();

            return _correspondant;
        }

        /// <summary>
        /// Runs the full getcorrespondants load, so it also refreshes _correspondant. That makes it
        /// a valid way to prepare getCorrespondantPosition for the same casquette.
        /// </summary>
        public int getNbCorrespondant(int casquette)
        {
            return getcorrespondants(casquette).Length;
        }

        /// <summary>
        /// Indexes the list left by the last getcorrespondants or getNbCorrespondant call. Before
        /// either has run, or for a position past the end, it returns null.
        /// </summary>
        public Correpondant getCorrespondantPosition(int position)
        {
            if (_correspondant != null)
            {
                if (position < _correspondant.Length)
                {
                    return _correspondant[position];
                }
            }

            return null;

        }

        /// <summary>
        /// Uses the same reload rule as getcorrespondants but does not touch _correspondant. The
        /// (string)null cast selects the string overload of getCorresps. Every entry is wrapped and
        /// then filtered by id; the first match is returned, or null if none matches.
        /// </summary>
        public Correpondant getcorrespondant(string CorId)
        {
            if (!dossier.hasCorresps())
            {
                dossier = metier.getDossier(dossier.idId, true);
            }

            return dossier.getCorresps((string)null).ToArray().Select(T => { return new Correpondant(T); }).Where(T => { return T.id == CorId; }).ToArray().FirstOrDefault();
        }

        public Correpondant getcorrespondantRelation(string CorId)
        {
            // Searches the cached correspondent relations, building a new Correpondant from each
            // relation's correspondent on every call. The first entry whose id equals CorId is
            // returned, or null.
            return GetCorrespondantsAssocies.Select(T => { return new Correpondant(T.relation.oCorrespID); }).Where(T => { return T.id == CorId; }).ToArray().FirstOrDefault();
        }

        public Dossier getdossierRelation(string AdrCode)
        {
            // Wraps each related file as a new Dossier on the shared connection and compares code.
            // The first file whose code equals AdrCode is returned, or null; the wrappers are not
            // cached.
            return GetDossiersAssocies.Select(T => { return new Dossier(T.relation.oAdresseID, cnxDia); }).Where(T => { return T.code == AdrCode; }).ToArray().FirstOrDefault();
        }

        public Correpondant getcorrespondantCivilite(string CorNom, string CorPrenom, string CorNomMarital, string CorDateNaiss)
        {
            // Searches by name, first name, married name and birth date through a fresh
            // correspondent helper. This record's id is not part of the filter. A null result
            // gives null instead of a wrapper.
            BRIDATO.DiaClient.Gestion.BRIDATOFiltreCorresp filtre = new BRIDATO.DiaClient.Gestion.BRIDATOFiltreCorresp();

            filtre.sNom = CorNom;
            filtre.sPrenom = CorPrenom;
            filtre.sNomMarital = CorNomMarital;
            filtre.sDateNaissance = CorDateNaiss;

            BRIDATO.DiaClient.Gestion.BRIDATOEnrCorresp corresp= new BRIDATO.DiaClient.Metier.BRIDATOMetierCorresp(cnxDia).RecupererCorrespondant(filtre);

            if (corresp != null)
            {
                return new Correpondant(corresp);
            }

            return null;
        }

        public string nif
        {
            get
            {
                return dossier.sNif;
            }
        }

        public int typeAssujettiUnique
        {
            get
            {
                return dossier.iTvaGroupe;
            }
        }

        public string numTvaIntraAssujettiUnique
        {
            get
            {
                return dossier.sNumTvaGroupe;
            }
        }

        public bool sortieAssujettiUnique
        {
            get
            {
                // True only when iTvaGroupe is 1 and the exit flag is set. With iTvaGroupe 2, for
                // example, it returns false whatever the flag holds.
                return dossier.iTvaGroupe == 1 && dossier.bSortieTvaGroupe;
            }
        }

        /// <summary>
        /// The linked file is resolved only when iTvaGroupe is 1 and the id is positive. A new
        /// Dossier is built on every read with no caching; a file the lookup does not find gives null.
        /// </summary>
        public Dossier dossierAssujettiUnique
        {
            get
            {
                if (dossier.idAssujettiTvaGroupe > 0 && dossier.iTvaGroupe == 1)
                {
                    BRIDATO.DiaClient.Gestion.BRIDATOEnrAdresse assujetti = metier.getDossier(dossier.idAssujettiTvaGroupe);
                    if (assujetti != null)
                        return new Dossier(assujetti, cnxDia);
                }
                return null;
            }
        }

        public string regimeTvaAssujettiUnique
        {
            get
            {
                // Only iTvaGroupe 2 yields a value here; every other value gives "".
                // formeJuridiqueAssujettiUnique follows the same rule.
                if(dossier.iTvaGroupe==2)
                    return "EM";
                return "";
            }
        }

        public string formeJuridiqueAssujettiUnique
        {
            get
            {
                if (dossier.iTvaGroupe == 2)
                    return "2800";
                return "";
            }
        }

        public string[] RecupererExoCodeDossier(string date)
        {
            // The argument is parsed before the null check, so a null or non-numeric string throws
            // from long.Parse. The same applies to each fiscal year's start and end values below.
            long dateFinDossier = long.Parse(date);

            if (dossier != null)
            {
                // Keeps the codes of every fiscal year whose numeric start is at most the given
                // value and whose end is at least it, with both bounds inclusive. With start 100,
                // end 200 and an argument of 150 or 200, that year's code is returned; with 201 it
                // is not. Several overlapping years can all be returned.
                return metier.getExercicesDossier(dossier.idId).Where(W => long.Parse(W.dDateDeb) <= dateFinDossier && long.Parse(W.dDateFin) >= dateFinDossier).Select(W => W.sCode).ToArray();
            }
            return null;
        }
    }
}

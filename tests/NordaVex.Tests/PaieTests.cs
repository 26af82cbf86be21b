/*
 * Integration tests for the payroll connection classes: BRIDATOPaie, DiaBRIDATOPaie,
 * BRIDATOPaieTeledeclaration and BRIDATOPaieTransfertCompta. Each test gets a fresh test database
 * with dossier PAIE1 under cabinet CAB1 and an authorization for the test user. It also gets its
 * own temporary directory. Helpers seed payroll bases, parameters, GED documents with criteria,
 * files and a hand-built xlsx workbook. Connecte opens and registers a connection so Dispose can
 * close it. Tests then assert on return values, database rows and ErrMsg or ErrMsgComplet.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using MySqlConnector;
using NordaVex.APINetEntrprise;
using NordaVex.BRIDATOPaie;
using NordaVex.BRIDATOPaie.LienCompta;
using NordaVex.Ged;
using NordaVex.Paie;
using Xunit;

namespace NordaVex.Tests
{
    public class PaieTests : IDisposable
    {
        private readonly BaseDeTest db = new BaseDeTest();
        /// <summary>
        /// Unique temporary directory per test instance (Guid in "N" format, no dashes); written
        /// files go here and it is deleted recursively in Dispose.
        /// </summary>
        private readonly string rep = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "nvx_paie_" + Guid.NewGuid().ToString("N"))).FullName;
        /// <summary>
        /// Every connection created through Connecte is recorded here, so Dispose disconnects it
        /// even when an assertion stops the test midway.
        /// </summary>
        private readonly List<BRIDATOPaieConnexion> connexions = new List<BRIDATOPaieConnexion>();
        /// <summary>
        /// Id of dossier PAIE1, used as idAdr in every seeded row that belongs to the current
        /// dossier.
        /// </summary>
        private readonly long adr;

        public PaieTests()
        {
            adr = db.Dossier("PAIE1", "Dossier paie", "CAB1", "12345678900011");
            db.Exec("INSERT IGNORE INTO autorisation (sColCode, sSocCode) VALUES (@p0, 'CAB1')", BaseDeTest.Utilisateur.ToUpper());
        }

        public void Dispose()
        {
            // Disconnects all connections first, then drops the database, then removes the
            // temporary files.
            connexions.ForEach(c => c.Deconnecter());
            db.Dispose();
            Directory.Delete(rep, true);
        }

        /// <summary>
        /// The new() constraint lets one helper build any connection subclass. It connects with
        /// environment ENV1 and selects the dossier, failing the test at once with ErrMsg if either
        /// step fails.
        /// </summary>
        private T Connecte<T>(string dossier = "PAIE1") where T : BRIDATOPaieConnexion, new()
        {
            var c = new T();
            connexions.Add(c);
            Assert.True(c.Connecter(BaseDeTest.Serveur, db.Nom, BaseDeTest.Utilisateur, BaseDeTest.MotDePasse, "ENV1"));
            Assert.True(c.SetCodeDossier(dossier), c.ErrMsg);
            return c;
        }

        /// <summary>
        /// Version 4 is the value CreeMajBaseBRIDATOPaie is seen to write below; isWebUser fails
        /// without this row.
        /// </summary>
        private void BasePaie(string periode = "202401") => db.Exec("INSERT INTO paie_dossier (idAdr, sPeriode, iVersion) VALUES (@p0, @p1, 4)", adr, periode);

        /// <summary>
        /// The value is stored as text, so node ids can be passed as integers.
        /// </summary>
        private void Parametre(string section, string cle, object valeur) =>
            db.Exec("INSERT INTO parametre (sSection, sCle, sValeur) VALUES (@p0, @p1, @p2)", section, cle, valeur.ToString());

        /// <summary>A GED document of a dossier in a plan node, with its criteria; gives back its DAA id.</summary>
        private long Document(long adrId, long arboged, string nom, params (string code, string valeur)[] criteres)
        {
            // The document row comes first; the next insert attaches its file content (the name's
            // UTF-8 bytes) through LAST_INSERT_ID of this insert.
            db.Exec("INSERT INTO document (sNom) VALUES (@p0)", nom);
            db.Exec("INSERT INTO doc_fichier (idDoc, sExtension, bCrypte, bContenu) VALUES (LAST_INSERT_ID(), '.xml', 0, @p0)", Encoding.UTF8.GetBytes(nom));
            // MAX(idId) picks the document just inserted. The placement's own auto id, read next,
            // is the DAA id the method returns.
            db.Exec("INSERT INTO doc_arbo_adr (idAdr, idArboged, oDocument) SELECT @p0, @p1, MAX(idId) FROM document", adrId, arboged);
            long daa = Convert.ToInt64(db.Valeur("SELECT LAST_INSERT_ID()"));
            foreach (var (code, valeur) in criteres)
            {
                // INSERT IGNORE lets several documents share one criterion code; the code doubles
                // as its label.
                db.Exec("INSERT IGNORE INTO critged (sCode, sLibelle) VALUES (@p0, @p0)", code);
                db.Exec("INSERT INTO doc_crit (oDoc_arbo_adr, oCritged, sValeur) VALUES (@p0, @p1, @p2)", daa, code, valeur);
            }
            return daa;
        }

        private string Fichier(string nom, string contenu)
        {
            // Returns the full path so tests can hand it straight to the methods under test.
            string f = Path.Combine(rep, nom);
            File.WriteAllText(f, contenu);
            return f;
        }

        #region BRIDATOPaie

        [Fact]
        public void BRIDATOPaie_dit_si_un_employe_a_acces_a_iPaieWeb()
        {
            // Without a payroll base the employee lookup fails with a connection error, as the
            // next test shows.
            BasePaie();
            db.Exec("INSERT INTO paie_employe (idAdr, sCodePaie, bWebUser) VALUES (@p0, 'E1', 1), (@p0, 'E2', 0)", adr);
            var paie = new NordaVex.Paie.BRIDATOPaie();
            Assert.True(paie.Connect(BaseDeTest.Utilisateur, BaseDeTest.MotDePasse, BaseDeTest.Serveur, db.Nom), paie.errmsg);
            Assert.True(paie.SetCodeDossier("PAIE1"), paie.errmsg);

            // E1 is a web user and E2 is not, yet both calls leave errmsg empty; only the unknown
            // E9 sets the error, so false alone does not mean failure.
            Assert.True(paie.isWebUser("E1"));
            Assert.False(paie.isWebUser("E2"));
            Assert.Equal("", paie.errmsg);
            Assert.False(paie.isWebUser("E9"));
            Assert.Equal("Erreur de la recuperation des informations employé", paie.errmsg);
            paie.Deconnect();
        }

        [Fact]
        public void BRIDATOPaie_refuse_une_base_trop_ancienne_un_dossier_inconnu_ou_sans_base_paie()
        {
            var paie = new NordaVex.Paie.BRIDATOPaie();
            // NIVEAU 500 is refused and 501 accepted, so the minimum level lies between the two.
            db.Exec("UPDATE parametre SET sValeur='500' WHERE sSection='DIACLIENT' AND sCle='NIVEAU'");
            Assert.False(paie.Connect(BaseDeTest.Utilisateur, BaseDeTest.MotDePasse, BaseDeTest.Serveur, db.Nom));
            Assert.Equal("La version de DiaClient installée n'est pas compatible. Version 11.000 Minimum", paie.errmsg);

            db.Exec("UPDATE parametre SET sValeur='501' WHERE sSection='DIACLIENT' AND sCle='NIVEAU'");
            Assert.True(paie.Connect(BaseDeTest.Utilisateur, BaseDeTest.MotDePasse, BaseDeTest.Serveur, db.Nom), paie.errmsg);
            // Calling isWebUser before any dossier is selected fails with its own message.
            Assert.False(paie.isWebUser("E1"));
            Assert.Equal("Code adresse inexistant", paie.errmsg);
            Assert.False(paie.SetCodeDossier("INCONNU"));
            Assert.Equal("Erreur lors de la récupération du adresse", paie.errmsg);
            // PAIE1 exists, so selection succeeds, but it has no paie_dossier row, so the employee
            // lookup fails.
            Assert.True(paie.SetCodeDossier("PAIE1"));
            Assert.False(paie.isWebUser("E1"));
            Assert.Equal("Erreur lors de la connexion au dossier de Paie", paie.errmsg);
            paie.Deconnect();
        }

        #endregion

        #region DiaBRIDATOPaie

        [Fact]
        public void RecupererParametres_donne_les_serveurs_et_le_service_de_calcul_du_cabinet()
        {
            // The cabinet points to environment ENVP. Both the server names and the calculation
            // service row are keyed by that same code.
            db.Exec("UPDATE societe SET sEnvProdpaie='ENVP' WHERE sCode='CAB1'");
            db.Exec("INSERT INTO environnement (sCode, sSrvdataAcdpaie, sSrvcommunAcdpaie) VALUES ('ENVP', 'srv-donnees', 'srv-communs')");
            db.Exec("INSERT INTO servicebridatopaiecalcul (sCode, Serveur, Version, VersionParametrage) VALUES ('ENVP', 'http://calcul', '4.2', '2024.1')");
            var dia = Connecte<DiaBRIDATOPaie>();

            BRIDATOPaieParametres p = dia.RecupererParametres("CAB1");
            Assert.Equal(new[] { "srv-donnees", "srv-communs", "http://calcul", "4.2", "2024.1" },
                new[] { p.AdresseServeurDossiers, p.AdresseServeurCommuns, p.AdresseServiceCalcul, p.VersionService, p.VersionParametrage });
        }

        [Fact]
        public void RecupererProfilAcces_donne_le_profil_AUCUN_ou_une_erreur()
        {
            // PAIE2 has no profile row, so the expected answer is AUCUN rather than an error.
            db.Dossier("PAIE2", "Sans profil");
            db.Exec("INSERT INTO paie_profil_dossier (idAdr, sLibelle) VALUES (@p0, 'Gestionnaire de paie')", adr);
            var dia = Connecte<DiaBRIDATOPaie>();

            Assert.Equal("Gestionnaire de paie", dia.RecupererProfilAcces("PAIE1"));
            Assert.Equal("AUCUN", dia.RecupererProfilAcces("PAIE2"));
            // An unknown dossier gives an empty string plus an error, and so does an instance that
            // never connected.
            Assert.Equal("", dia.RecupererProfilAcces("INCONNU"));
            Assert.Equal("Erreur lors de la récupération du profil d'accès du adresse", dia.ErrMsg);
            Assert.Equal("", new DiaBRIDATOPaie().RecupererProfilAcces("PAIE1"));
        }

        [Fact]
        public void CreeMajBaseBRIDATOPaie_cree_la_base_avec_sa_periode_puis_la_met_a_jour()
        {
            var dia = Connecte<DiaBRIDATOPaie>();
            // With no existing base, an empty period cannot create one.
            Assert.False(dia.CreeMajBaseBRIDATOPaie(""));
            Assert.Equal("Erreur lors de la création ou de la mise à jour de la base paie_dossier", dia.ErrMsg);

            Assert.True(dia.CreeMajBaseBRIDATOPaie("202403"), dia.ErrMsgComplet);
            // Lowering the version shows that the second call updates the existing row.
            db.Exec("UPDATE paie_dossier SET iVersion=2");
            Assert.True(dia.CreeMajBaseBRIDATOPaie(""), dia.ErrMsgComplet);
            // The period given at creation survives the empty-period update, and the version goes
            // back from 2 to 4.
            Assert.Equal("202403/4", db.Valeur("SELECT CONCAT(sPeriode, '/', iVersion) FROM paie_dossier WHERE idAdr=@p0", adr));
        }

        [Fact]
        public void IsOptionBRIDATOPaieDisponible_refuse_toujours_l_option_sous_licence()
        {
            // Even with the licence parameter set, the option is reported unavailable.
            Parametre("LICENCE", "PAIE_V4", "1");
            Assert.False(Connecte<DiaBRIDATOPaie>().IsOptionBRIDATOPaieDisponible());
        }

        [Fact]
        public void Recherche_GED_par_criteres_du_dossier_courant()
        {
            long autre = db.Dossier("AUTRE", "Autre dossier");
            // Two contracts and a bulletin in PAIE1, plus a contract in another dossier. The
            // search must return only the CONTRAT documents of the current dossier.
            long d1 = Document(adr, 1, "contrat 12", ("TYPEDOC", "CONTRAT"), ("CTTACDPAIE", "12"));
            long d2 = Document(adr, 1, "contrat 0", ("TYPEDOC", "CONTRAT"), ("CTTACDPAIE", "0"));
            Document(adr, 1, "bulletin", ("TYPEDOC", "BULLETIN"), ("CTTACDPAIE", "12"));
            Document(autre, 1, "autre contrat", ("TYPEDOC", "CONTRAT"), ("CTTACDPAIE", "99"));
            var dia = Connecte<DiaBRIDATOPaie>();
            var filtre = new BRIDATOFiltreCritere();
            // The criterion code is given in lowercase yet matches TYPEDOC, so codes are matched
            // without regard to case.
            filtre.AjouterCritere("typedoc", "CONTRAT");

            // CTTACDPAIE values of the matching documents come back in insertion order.
            Assert.Equal(new[] { "12", "0" }, dia.GetDocumentsCritereCTTACDPAIE(filtre));
            Assert.Equal(new[] { d1.ToString() }, dia.GetDocumentDaaIdAvecCritereCTTACDPAIE(filtre, 12));
            // Without a contract number, the search matches the document whose CTTACDPAIE is "0".
            Assert.Equal(new[] { d2.ToString() }, dia.GetDocumentDaaIdAvecCritereCTTACDPAIE(filtre));

            // An empty filter returns null rather than an empty array and sets an error.
            Assert.Null(dia.GetDocumentsCritereCTTACDPAIE(new BRIDATOFiltreCritere()));
            Assert.Equal("Erreur le tableau de critères est vide", dia.ErrMsg);
        }

        [Fact]
        public void Les_DSN_passent_du_dossier_a_deposer_a_l_historique_et_reviennent()
        {
            Parametre("GED_PAIE", "ARBOGED_RECEPTIONS", 11);
            Parametre("GED_PAIE", "ARBOGED_DSN_A_DEPOSER", 12);
            Parametre("GED_PAIE", "ARBOGED_DSN_HISTO_DEPOT", 13);
            // Document ancienne already sits in the history node; the other two are in the
            // to-deposit node with DSN ids 5 and 6.
            long ancienne = Document(adr, 13, "dsn 5 ancienne", ("DSN_ID", "5"));
            long dsn5 = Document(adr, 12, "dsn 5", ("DSN_ID", "5"));
            long dsn6 = Document(adr, 12, "dsn 6", ("DSN_ID", "6"));
            var dia = Connecte<DiaBRIDATOPaie>();
            Assert.Equal(new[] { "11", "12", "13" }, new[] { dia.RecupererArbogedidRetoursCRMs(), dia.RecupererArbogedIdDSNADeposer(), dia.RecupererArbogedIdDSNHistoDepot() });
            // Local helper giving the GED node a placement currently sits in.
            string Dossier(long daa) => db.Valeur("SELECT idArboged FROM doc_arbo_adr WHERE idId=@p0", daa).ToString();

            // Only DSN 5 moves to history; DSN 6 stays in node 12.
            dia.DeplacerFichierDsnDansHistoDepot(5);
            Assert.Equal(new[] { "13", "12", "13" }, new[] { Dossier(dsn5), Dossier(dsn6), Dossier(ancienne) });

            // The move back returns dsn5 to node 12, while the older DSN 5 document that started
            // in history stays there.
            dia.DeplacerFichierDsnDansDepot(5);
            Assert.Equal(new[] { "12", "13" }, new[] { Dossier(dsn5), Dossier(ancienne) });
        }

        [Fact]
        public void Les_modeles_de_paie_sont_des_documents_GED_par_dossier_cabinet_et_contrat()
        {
            Parametre("GED_PAIE", "ARBOGED_MODELES", 20);
            long cabinet = db.Dossier("MODELES", "Modèles du cabinet");
            var dia = Connecte<DiaBRIDATOPaie>();
            string cdi = DiaBRIDATOPaie.ModeleContratDureeInderTempsPlein;
            // No model has been saved yet, so the lookup returns null.
            Assert.Null(dia.RecupererModeleDossier(cdi, DiaBRIDATOPaie.PaieModeleDossier));

            dia.SauverModeleDossier(cdi, Fichier("cdi_dossier.docx", "v1"), DiaBRIDATOPaie.PaieModeleDossier);
            // A second save of the same dossier model replaces the first; the row count checked at
            // the end shows no new placement is added.
            dia.SauverModeleDossier(cdi, Fichier("cdi_dossier_v2.docx", "v2"), DiaBRIDATOPaie.PaieModeleDossier);
            dia.SauverModeleContrat(cdi, Fichier("cdi_contrat.docx", "c7"), 7, DiaBRIDATOPaie.PaieModeleDossier);
            dia.SauverModeleCabinet((int)cabinet, cdi, Fichier("cdi_cabinet.docx", "cab"), DiaBRIDATOPaie.PaieModeleCabinet);

            // The returned model carries the name without extension, the models node and the
            // criteria MODELE, TYPEMODELE=DOSSIER and CTTACDPAIE=0.
            BRIDATODocument modele = dia.RecupererModeleDossier(cdi, DiaBRIDATOPaie.PaieModeleDossier);
            Assert.Equal("cdi_dossier_v2", modele.DocNom);
            Assert.Equal("20", modele.ArbogedId);
            Assert.Equal(new[] { "MODELE=" + cdi, "TYPEMODELE=DOSSIER", "CTTACDPAIE=0" }, modele.criteres.Select(c => c.Code + "=" + c.Valeur));
            // Reads the stored bytes through the DAA id to confirm the content is that of the
            // second save.
            Assert.Equal("v2", Encoding.UTF8.GetString((byte[])db.Valeur("SELECT f.bContenu FROM doc_fichier f JOIN doc_arbo_adr a ON a.oDocument=f.idDoc WHERE a.idId=@p0", modele.DaaId)));
            Assert.Equal("cdi_contrat", dia.RecupererModeleContrat(cdi, 7, DiaBRIDATOPaie.PaieModeleDossier).DocNom);
            Assert.Equal("cdi_cabinet", dia.RecupererModeleCabinet((int)cabinet, cdi, DiaBRIDATOPaie.PaieModeleCabinet).DocNom);
            // The model type is part of the lookup: a dossier model is not found when asked for as
            // a cabinet model.
            Assert.Null(dia.RecupererModeleDossier(cdi, DiaBRIDATOPaie.PaieModeleCabinet));
            // Three placements: the dossier model, the model for contract 7 and the cabinet model.
            Assert.Equal(3L, db.Valeur("SELECT COUNT(*) FROM doc_arbo_adr"));
        }

        [Fact]
        public void Oppus_valide_un_jeton_et_classe_les_documents_de_l_etablissement()
        {
            // One token expires an hour from now and one expired an hour ago, so validity depends
            // on the expiry time.
            db.Exec("INSERT INTO oppus_jeton (sJeton, dhExpiration) VALUES ('valide', NOW() + INTERVAL 1 HOUR), ('expire', NOW() - INTERVAL 1 HOUR)");
            db.Exec("INSERT INTO oppus_document (iEtabId, sNom, bContenu) VALUES (3, 'a.pdf', 'A'), (3, 'b.pdf', 'B'), (4, 'c.pdf', 'C')");
            var dia = Connecte<DiaBRIDATOPaie>();

            Assert.True(dia.ValiderTokenAsync("valide"));
            Assert.False(dia.ValiderTokenAsync("expire"));
            Assert.False(dia.ValiderTokenAsync("inconnu"));
            // Only establishment 3's documents are returned, joined by ";", and both are filed for
            // the current dossier in node 40.
            Assert.Equal("a.pdf;b.pdf", dia.TelechargerDocumentsEtabOppus(3, 40));
            Assert.Equal(2L, db.Valeur("SELECT COUNT(*) FROM doc_arbo_adr WHERE idAdr=@p0 AND idArboged=40", adr));
        }

        [Fact]
        public void RecupererFichierStructDalBasePaie_lit_le_fichier_de_structure()
        {
            // Writes the file into the directory that is then passed with the file name.
            Fichier("desc.dal", "TABLE salarie");
            Assert.Equal("TABLE salarie", Connecte<DiaBRIDATOPaie>().RecupererFichierStructDalBasePaie(rep, "desc.dal"));
        }

        [Fact]
        public void SupprimerConnexionsEnAttente_ferme_les_connexions_du_pool()
        {
            // Pooling is on, so closing the connection returns it to the pool and the server
            // session stays open, as the count of 1 checks.
            var cs = new MySqlConnectionStringBuilder { Server = BaseDeTest.Serveur, UserID = BaseDeTest.Utilisateur, Password = BaseDeTest.MotDePasse, Database = db.Nom, Pooling = true };
            long id;
            using (var c = new MySqlConnection(cs.ConnectionString))
            {
                c.Open();
                id = Convert.ToInt64(new MySqlCommand("SELECT CONNECTION_ID()", c).ExecuteScalar());
            }
            string sql = "SELECT COUNT(*) FROM information_schema.PROCESSLIST WHERE ID=@p0";
            Assert.Equal(1L, db.Valeur(sql, id));

            Connecte<DiaBRIDATOPaie>().SupprimerConnexionsEnAttente();
            // Polls up to 20 times at 100 ms, about 2 seconds, for the server to drop the pooled
            // session after the pool is cleared.
            for (int i = 0; i < 20 && Convert.ToInt64(db.Valeur(sql, id)) > 0; i++) System.Threading.Thread.Sleep(100);
            Assert.Equal(0L, db.Valeur(sql, id));
        }

        #endregion

        #region BRIDATOPaieTeledeclaration

        private void Declarant()
        {
            // Creates a declarant in the test Net-entreprise service and stores its credentials as
            // NETENTREPRISE parameters. It then deposits a DSN through the API and records it as
            // DSN 5 with the flux id from the receipt's id element.
            string siret = NetEntrepriseDeTest.NouveauDeclarant();
            Parametre("NETENTREPRISE", "SIRET", siret);
            Parametre("NETENTREPRISE", "NOM", "DUPONT");
            Parametre("NETENTREPRISE", "PRENOM", "Jean");
            Parametre("NETENTREPRISE", "MOTDEPASSE", "secret");
            Parametre("GED_PAIE", "ARBOGED_RECEPTIONS", 11);
            var api = new BridatoApiNetEntreprise();
            api.SetServeurProd(true);
            api.SetRegimeGeneral(true);
            Assert.True(api.DeposeDSN(siret, "DUPONT", "Jean", "secret", Fichier("dsn.txt", "DSN"), rep, out string recu), api.GetErrMsgComplet());
            db.Exec("INSERT INTO dsn_dsn (idId, idAdr, sIdFlux) VALUES (5, @p0, @p1)", adr, System.Xml.Linq.XElement.Load(recu).Element("id").Value);
        }

        /// <summary>
        /// Reads the content of the document with that name filed in the receipts node 11 of the
        /// dossier.
        /// </summary>
        private string Recu(string nom) => Encoding.UTF8.GetString((byte[])db.Valeur(
            "SELECT f.bContenu FROM doc_fichier f JOIN document d ON d.idId=f.idDoc JOIN doc_arbo_adr a ON a.oDocument=d.idId WHERE a.idAdr=@p0 AND a.idArboged=11 AND d.sNom=@p1", adr, nom));

        [Fact]
        public void TelechargerCrmsDsn_classe_les_comptes_rendus_de_la_DSN_dans_la_GED()
        {
            Declarant();
            var tele = Connecte<BRIDATOPaieTeledeclaration>();

            // The downloaded report is named after the DSN and carries the stored flux id. It is
            // tagged with a single DSN_ID criterion.
            Assert.True(tele.TelechargerCrmsDsn(5), tele.ErrMsgComplet);
            string flux = db.Valeur("SELECT sIdFlux FROM dsn_dsn WHERE idId=5").ToString();
            Assert.Equal(flux, System.Xml.Linq.XElement.Parse(Recu("CRM DSN 5")).Attribute("flux").Value);
            Assert.Equal(1L, db.Valeur("SELECT COUNT(*) FROM doc_crit WHERE oCritged='DSN_ID' AND sValeur='5'"));

            // ErrMsg holds the short message while ErrMsgComplet holds the detail naming the
            // missing DSN.
            Assert.False(tele.TelechargerCrmsDsn(99));
            Assert.Equal("Echec de téléchargement des comptes rendus.", tele.ErrMsg);
            Assert.Contains("DSN 99 inexistante", tele.ErrMsgComplet);
        }

        [Fact]
        public void TelechargerCrmsDsnParDate_classe_les_comptes_rendus_de_la_periode()
        {
            Declarant();
            var tele = Connecte<BRIDATOPaieTeledeclaration>();

            // Dates are passed as yyyyMMdd. The stored document name and the fin attribute use
            // dashes, so the dashes are stripped for the call.
            string jour = DateTime.Today.ToString("yyyy-MM-dd");
            Assert.True(tele.TelechargerCrmsDsnParDate("20240101", jour.Replace("-", "")), tele.ErrMsgComplet);
            var liste = System.Xml.Linq.XElement.Parse(Recu("CRM 2024-01-01 " + jour));
            Assert.Equal(jour, liste.Attribute("fin").Value);
            // The range up to today includes the single deposit made by Declarant.
            Assert.Single(liste.Elements("retour"));
            Assert.True(tele.TelechargerCrmsDsnParDate("20240101", "20240331"), tele.ErrMsgComplet);
            // A range ending before the deposit still files a document, but with no retour
            // element.
            Assert.Empty(System.Xml.Linq.XElement.Parse(Recu("CRM 2024-01-01 2024-03-31")).Elements("retour"));
            Assert.True(tele.TelechargerCrmsDsnParDate("20240101", ""), tele.ErrMsgComplet);
            // An empty end date gives a name with no end and an empty fin attribute.
            Assert.Equal("", System.Xml.Linq.XElement.Parse(Recu("CRM 2024-01-01")).Attribute("fin").Value);
        }

        [Fact]
        public void Annuler_attend_la_fin_de_la_tache()
        {
            // The form is driven by the helper, which clicks buttonAnnuler on it.
            var fp = new FormProgressionPaie(true);
            int retour = 0;
            BaseDeTest.Piloter<FormProgressionPaie>(() => retour = fp.FaireUneTache(System.Threading.Tasks.Task.Run(async () =>
            {
                // The task swallows its own cancellation and still takes 300 ms more to return 7.
                // Getting 7 back shows FaireUneTache waited for the task to end after the cancel.
                try { await System.Threading.Tasks.Task.Delay(10000, fp.Cancellation.Token); } catch (OperationCanceledException) { }
                await System.Threading.Tasks.Task.Delay(300);
                return 7;
            })), f => BaseDeTest.Champ<System.Windows.Forms.Button>(f, "buttonAnnuler").PerformClick());
            Assert.Equal(7, retour);
        }

        /// <summary>A one-sheet xlsx file whose cells are given row by row (numbers as numbers).</summary>
        private string Classeur(params object[][] lignes)
        {
            // Always the same file name, so a second call in one test overwrites the first
            // workbook.
            string f = Path.Combine(rep, "taux.xlsx");
            string ns = "http://schemas.openxmlformats.org/";
            // Strings become inline string cells; any other value is written as a number in
            // invariant culture, e.g. 7.5 gives "7.5" whatever the current culture.
            string Cellule(object v) => v is string s ? "<c t=\"inlineStr\"><is><t>" + s + "</t></is></c>"
                : "<c><v>" + Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture) + "</v></c>";
            var parties = new Dictionary<string, string>
            {
                ["[Content_Types].xml"] = "<Types xmlns=\"" + ns + "package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/>"
                    + "<Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/>"
                    + "<Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>",
                ["_rels/.rels"] = "<Relationships xmlns=\"" + ns + "package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"" + ns
                    + "officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>",
                ["xl/workbook.xml"] = "<workbook xmlns=\"" + ns + "spreadsheetml/2006/main\" xmlns:r=\"" + ns + "officeDocument/2006/relationships\"><sheets><sheet name=\"Taux\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>",
                ["xl/_rels/workbook.xml.rels"] = "<Relationships xmlns=\"" + ns + "package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"" + ns
                    + "officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>",
                ["xl/worksheets/sheet1.xml"] = "<worksheet xmlns=\"" + ns + "spreadsheetml/2006/main\"><sheetData>"
                    + string.Concat(lignes.Select(l => "<row>" + string.Concat(l.Select(Cellule)) + "</row>")) + "</sheetData></worksheet>",
            };
            // Each part becomes one zip entry. The writer is disposed before the next entry is
            // created, since a ZipArchive in Create mode allows only one open entry at a time.
            using (var zip = new ZipArchive(File.Create(f), ZipArchiveMode.Create))
            {
                foreach (var p in parties)
                    using (var w = new StreamWriter(zip.CreateEntry(p.Key).Open())) w.Write(p.Value);
            }
            return f;
        }

        [Fact]
        public void ImporterTauxPas_remplace_les_taux_de_la_periode_en_cours()
        {
            BasePaie("202405");
            // An earlier rate for the same period, which the import must remove.
            db.Exec("INSERT INTO paie_taux_pas (idAdr, sPeriode, sNir, rTaux) VALUES (@p0, '202405', '100000000000000', 1)", adr);
            var tele = Connecte<BRIDATOPaieTeledeclaration>();

            // The first row is a header. One rate is numeric and the other a comma-decimal string,
            // and both must come out as numbers.
            Assert.True(tele.ImporterTauxPas(Classeur(new object[] { "NIR", "Taux" }, new object[] { "185057512345678", 7.5 }, new object[] { "285057512345679", "0,9" })), tele.ErrMsgComplet);
            var taux = db.Cnx.Select("SELECT sNir, rTaux FROM paie_taux_pas WHERE idAdr=@p0 AND sPeriode='202405' ORDER BY sNir", adr).Rows.Cast<System.Data.DataRow>()
                .Select(r => r[0] + "=" + ((decimal)r[1]).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture));
            // Only the two imported rates remain; the earlier row is gone and "0,9" became 0.9.
            Assert.Equal(new[] { "185057512345678=7.5", "285057512345679=0.9" }, taux);

            // A file that is not a workbook makes the import fail with the short message in
            // ErrMsg.
            Assert.False(tele.ImporterTauxPas(Fichier("taux.txt", "pas un classeur")));
            Assert.Equal("Echec d'importation des taux.", tele.ErrMsg);
        }

        #endregion

        #region BRIDATOPaieTransfertCompta

        private BRIDATOPaieTransfertCompta Compta()
        {
            // Stores the test login as SYSTEME parameters before any transfer runs.
            Parametre("SYSTEME", "UTILISATEUR", BaseDeTest.Utilisateur);
            Parametre("SYSTEME", "MOTDEPASSE", BaseDeTest.MotDePasse);
            // Establishment 1 has OD rows: salaries (type 1) over three months and charges (type
            // 2) in the first month. Establishment 2 has none, so it yields no entry.
            db.Exec("INSERT INTO paie_etablissement (idId, idAdr, sMatricule, sJournalOD, sJournalBanque, sCompteBanque) VALUES (1, @p0, 'M001', 'OD', 'BQ', '512000'), (2, @p0, 'M002', 'OD', 'BQ', '512100')", adr);
            db.Exec("INSERT INTO paie_od (iEtabId, dDate, iType, sCompte, sLibelleCompte, rDebit, rCredit, sLibelle) VALUES "
                + "(1, '2024-01-31', 1, '641', 'Salaires', 1000, 0, 'Salaires janvier'), (1, '2024-01-31', 1, '421', 'Rémunérations dues', 0, 1000, 'Salaires janvier'),"
                + "(1, '2024-02-29', 1, '641', 'Salaires', 500, 0, 'Salaires février'), (1, '2024-02-29', 1, '421', 'Rémunérations dues', 0, 500, 'Salaires février'),"
                + "(1, '2024-01-31', 2, '645', 'Charges', 300, 0, 'Charges janvier'), (1, '2024-03-31', 1, '641', 'Salaires', 700, 0, 'Salaires mars')");
            db.Exec("INSERT INTO paie_salarie (idId, iEtabId, sNom, sCompte) VALUES (10, 1, 'Dupont', '421DUP'), (11, 1, 'Martin', '421MAR')");
            return Connecte<BRIDATOPaieTransfertCompta>();
        }

        /// <summary>
        /// Formats each line as account:debit/credit@day, joined by spaces, for a compact
        /// comparison.
        /// </summary>
        private static string Lignes(BRIDATOPaieEcritureCT e) => string.Join(" ", Enumerable.Range(0, e.NombreDeLignes).Select(e.LireLigne)
            .Select(l => l.CompteCode + ":" + l.Debit + "/" + l.Credit + "@" + l.Jour));

        [Fact]
        public void RecupererLongueurDeCompteCompta_lit_la_comptabilite_du_dossier()
        {
            var compta = Connecte<BRIDATOPaieTransfertCompta>();
            // Without a compta_dossier row the method returns -1 and records the reason.
            Assert.Equal(-1, compta.RecupererLongueurDeCompteCompta());
            Assert.Contains("Le dossier n'a pas de comptabilité", compta.ErrMsgComplet);
            db.Exec("INSERT INTO compta_dossier (idAdr, iLongueurCompte) VALUES (@p0, 8)", adr);
            Assert.Equal(8, compta.RecupererLongueurDeCompteCompta());
        }

        [Fact]
        public void TransfererEcrituresDeCompta_envoie_les_OD_des_etablissements_en_comptabilite()
        {
            var compta = Compta();
            // Salary ODs over the first two months; establishment 1 yields one entry per month and
            // establishment 2 none.
            Assert.Equal(2, compta.TransfererEcrituresDeCompta(new[] { 1, 2 }, "20240101", "20240229", BRIDATOPaieTransfertCompta.TypeOperationDiversesSalaire));

            RetourCreationEcritureCT etab1 = compta.LireEcrituresTraitees(0);
            Assert.Equal(2, etab1.NombreDecrituresCree);
            BRIDATOPaieEcritureCT janvier = etab1.LireEcriture(0);
            Assert.Equal("OD/M001/2024/1", janvier.Journal + "/" + janvier.EtablissementMatricule + "/" + janvier.Annee + "/" + janvier.Mois);
            Assert.Equal("641:1000/0@31 421:0/1000@31", Lignes(janvier));
            // Establishment 2's result holds only its message, prefixed by CRLF.
            Assert.Equal("\r\nAucune écriture sur la période", compta.LireEcrituresTraitees(1).MessagesErreurs);
            // Four lines with debits summing to 1000 + 500 = 1500: the third month and the charge
            // row are outside the request.
            Assert.Equal("4/1500.00", db.Valeur("SELECT CONCAT(COUNT(*), '/', SUM(rDebit)) FROM compta_ecriture WHERE idAdr=@p0 AND sJournal='OD'", adr));
            // The transfer writes a web session for the uppercased user.
            Assert.Equal(BaseDeTest.Utilisateur.ToUpper(), db.Valeur("SELECT sColCode FROM sessionweb"));

            // A start date with dashes makes the transfer return 0 and set ErrMsg.
            Assert.Equal(0, compta.TransfererEcrituresDeCompta(new[] { 1 }, "2024-01-01", "20240229", 1));
            Assert.Equal("Le transfert des écritures de comptabilité a échoué", compta.ErrMsg);
        }

        [Fact]
        public void CalculerEcrituresDeCompta_donne_les_OD_a_la_longueur_de_compte_sans_les_envoyer()
        {
            var compta = Compta();
            // With an account length of 6, account 645 is padded to 645000.
            Assert.Equal(1, compta.CalculerEcrituresDeCompta(new[] { 1 }, "20240101", "20240131", BRIDATOPaieTransfertCompta.TypeOperationDiversesCharge, 6));
            Assert.Equal("645000:300/0@31", Lignes(compta.LireEcrituresTraitees(0).LireEcriture(0)));
            // Calculation alone writes nothing to compta_ecriture.
            Assert.Equal(0L, db.Valeur("SELECT COUNT(*) FROM compta_ecriture"));
        }

        [Fact]
        public void CreerFichierInOperationsDiverses_ecrit_le_fichier_IN_et_le_suivi_des_etablissements()
        {
            var compta = Compta();
            string fichier = Path.Combine(rep, "od.in");
            // Writes one line per OD line as journal;yyyyMMdd;account;label;debit;credit with two
            // decimals. It records the period end as the establishment's last transfer date
            // without creating entries.
            Assert.Equal(1, compta.CreerFichierInOperationsDiverses(new[] { 1 }, "20240301", "20240331", 1, fichier, true));
            Assert.Equal(new[] { "OD;20240331;641;Salaires mars;700.00;0.00" }, File.ReadAllLines(fichier));
            Assert.Equal("2024-03-31", ((DateTime)db.Valeur("SELECT dDernierTransfert FROM paie_etablissement WHERE idId=1")).ToString("yyyy-MM-dd"));
            Assert.Equal(0L, db.Valeur("SELECT COUNT(*) FROM compta_ecriture"));
        }

        [Fact]
        public void Les_virements_de_salaires_sont_regroupes_par_etablissement_et_date_puis_envoyes_ou_ecrits()
        {
            var compta = Compta();
            // With no transfer data queued, it returns 0 and explains why.
            Assert.Equal(0, compta.TransfererEcrituresVirementDeCompta());
            Assert.Contains("Aucune donnée de virement à transférer", compta.ErrMsgComplet);

            // The first two transfers share establishment and date and form one entry. The third
            // has another date, giving two entries and five lines in all.
            compta.AjouterDonneesVirement(new DonneesDeVirementCT { EtablissementId = 1, Date = "20240131", SalarieId = 10, Montant = 1200 });
            compta.AjouterDonneesVirement(new DonneesDeVirementCT { EtablissementId = 1, Date = "20240131", SalarieId = 11, Montant = 800 });
            compta.AjouterDonneesVirement(new DonneesDeVirementCT { EtablissementId = 1, Date = "20240215", SalarieId = 10, Montant = 50 });
            Assert.Equal(2, compta.TransfererEcrituresVirementDeCompta());
            // Each employee account is debited and bank account 512000 is credited with the total,
            // 1200 + 800 = 2000.
            Assert.Equal("421DUP:1200/0@31 421MAR:800/0@31 512000:0/2000@31", Lignes(compta.LireEcrituresTraitees(0).LireEcriture(0)));
            Assert.Equal("5/BQ", db.Valeur("SELECT CONCAT(COUNT(*), '/', MIN(sJournal)) FROM compta_ecriture WHERE idAdr=@p0", adr));

            // Only this new transfer shows in the file, so data already transferred are no longer
            // queued.
            compta.AjouterDonneesVirement(new DonneesDeVirementCT { EtablissementId = 1, Date = "20240229", SalarieId = 11, Montant = 900 });
            string fichier = Path.Combine(rep, "virements.in");
            Assert.Equal(1, compta.CreerFichierInVirement(fichier));
            // Employee lines are labelled with the employee's name; the bank line carries the
            // credit.
            Assert.Equal(new[] { "BQ;20240229;421MAR;Virement Martin;900.00;0.00", "BQ;20240229;512000;Virement des salaires;0.00;900.00" }, File.ReadAllLines(fichier));
        }

        #endregion
    }
}

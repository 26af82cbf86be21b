/*
 * Integration tests for BRIDATOConnexion against a real database. xUnit builds a new instance for
 * each test, so each test gets its own BaseDeTest database, already holding a version level of 600
 * and a collab row for the upper-cased login. Each test seeds rows through db.Exec first, then
 * connects through Connecter, then checks what the connection reports. Several getters that take
 * an index read the list built by the call just before them, so those call pairs must stay
 * together and in order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NordaVex.Connexion;
using NordaVex.Dossier;
using Xunit;
using static NordaVex.Connexion.BRIDATOConnexion;

namespace NordaVex.Tests
{
    public class ConnexionTests : IDisposable
    {
        /// <summary>
        /// The default level of 600 is written into parametre by BaseDeTest; the refusal test
        /// lowers it to 400, 200 and 300 to reach each version message.
        /// </summary>
        private readonly BaseDeTest db = new BaseDeTest();
        private readonly BRIDATOConnexion cnx = new BRIDATOConnexion();
        /// <summary>
        /// BaseDeTest stores the collab code in upper case, so every row keyed to the logged-in
        /// collaborator uses this value rather than the raw login.
        /// </summary>
        private static readonly string Moi = BaseDeTest.Utilisateur.ToUpper();

        /// <summary>
        /// The client connection is closed before the database it points at is dropped by
        /// db.Dispose.
        /// </summary>
        public void Dispose()
        {
            cnx.Deconnect();
            db.Dispose();
        }

        /// <summary>
        /// Uses the same credentials as BaseDeTest, so the login matches the seeded collab row; on
        /// false the reason is in cnx.errmsg, which the asserts print.
        /// </summary>
        private bool Connecter() => cnx.Connect(BaseDeTest.Utilisateur, BaseDeTest.MotDePasse, BaseDeTest.Serveur, db.Nom);

        [Fact]
        public void Connexion_collaborateur_et_service_puis_informations_de_session()
        {
            // getVersionProduit reads this row; setVersionProduit must write it back, because the
            // next get is expected to return 15.0.
            db.Exec("INSERT INTO parametre (sSection, sCle, sValeur) VALUES ('VERSION', 'COMPTAEXPERT', '14.2')");
            Assert.True(Connecter(), cnx.errmsg);
            Assert.Equal(BaseDeTest.Serveur, cnx.getServer());
            Assert.Equal(db.Nom, cnx.getDatabase());
            Assert.True(cnx.isMariaDb());
            Assert.True(cnx.isMySQLAccessible(BaseDeTest.Serveur));
            // The server time only has to fall within five minutes of the local clock in either
            // direction, since Duration makes the difference positive.
            Assert.True((DateTime.Parse(cnx.RecupererDateHeureServeur()) - DateTime.Now).Duration() < TimeSpan.FromMinutes(5));
            Assert.Equal("14.2", cnx.getVersionProduit(CodeProduit.ComptaExpert));
            cnx.setVersionProduit(CodeProduit.ComptaExpert, "15.0");
            Assert.Equal("15.0", cnx.getVersionProduit(CodeProduit.ComptaExpert));
            // Once disconnected, getCollab returns null, so session data does not survive a
            // Deconnect.
            cnx.Deconnect();
            Assert.Null(cnx.getCollab());

            Assert.True(cnx.ConnectService(BaseDeTest.Utilisateur, BaseDeTest.MotDePasse, BaseDeTest.Serveur, db.Nom), cnx.errmsg);
            Assert.False(cnx.isConnexionNomade);
        }

        [Fact]
        public void Connexion_refusee_mot_de_passe_base_collaborateur_ou_version()
        {
            // A wrong password is refused by the server itself, and its access-denied text reaches
            // errmsg.
            Assert.False(cnx.Connect(BaseDeTest.Utilisateur, "faux", BaseDeTest.Serveur, db.Nom));
            Assert.Contains("denied", cnx.errmsg, StringComparison.OrdinalIgnoreCase);
            Assert.False(cnx.Connect(BaseDeTest.Utilisateur, BaseDeTest.MotDePasse, BaseDeTest.Serveur, db.Nom + "_absente"));
            Assert.NotEqual("", cnx.errmsg);
            // With no collab row, valid SQL credentials still fail, and the message names the
            // missing collaborator.
            db.Exec("DELETE FROM collab");
            Assert.False(Connecter());
            Assert.Contains("inexistant", cnx.errmsg);

            // Level 400 with the collab rows still deleted: Connect must fail. Once the row is
            // back, Connect passes at 400 but ConnectService needs more and reports 9.000; at 200
            // even Connect fails and reports 7.000.
            db.Exec("UPDATE parametre SET sValeur='400' WHERE sSection='DIACLIENT'");
            Assert.True(cnx.Connect(BaseDeTest.Utilisateur, BaseDeTest.MotDePasse, BaseDeTest.Serveur, db.Nom) == false);
            db.Exec("INSERT INTO collab (sCode) VALUES (@p0)", Moi);
            Assert.True(Connecter(), cnx.errmsg);
            Assert.False(cnx.ConnectService(BaseDeTest.Utilisateur, BaseDeTest.MotDePasse, BaseDeTest.Serveur, db.Nom));
            Assert.Contains("9.000", cnx.errmsg);
            db.Exec("UPDATE parametre SET sValeur='200' WHERE sSection='DIACLIENT'");
            Assert.False(Connecter());
            Assert.Contains("7.000", cnx.errmsg);
        }

        [Fact]
        public void Connexion_par_les_dialogues()
        {
            // ConnectavecIHM gets no password, so it shows FConnexion modally; the pilot types the
            // password and clicks. The assert on the return value runs only after the dialog has
            // closed.
            BaseDeTest.Piloter<FConnexion>(() => Assert.True(cnx.ConnectavecIHM(BaseDeTest.Utilisateur, BaseDeTest.Serveur, db.Nom, "Test")), f =>
            {
                BaseDeTest.Champ<TextBox>(f, "textBoxPassword").Text = BaseDeTest.MotDePasse;
                BaseDeTest.Champ<Button>(f, "buttonConnexion").PerformClick();
            });
            Assert.Equal(Moi, cnx.getCollab().Code);

            // The maintenance dialog takes login, password and server from its own fields and no
            // database; isMariaDb afterwards shows the connection is live.
            BaseDeTest.Piloter<FConnexionMaintenance>(() => Assert.True(cnx.ConnectMaintenanceavecIHM(BaseDeTest.Serveur, "Maintenance")), f =>
            {
                BaseDeTest.Champ<TextBox>(f, "textBoxLogin").Text = BaseDeTest.Utilisateur;
                BaseDeTest.Champ<TextBox>(f, "textBoxPassword").Text = BaseDeTest.MotDePasse;
                BaseDeTest.Champ<ComboBox>(f, "comboServeur").Text = BaseDeTest.Serveur;
                BaseDeTest.Champ<Button>(f, "buttonConnexion").PerformClick();
            });
            Assert.True(cnx.isMariaDb());

            // A forced refresh of the base list drops the cached names that are gone.
            var ini = new BRIDATO.Util.BRIDATOFichierIni(Path.GetTempFileName());
            ini.AddSetting("SERVEUR_" + BaseDeTest.Serveur, "BASE1", "disparue");
            Assert.Contains("disparue", ListeBases.Lire(ini, false));
            // Maps each name to its presence in a forced read: the stale name must be gone (false)
            // and the real test database must be found on the server (true).
            Assert.Equal(new[] { false, true }, new[] { "disparue", db.Nom }.Select(ListeBases.Lire(ini, true).Contains));
            // A later non-forced read no longer returns the stale name, so the forced read must
            // have rewritten the ini.
            Assert.DoesNotContain("disparue", ListeBases.Lire(ini, false));
        }

        /// <summary>
        /// Thin subclass used only to call RecupererListeBases of BaseFConnexion with the test
        /// credentials; the out value is dropped.
        /// </summary>
        private class ListeBases : BaseFConnexion
        {
            public static HashSet<string> Lire(BRIDATO.Util.BRIDATOFichierIni ini, bool forcer) => RecupererListeBases(BaseDeTest.Serveur, BaseDeTest.Utilisateur, BaseDeTest.MotDePasse, ini, out _, forcer);
        }

        [Fact]
        public void Maintenance_cree_verifie_et_met_a_jour_une_base()
        {
            // Derived from the test database name so it stays unique. BaseDeTest drops only its
            // own database, so the finally block drops this one.
            string nouvelle = db.Nom + "_m";
            string ini = Path.GetTempFileName();
            // Schema file with one section per table and one column=type line per column; creeBDD
            // builds the tables from it, and isMajNecessaire compares the database against it.
            File.WriteAllText(ini, "[client]\nidId=BIGINT AUTO_INCREMENT PRIMARY KEY\nsNom=VARCHAR(50)\n");
            try
            {
                // creeBDD is refused with no connection and again with a plain one, whose message
                // mentions maintenance; only after ConnectMaintenance, which takes no database,
                // does it succeed.
                Assert.False(cnx.creeBDD(nouvelle, ini));
                Assert.True(Connecter());
                Assert.False(cnx.creeBDD(nouvelle, ini));
                Assert.Contains("maintenance", cnx.errmsg);

                Assert.True(cnx.ConnectMaintenance(BaseDeTest.Utilisateur, BaseDeTest.MotDePasse, BaseDeTest.Serveur), cnx.errmsg);
                Assert.True(cnx.creeBDD(nouvelle, ini), cnx.errmsgcomplet);
                // Right after creation the database matches the file, so no update is reported.
                Assert.False(cnx.isMajNecessaire(nouvelle, ini));
                // One added column on client and one new table are each enough to make an update
                // necessary.
                File.AppendAllText(ini, "sVille=VARCHAR(50)\n[contact]\nsCode=VARCHAR(20)\n");
                Assert.True(cnx.isMajNecessaire(nouvelle, ini));
                string dump = Path.GetTempFileName();
                // The dump is run by majBDD and inserts into sVille, so it only works if the
                // schema is updated first; the value is read back through the test connection
                // using the qualified name.
                File.WriteAllText(dump, "INSERT INTO client (sNom, sVille) VALUES ('A', 'Lyon');");
                Assert.True(cnx.majBDD(nouvelle, ini, dump), cnx.errmsgcomplet);
                Assert.False(cnx.isMajNecessaire(nouvelle, ini));
                Assert.Equal("Lyon", db.Valeur("SELECT sVille FROM `" + nouvelle + "`.client"));
                // Random name so that concurrent runs do not clash. The test counts the account in
                // mysql.user, then removes it as user@'%' itself.
                string login = "nvx_u" + Guid.NewGuid().ToString("N").Substring(0, 8);
                Assert.True(cnx.creerUtilisateur(login, "mdp"), cnx.errmsgcomplet);
                Assert.Equal(1L, Convert.ToInt64(db.Valeur("SELECT COUNT(*) FROM mysql.user WHERE User=@p0", login)));
                db.Exec("DROP USER `" + login + "`@'%'");

                // A plain connection after maintenance leaves maintenance mode.
                cnx.DeconnectMaintenance();
                Assert.True(Connecter());
                // After the plain Connect, majBDD is refused again with the maintenance message,
                // as creeBDD was before.
                Assert.False(cnx.majBDD(nouvelle, ini));
                Assert.Contains("maintenance", cnx.errmsg);
            }
            finally
            {
                db.Exec("DROP DATABASE IF EXISTS `" + nouvelle + "`");
            }
        }

        [Fact]
        public void Collaborateur_connecte_profils_et_photo()
        {
            db.Exec("INSERT INTO titre (sCode, sCourt) VALUES ('M', 'Monsieur')");
            db.Exec("UPDATE collab SET sNom='Durand', sPrenom='Paul', oTitre='M', sSecuCompta='ADMIN' WHERE sCode=@p0", Moi);
            db.Exec("INSERT INTO profilfct_arbo (sCode, sLibelle) VALUES ('P1', 'Saisie')");
            db.Exec("INSERT INTO profilfct_collab (sColCode, oProfilfct_arbo) VALUES (@p0, 'P1')", Moi);
            // Arbitrary bytes stored as the collaborator photo; RecupererPhotoCollaborateur is
            // expected to write them to a file whose path ends in .png.
            db.Exec("INSERT INTO collab_photo (sColCode, bPhoto) VALUES (@p0, @p1)", Moi, new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 0 });
            Assert.True(Connecter());
            Collaborateur c = cnx.getCollab();
            // TitreLibelle comes from titre.sCourt through the collab oTitre code, not from oTitre
            // itself.
            Assert.Equal(new[] { "Durand", "Paul", "Monsieur" }, new[] { c.Nom, c.Prenom, c.TitreLibelle });
            // The profile label is reached through profilfct_collab then profilfct_arbo; one link
            // gives a count of 1.
            Assert.Equal("Saisie", c.getSecurite(0).Libelle);
            Assert.Equal(1, c.getNbsecuriteDia);
            string photo = cnx.RecupererPhotoCollaborateur();
            Assert.EndsWith(".png", photo);
            Assert.True(File.Exists(photo));
        }

        [Fact]
        public void Dossiers_autorises_et_recherches()
        {
            // db.Dossier also adds an autorisation row for CAB1, so D1 and D2 are authorised. D3
            // goes straight into CAB2 with no autorisation, so it exists but is not authorised.
            long id1 = db.Dossier("D1", "Alpha", "CAB1", "11111111100011");
            db.Dossier("D2", "Beta", "CAB1");
            db.Exec("INSERT INTO societe (sCode) VALUES ('CAB2')");
            db.Exec("INSERT INTO adresse (sCode, sNom, oSociete) VALUES ('D3', 'Autre cabinet', 'CAB2')");
            Assert.True(Connecter());
            Assert.Equal(new[] { "D1", "D2" }, cnx.DossiersAutorises().Select(d => d.code));
            Assert.Equal(2, cnx.getNbDossiersAutorises());
            // Indexes are zero-based: 1 is the second dossier, and 2 is past the end and gives
            // null rather than throwing.
            Assert.Equal("Beta", cnx.getDossierAutorise(1).nom);
            Assert.Null(cnx.getDossierAutorise(2));
            Assert.Equal(new[] { "D1", "D2" }, cnx.CodesDossiersAutorises());
            Assert.True(cnx.isDossierAutorise("D1"));
            Assert.False(cnx.isDossierAutorise("D3"));
            Assert.True(cnx.isDossierExiste("D3"));
            Assert.False(cnx.isDossierExiste("D9"));
            Assert.Equal("Alpha", cnx.getDossier("D1").nom);
            Assert.Equal("D1", cnx.getDossierParAdrId(id1).code);
            Assert.Equal("D1", cnx.getDossierParSIRET("11111111100011").code);
            Assert.Null(cnx.getDossierParSIRET("999"));

            // A second Connect reloads the portfolio; a filtered query leaves it whole.
            Assert.True(Connecter());
            Assert.NotNull(cnx.getDossierParSIRET("11111111100011"));
            Assert.Equal(2, cnx.getNbDossiersAutorises());
        }

        [Fact]
        public void Portefeuilles_de_production()
        {
            long d1 = db.Dossier("D1", "Alpha");
            long d2 = db.Dossier("D2", "Beta");
            db.Exec("UPDATE adresse SET sCabCompta='CAB1', bLienCompta=1, sDosscpta='C001' WHERE idId=@p0", d1);
            db.Exec("UPDATE adresse SET sCabPaie='CAB1', sDosspaie='P002' WHERE idId=@p0", d2);
            db.Exec("UPDATE societe SET sPrefixeGi='GI1' WHERE sCode='CAB1'");
            db.Exec("UPDATE adresse SET sCabCompta='CAB1' WHERE idId=@p0", d2);
            // Portfolio rows tie D1 to product 1 and D2 to product 3 for the logged-in
            // collaborator.
            db.Exec("INSERT INTO portefeuille (sColCode, idAdr, iProduit) VALUES (@p0, @p1, 1), (@p0, @p2, 3)", Moi, d1, d2);
            // Assigns D2 at level 2 to another collaborator code; the lookup by GI prefix, code
            // and level reaches it through the sPrefixeGi set on CAB1.
            db.Exec("INSERT INTO affectation_collab (idAdr, iNiveau, sColCode) VALUES (@p0, 2, 'BOB')", d2);
            Assert.True(Connecter());
            Assert.Equal(new[] { "D1" }, cnx.DossiersAutorisesProduction(CodeProduit.ComptaExpert, "CAB1").Select(d => d.code));
            Assert.Equal(new[] { "D2" }, cnx.CodesDossierAutorisesProduction(CodeProduit.DiaPaie, "CAB1"));
            Assert.Equal("D1", cnx.getDossierProduction("C001", CodeProduit.ComptaExpert).code);
            Assert.Equal("D2", cnx.getDossierProduction("P002", CodeProduit.SalaireExpert).code);
            Assert.Equal(new[] { "D1" }, cnx.RecupererPortefeuilleProduction(CodeProduit.ComptaExpert).Select(d => d.code));
            Assert.Equal(1, cnx.getNbDossiersPortefeuilleProduction(CodeProduit.DiaPaie, "CAB1"));
            // Index 0 reads the list built by the count call just above, so that call must come
            // first.
            Assert.Equal("D2", cnx.getPortefeuilleProductionAvecParcours(0).code);
            Assert.Equal(new[] { "D2" }, cnx.RecupererPortefeuilleProductionCollaborateur("GI1", "BOB", 2).Select(d => d.code));
            Assert.Equal(1, cnx.getNbDossiersPortefeuilleProductionCollaborateur("GI1", "BOB", 2));
            // An unknown product gives no list, not the previous one.
            Assert.Null(cnx.RecupererPortefeuilleProduction(CodeProduit.iPaie));
            Assert.NotEqual("", cnx.errmsg);
            // The failed query leaves the authorised list untouched at two.
            Assert.Equal(2, cnx.getNbDossiersAutorises());
        }

        [Fact]
        public void Ensembles_particuliers_de_dossiers()
        {
            long d1 = db.Dossier("D1", "Alpha");
            long d2 = db.Dossier("D2", "Beta", "CAB2");
            // External links store the adresse id as text: type 1 with rubrique LienJFE for D1,
            // and type 2 without rubrique for D2. The asserts expect D1 to count as JFE and D2 as
            // NetEntreprise, not JeDeclare.
            db.Exec("INSERT INTO liaison_externe (iTypeTable, iTypeLiaison, sRubriqueExterne, sValeur) VALUES (1, 1, 'LienJFE', @p0), (1, 2, NULL, @p1)", d1.ToString(), d2.ToString());
            db.Exec("UPDATE adresse SET iAvac=1, sDosscpta='C2', oGenre='SA', sGrpCode='G1' WHERE idId=@p0", d2);
            db.Dossier("D3", "Gamma", "AV1");
            db.Exec("UPDATE societe SET iAvac=1 WHERE sCode='AV1'");
            db.Exec("INSERT INTO parametre (sSection, sCle, sValeur) VALUES ('ACDAVAC', 'SERVEUR', 'srv')");
            db.Exec("INSERT INTO liste_dia (idListe, idAdr) VALUES (7, @p0), (8, @p1)", d1, d2);
            // Before any Connect the JFE count is 0, so the sets are loaded at connection time.
            Assert.Equal(0, cnx.getNbDossierJFE());
            Assert.True(Connecter());
            Assert.Equal(new[] { "D1" }, cnx.getDossiersJFE().Select(d => d.code));
            Assert.True(cnx.isDossierJFE(d1.ToString()));
            Assert.False(cnx.isDossierJFE(d2.ToString()));
            Assert.True(cnx.isDossierNetEntreprise(d2.ToString()));
            Assert.False(cnx.isDossierJeDeclare(d2.ToString()));
            Assert.True(cnx.IsAvac("D2"));
            Assert.True(cnx.IsAvac("D3"));
            Assert.Equal(new[] { "D2", "D3" }, cnx.getDossiersAVAC().Select(d => d.code));
            // Returns accounting codes (sDosscpta), not dossier codes. CAB1 has no AVAC dossier,
            // so its result is empty rather than null.
            Assert.Equal(new[] { "C2" }, cnx.GetDossiersAVACparCabinet(new[] { "CAB2" }));
            Assert.Empty(cnx.GetDossiersAVACparCabinet(new[] { "CAB1" }));
            Assert.Equal("srv", cnx.getValeurParametre(CodeProduit.BridatoServiceAVAC, "SERVEUR"));
            // Deleting the parametre row makes the same read return an empty string, not null.
            cnx.SupprimerAncienParamACDAVAC();
            Assert.Equal("", cnx.getValeurParametre(CodeProduit.BridatoServiceAVAC, "SERVEUR"));

            // Each filter or list id gives its own result.
            Assert.Equal(1, cnx.GetNbDossierFiltre(new BRIDATOFiltreDossier { sGenreCode = "SA", CodeGroupe = "G1" }));
            // GetDossierFiltre indexes the result of the last filter call: D2 after the genre and
            // group filter, then D1 after the adrId filter.
            Assert.Equal("D2", cnx.GetDossierFiltre(0).code);
            Assert.Equal("D1", cnx.GetDossiersFiltre(new BRIDATOFiltreDossier { adrId = d1 }).Single().code);
            Assert.Equal("D1", cnx.GetDossierFiltre(0).code);
            // A % in the society code acts as a pattern: both CAB societies match and AV1 does
            // not.
            Assert.Equal(new[] { "D1", "D2" }, cnx.GetDossiersFiltre(new BRIDATOFiltreDossier { sEtabCode = "CAB%" }).Select(d => d.code));
            // The array mixes an exact code and a pattern, and the results of both come back
            // together.
            Assert.Equal(new[] { "D2", "D3" }, cnx.GetDossiersFiltre(new BRIDATOFiltreDossier { tabEtabCode = new[] { "CAB2", "AV%" } }).Select(d => d.code));
            Assert.Equal(1, cnx.GetNbDossierListeDia(7));
            Assert.Equal("D2", cnx.GetDossiersListeDia(8).Single().code);
            // Index 0 reads list 8, the last one loaded, not list 7.
            Assert.Equal("D2", cnx.GetDossierListeDia(0).code);
        }

        [Fact]
        public void Cabinets_environnements_et_collaborateurs_par_niveau()
        {
            long d1 = db.Dossier("D1", "Alpha");
            db.Exec("INSERT INTO environnement (sCode, sLibelle, sSrvdataAcdpaie) VALUES ('E1', 'Compta', 'srvA'), ('E2', 'Paie', 'srvP')");
            // CAB1 is set up with both environments, a compta prefix and D1 as its production
            // adresse. The environment lookup for D1 is expected to take the server from E2 and
            // the prefix from CAB1.
            db.Exec("UPDATE societe SET iProdcpta=1, iProdpaie=4, sEnvProdcpta='E1', sEnvProdpaie='E2', sPrefixeCpta='PC', idAdrProduction=@p0 WHERE sCode='CAB1'", d1);
            db.Exec("INSERT INTO collab (sCode, sNom, iNiveau, sCodeGi) VALUES ('BOB', 'Bob', 3, 'GI1')");
            Assert.True(Connecter());
            Assert.Equal(1, cnx.RecupererListeSocietesProduction(CodeProduit.BridatoPaie));
            Assert.Equal("CAB1", cnx.RecupererSocieteProduction(0).code);
            // The same society is expected once for one product code and not at all for another.
            Assert.Equal(0, cnx.RecupererListeSocietesProduction(CodeProduit.SalaireExpert));
            Assert.Equal(1, cnx.RecupererListeSocieteAutorisesCollab(Moi));
            // Index 0 reads the society list loaded by the call just above.
            Assert.Equal("CAB1", cnx.RecupererCabinietAurorise(0).code);
            // Returns the dossier referenced by the society's idAdrProduction.
            Assert.Equal("D1", cnx.RecupererDossierCabinet("CAB1").code);
            Assert.True(cnx.VerifierPresenceCabinet("CAB1"));
            Assert.False(cnx.VerifierPresenceCabinet("CABX"));
            var env = cnx.RecupererEnvironnementParDossier("D1");
            Assert.Equal("srvP", env.srvDataBRIDATOPaie);
            Assert.Equal("PC", env.codeCabinetCompta);
            // The dossier keeps a society code whose society row is then deleted, so the
            // environment lookup has nothing to join and gives null.
            db.Dossier("D9", "Sans cabinet", "SUPPR");
            db.Exec("DELETE FROM societe WHERE sCode='SUPPR'");
            Assert.Null(cnx.RecupererEnvironnementParDossier("D9"));
            Assert.Equal(1, cnx.RecupererListeCollabAvecNiveauCodeProdGI(3, "GI1"));
            // Index 0 reads the collaborator list built by the count call just above.
            Assert.Equal("Bob", cnx.RecupererCollabAvecNiveauCodeProdGI(0).Nom);
        }

        [Fact]
        public void Parametres_et_terminologie()
        {
            db.Exec("INSERT INTO parametre (sSection, sCle, sValeur) VALUES ('GENERAL', 'PAYS', 'FR')");
            db.Exec("INSERT INTO parametre_web (sSection, sCle, sSocCode, sValeur) VALUES ('URL', 'WEB', 'CAB1', 'https://a'), ('URL', 'WEB', 'CAB2', 'https://b')");
            db.Exec("INSERT INTO terminologie_defaut (sCode, sSingulier, sPluriel) VALUES ('ADRESSE', 'Dossier', 'Dossiers')");
            Assert.True(Connecter());
            Assert.Equal("FR", cnx.RecupererParam("GENERAL", "PAYS"));
            // A value written with setParamMemo must come back through RecupererParamMemo.
            cnx.setParamMemo("GENERAL", "NOTE", "texte long");
            Assert.Equal("texte long", cnx.RecupererParamMemo("GENERAL", "NOTE"));
            Assert.Equal("[{\"Cle\":\"CAB1\",\"Valeur\":\"https://a\"},{\"Cle\":\"CAB2\",\"Valeur\":\"https://b\"}]", cnx.RecupererParametresWeb("URL", "WEB").Replace("Clé", "Cle").Replace("\\u00E9", "e"));
            // true selects the plural form.
            Assert.Equal("Dossiers", cnx.RecupererTerminologie("ADRESSE", true));
        }

        [Fact]
        public void Chaines_de_connexion_cryptees_et_compte_systeme()
        {
            db.Dossier("D1", "Alpha");
            db.Exec("INSERT INTO parametre_web (sSection, sCle, sValeur) VALUES ('URL', 'ERP', 'https://erp.local/?c=')");
            Assert.True(Connecter());
            // The string decrypts without a key back to the session login, server, database and
            // the requested dossier code.
            string chaine = cnx.CreerChaineConnexionCrypteeParAdrCode("D1");
            var lue = BRIDATO.DiaClient.Metier.Objet.BRIDATOObjetERP.DecripterChaineConnexionSansCle(chaine);
            Assert.Equal(new[] { BaseDeTest.Utilisateur, BaseDeTest.Serveur, db.Nom, "D1" }, new[] { lue.Login, lue.Serveur, lue.BDD, lue.CodeDossier });
            // The URL is the ERP parametre_web value followed by the encrypted string.
            Assert.StartsWith("https://erp.local/?c=", cnx.CreerUrlConnexionCrypteeParAdrCode("D1"));
            // The form without a dossier code must produce a different string.
            Assert.NotEqual(chaine, cnx.CreerChaineConnexionCryptee());
            // A wrong authentication text gives null.
            Assert.Null(cnx.getCompteBRIDATOSys("mauvaise authentification"));
        }
    }
}

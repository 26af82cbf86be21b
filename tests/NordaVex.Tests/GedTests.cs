/*
 * Drives BRIDATOGed through a database holding two dossiers, an authorisation row for the test
 * user and a three-node classification plan. Each test opens a session with Ouvrir, which runs
 * Connect and then SetCodeDossier on DOS1, before storing files written into a private temporary
 * folder. Stockage builds the BRIDATODocumentStockage; Stocker also stores it and requires a
 * positive id. Stored ids then feed the read, update, search and delete calls, and each failure is
 * checked through both the return value and errmsg or errmsgcomplet. Dialog-based calls run
 * through BaseDeTest.Piloter, which takes the call and a callback that fills and clicks the
 * FCreationDocument controls.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NordaVex.Connexion;
using NordaVex.Ged;
using Xunit;
using static NordaVex.Tests.BaseDeTest;

namespace NordaVex.Tests
{
    public class GedTests : IDisposable
    {
        private readonly BaseDeTest db = new BaseDeTest();
        private readonly BRIDATOGed ged = new BRIDATOGed();
        /// <summary>
        /// The N format gives 32 hex digits without hyphens, so each test instance gets its own
        /// folder.
        /// </summary>
        private readonly string rep = Path.Combine(Path.GetTempPath(), "nvx_ged_" + Guid.NewGuid().ToString("N"));
        private readonly long adrId;
        /// <summary>
        /// Saved so that Dispose can restore the working directory, which one test changes.
        /// </summary>
        private readonly string depart = Directory.GetCurrentDirectory();

        public GedTests()
        {
            Directory.CreateDirectory(rep);
            adrId = db.Dossier("DOS1", "Dossier 1");
            db.Dossier("DOS2", "Dossier 2");
            // INSERT IGNORE keeps the constructor from failing if this authorisation already
            // exists. The user code is stored in upper case, the same form the tests later compare
            // against.
            db.Exec("INSERT IGNORE INTO autorisation (sColCode, sSocCode) VALUES (@p0, 'CAB1')", BaseDeTest.Utilisateur.ToUpper());
            // Plan: 1 Comptabilité > 2 Factures, 3 Juridique.
            db.Exec("INSERT INTO arboged (idId, idParent, sLibelle) VALUES (1, 0, 'Comptabilité'), (2, 1, 'Factures'), (3, 0, 'Juridique')");
        }

        public void Dispose()
        {
            ged.Deconnect();
            db.Dispose();
            // The working directory must leave rep before Directory.Delete runs, since Windows
            // refuses to delete a folder that is the process's current directory.
            Directory.SetCurrentDirectory(depart);
            Directory.Delete(rep, true);
        }

        private BRIDATOGed Ouvrir()
        {
            // The assertion messages carry errmsg, so a refused connection or dossier shows its
            // reason in the test output.
            Assert.True(ged.Connect(BaseDeTest.Utilisateur, BaseDeTest.MotDePasse, BaseDeTest.Serveur, db.Nom), ged.errmsg);
            Assert.True(ged.SetCodeDossier("DOS1"), ged.errmsg);
            return ged;
        }

        private BRIDATODocumentStockage Stockage(string nomFichier, string contenu, string arbo = "2")
        {
            string chemin = Path.Combine(rep, nomFichier);
            File.WriteAllText(chemin, contenu);
            var doc = new BRIDATODocumentStockage { Fichier = chemin };
            // ArbogedId is set only when arbo is given. Passing null leaves it unset, which the
            // semi-automatic test uses so that the automatic attempt fails and the dialog opens.
            if (arbo != null) doc.ArbogedId = arbo;
            return doc;
        }

        private string Stocker(string nomFichier, string contenu, string arbo = "2", string exo = null)
        {
            var doc = Stockage(nomFichier, contenu, arbo);
            doc.ExoCode = exo;
            string id = ged.ajouteDocumentAuto(doc);
            // A non-numeric or non-positive id fails the test with errmsgcomplet; failed stores
            // come back as "0" or as an empty string, as a later test shows.
            Assert.True(long.TryParse(id, out long n) && n > 0, ged.errmsgcomplet);
            return id;
        }

        [Fact]
        public void Ouvrir_un_dossier_par_les_trois_connexions()
        {
            // Three ways of opening a session are tried: Connect, ConnectService, and ConnectCnx
            // on an already connected BRIDATOConnexion.
            Assert.True(ged.Connect(BaseDeTest.Utilisateur, BaseDeTest.MotDePasse, BaseDeTest.Serveur, db.Nom), ged.errmsg);
            // A failed SetCodeDossier leaves the session usable, since the next line opens DOS1 on
            // it.
            Assert.False(ged.SetCodeDossier("INCONNU"));
            Assert.Equal("Code adresse inexistant", ged.errmsg);
            Assert.True(ged.SetCodeDossier("DOS1"), ged.errmsg);

            var service = new BRIDATOGed();
            Assert.True(service.ConnectService(BaseDeTest.Utilisateur, BaseDeTest.MotDePasse, BaseDeTest.Serveur, db.Nom), service.errmsg);
            Assert.True(service.SetCodeDossier("DOS2"), service.errmsg);
            service.Deconnect();

            var cnx = new BRIDATOConnexion();
            Assert.True(cnx.Connect(BaseDeTest.Utilisateur, BaseDeTest.MotDePasse, BaseDeTest.Serveur, db.Nom), cnx.errmsg);
            var partage = new BRIDATOGed();
            Assert.True(partage.ConnectCnx(cnx), partage.errmsg);
            Assert.True(partage.SetCodeDossier("DOS1"), partage.errmsg);
            // The shared connection is closed only after partage has finished using it.
            cnx.Deconnect();
        }

        [Fact]
        public void Une_base_trop_ancienne_est_refusee()
        {
            // This BaseDeTest is built with a different constructor argument, and Connect refuses
            // it with errmsg naming the minimum version. The using block disposes it even when an
            // assertion fails.
            using (var ancienne = new BaseDeTest(300))
            {
                var g = new BRIDATOGed();
                Assert.False(g.Connect(BaseDeTest.Utilisateur, BaseDeTest.MotDePasse, BaseDeTest.Serveur, ancienne.Nom));
                Assert.Contains("Version 8.000 Minimum", g.errmsg);
                g.Deconnect();
            }
        }

        [Fact]
        public void ajouteDocumentAuto_stocke_le_fichier_ses_informations_et_ses_criteres()
        {
            Ouvrir();
            var doc = Stockage("Facture 12.txt", "contenu clair");
            doc.Sujet = "Achat";
            // A comma decimal is accepted on input; the value read back parses with the invariant
            // culture to 12.50.
            doc.Chiffre = "12,50";
            doc.ExoCode = "2024";
            doc.CodeCollab = BaseDeTest.Utilisateur.ToUpper();
            // The code has spaces and lower case, and is read back trimmed and upper-cased as TVA.
            // Criteria keep their insertion order.
            doc.ajouteCritere(" tva ", "20");
            doc.ajouteCritere("FOURNISSEUR", "ACME");
            // Takes twelve digits, for day, month, year, hours and minutes; DateCreation returns
            // them unchanged.
            Assert.True(doc.ajouteDateHeureCreation("150620241030"));
            string id = ged.ajouteDocumentAuto(doc);
            Assert.True(long.TryParse(id, out long n) && n > 0, ged.errmsgcomplet);

            BRIDATODocument lu = ged.getEnrDocument(id);
            // DocNom is the file name without its extension.
            Assert.Equal("Facture 12", lu.DocNom);
            Assert.Equal("Achat", lu.Sujet);
            Assert.Equal(12.50m, decimal.Parse(lu.Chiffre, System.Globalization.CultureInfo.InvariantCulture));
            Assert.Equal("150620241030", lu.DateCreation);
            Assert.Equal(BaseDeTest.Utilisateur.ToUpper(), lu.CodeCollab);
            Assert.Equal(new[] { "TVA=20", "FOURNISSEUR=ACME" }, lu.criteres.Select(c => c.Code + "=" + c.Valeur));
            // bCrypte 0 marks plain storage; the encrypted test expects 1.
            Assert.Equal(0L, Convert.ToInt64(db.Valeur("SELECT bCrypte FROM doc_fichier")));
            // getDocument returns a file path, which is read here to compare the content.
            Assert.Equal("contenu clair", File.ReadAllText(ged.getDocument(id)));
        }

        [Fact]
        public void ajouteDocumentCrypteAuto_stocke_chiffre_et_getDocument_dechiffre()
        {
            Ouvrir();
            string id = ged.ajouteDocumentCrypteAuto(Stockage("secret.txt", "contenu secret"));
            Assert.True(long.TryParse(id, out long n) && n > 0, ged.errmsgcomplet);
            Assert.Equal(1L, Convert.ToInt64(db.Valeur("SELECT bCrypte FROM doc_fichier")));
            Assert.Equal("contenu secret", File.ReadAllText(ged.getDocument(id)));
            // getDocumentCrypte returns the stored file without decrypting it, and keeps the
            // original extension.
            string brut = ged.getDocumentCrypte(id);
            Assert.Equal(".txt", Path.GetExtension(brut));
            Assert.DoesNotContain("contenu secret", File.ReadAllText(brut));
        }

        [Fact]
        public void Un_fichier_absent_donne_0_et_rend_le_repertoire_courant()
        {
            Ouvrir();
            // Moving into rep lets the test check that a failed store puts back whatever directory
            // was current.
            Directory.SetCurrentDirectory(rep);
            string courant = Directory.GetCurrentDirectory();
            var doc = new BRIDATODocumentStockage { Fichier = Path.Combine(rep, "absent.pdf"), ArbogedId = "2" };
            Assert.Equal("0", ged.ajouteDocumentAuto(doc));
            Assert.StartsWith("Fichier inexistant", ged.errmsg);
            Assert.Equal(courant, Directory.GetCurrentDirectory());
            // The manual call fails the same way on a missing file and shows no dialog, so no
            // Piloter is needed.
            Assert.Equal("0", ged.ajouteDocumentManuel(doc));

            // An unknown plan fails with an empty string instead of "0", and the full message
            // names the plan.
            Assert.Equal("", ged.ajouteDocumentAuto(Stockage("sans plan.txt", "x", "99")));
            Assert.Contains("Plan de classement 99 inexistant", ged.errmsgcomplet);
            Assert.Equal(courant, Directory.GetCurrentDirectory());
        }

        [Fact]
        public void ajouteDocumentSemiAuto_complete_par_le_dialogue_apres_un_echec()
        {
            Ouvrir();
            var doc = Stockage("releve.txt", "relevé", arbo: null);
            doc.ajouteCritere("BANQUE", "B1");
            string id = null;
            // Piloter runs the storing call; once FCreationDocument is up, the callback fills and
            // validates it. The lambda captures the resulting id.
            BaseDeTest.Piloter<FCreationDocument>(() => id = ged.ajouteDocumentSemiAuto(doc), f =>
            {
                // The name field is prefilled from the file name without its extension.
                Assert.Equal("releve", Champ<TextBox>(f, "txtNom").Text);
                Champ<TextBox>(f, "txtNom").Text = "Relevé de mars";
                // Index 2, the third entry of the plan list, is read back as ArbogedId 3.
                Champ<ComboBox>(f, "cboPlan").SelectedIndex = 2;
                Champ<Button>(f, "btnValider").PerformClick();
            });
            Assert.True(long.TryParse(id, out long n) && n > 0, ged.errmsgcomplet);
            BRIDATODocument lu = ged.getEnrDocument(id);
            Assert.Equal("Relevé de mars", lu.DocNom);
            Assert.Equal("3", lu.ArbogedId);
            // The criterion added before the dialog survives it.
            Assert.Equal(1, lu.GetNbCriteres());
        }

        [Fact]
        public void ajouteDocumentManuel_change_de_dossier_ou_s_annule()
        {
            Ouvrir();
            string id = null;
            // The second argument true lets the dialog move the document to another dossier
            // through txtDossier.
            BaseDeTest.Piloter<FCreationDocument>(() => id = ged.ajouteDocumentManuel(Stockage("statuts.txt", "statuts", null), true), f =>
            {
                Champ<ComboBox>(f, "cboPlan").SelectedIndex = 0;
                Champ<TextBox>(f, "txtDossier").Text = "NUL";
                Champ<Button>(f, "btnValider").PerformClick();
                // An unknown dossier keeps the form open with the error label set, so a second
                // click can still succeed.
                Assert.Equal("Dossier NUL inexistant.", Champ<Label>(f, "lblErreur").Text);
                Champ<TextBox>(f, "txtDossier").Text = "DOS2";
                Champ<Button>(f, "btnValider").PerformClick();
            });
            Assert.True(long.TryParse(id, out long n) && n > 0, ged.errmsgcomplet);
            // Joins doc_arbo_adr to adresse to prove the document was attached to DOS2 and not to
            // the session's DOS1.
            Assert.Equal("DOS2", db.Valeur("SELECT a.sCode FROM doc_arbo_adr d JOIN adresse a ON a.idId=d.idAdr WHERE d.idId=@p0", id));

            string annule = null;
            BaseDeTest.Piloter<FCreationDocument>(() => annule = ged.ajouteDocumentManuel(Stockage("annule.txt", "x")), f => Champ<Button>(f, "btnAnnuler").PerformClick());
            Assert.Equal("0", annule);
            // Only the DOS2 document exists, so cancelling stores nothing.
            Assert.Equal(1L, Convert.ToInt64(db.Valeur("SELECT COUNT(*) FROM doc_arbo_adr")));
        }

        [Fact]
        public void getDocument_rend_la_derniere_version()
        {
            Ouvrir();
            string v1 = Stocker("contrat.txt", "version 1");
            string v2 = Stocker("contrat.txt", "version 2");
            string v3 = Stocker("contrat.txt", "version 3");
            // Links v1 to v2 and v2 to v3 through idVersionning, making a chain of three.
            db.Exec("UPDATE doc_arbo_adr SET idVersionning=@p0 WHERE idId=@p1", v2, v1);
            db.Exec("UPDATE doc_arbo_adr SET idVersionning=@p0 WHERE idId=@p1", v3, v2);
            // getDocument follows the chain from v1 to its end, so it yields the third content.
            Assert.Equal("version 3", File.ReadAllText(ged.getDocument(v1)));
            // An unknown id gives an empty path and an error naming that id.
            Assert.Equal("", ged.getDocument("999"));
            Assert.StartsWith("Erreur de récuperation du document 999", ged.errmsg);
        }

        [Fact]
        public void Informations_et_criteres_d_un_document_se_lisent_et_se_modifient()
        {
            Ouvrir();
            var stock = Stockage("bilan.txt", "bilan");
            stock.ajouteCritere("TVA", "20");
            string id = ged.ajouteDocumentAuto(stock);

            BRIDATODocument doc = ged.RecupererInfoDocument(id);
            doc.Sujet = "Bilan 2024";
            doc.Commentaire = "Révisé";
            Assert.True(ged.ModifierDocument(doc), ged.errmsgcomplet);
            Assert.Equal("Bilan 2024", ged.getEnrDocument(id).Sujet);
            Assert.Equal("Révisé", ged.getEnrDocument(id).Commentaire);

            // AffecterCritere replaces the value of a criterion the document already has; the
            // value is kept as text.
            Assert.True(ged.AffecterCritere(id, "TVA", "5.5"), ged.errmsgcomplet);
            Assert.Equal("5.5", ged.getEnrDocument(id).Critere(0).Valeur);
            Assert.True(ged.SupprimerCritere(id, "TVA"));
            Assert.Equal(0, ged.getEnrDocument(id).GetNbCriteres());

            // A code the document never received is refused with a message naming it.
            Assert.False(ged.AffecterCritere(id, "INCONNU", "1"));
            Assert.Equal("Critère INCONNU inexistant", ged.errmsgcomplet);
            Assert.Null(ged.RecupererInfoDocument("999"));
            // A null document is refused with false.
            Assert.False(ged.ModifierDocument(null));
        }

        [Fact]
        public void GetDocumentsAvecFiltreCritere_croise_les_criteres_et_le_plan()
        {
            Ouvrir();
            // Local helper that stores a file whose content equals its name, in the given plan,
            // with TVA and FOUR criteria.
            string Avec(string nom, string arbo, string tva, string four)
            {
                var d = Stockage(nom, nom, arbo);
                d.ajouteCritere("TVA", tva);
                d.ajouteCritere("FOUR", four);
                return ged.ajouteDocumentAuto(d);
            }
            string a = Avec("a.txt", "2", "20", "ACME"), b = Avec("b.txt", "3", "10", "ACME"), c = Avec("c.txt", "2", "20", "ZETA");

            var filtre = new BRIDATOFiltreCritere();
            // Codes compare without regard to case. Two values on one code match either value, so
            // a, b and c all pass.
            Assert.True(filtre.AjouterCritere("tva", "20"));
            Assert.True(filtre.AjouterCritere("TVA", "10"));
            Assert.Equal(new[] { a, b, c }, ged.GetDocumentsAvecFiltreCritere(filtre));
            // A second code narrows the match, because conditions on different codes must all
            // hold; a and b remain.
            Assert.True(filtre.AjouterCritere("four", "ACME"));
            Assert.Equal(new[] { a, b }, ged.GetDocumentsAvecFiltreCritere(filtre));
            // Restricting to plan 1 keeps a, stored in its child plan 2, and drops b, stored in
            // plan 3.
            Assert.Equal(new[] { a }, ged.GetDocumentsAvecFiltreCritere(filtre, "1"));

            filtre.ViderFiltreCriteres();
            // An empty filter returns null, not an empty array.
            Assert.Null(ged.GetDocumentsAvecFiltreCritere(filtre));
            Assert.Equal("Erreur le tableau de critères est vide", ged.errmsg);
        }

        [Fact]
        public void RecupererListinfoDoc_liste_le_dossier_ou_les_plans_choisis()
        {
            Ouvrir();
            string a = Stocker("a.txt", "a", "2"), b = Stocker("b.txt", "b", "3");
            // With no plan selected, the whole dossier is listed in id order.
            Assert.Equal(new[] { a, b }, ged.RecupererListinfoDoc().Select(d => d.DaaId));
            // AjouterArbo restricts later listings to the added plans until ViderListeArbo clears
            // them.
            Assert.True(ged.AjouterArbo(3));
            Assert.Equal(new[] { b }, ged.RecupererListinfoDoc().Select(d => d.DaaId));
            // The count and indexed access work on the last list built; an index past its end
            // gives null.
            Assert.Equal(1, ged.RecupererNbListInfoDoc());
            Assert.Equal("b", ged.RecupererInfoDocDansListe(0).DocNom);
            Assert.Null(ged.RecupererInfoDocDansListe(1));
            Assert.True(ged.ViderListeArbo());
            Assert.Equal(2, ged.RecupererListinfoDoc().Length);
        }

        [Fact]
        public void RecupererDaaIdGedNomOuPiece_suit_le_plan_et_l_exercice_de_chaque_appel()
        {
            Ouvrir();
            string f1 = Stocker("Facture 1.txt", "1", "2", "2024"), f2 = Stocker("Facture 2.txt", "2", "2", "2024");
            string p = Stocker("P42.txt", "p", "2", "2024"), j = Stocker("Facture J.txt", "j", "3", "2024");
            Stocker("Facture 3.txt", "3", "2", "2023");
            // Facture 3 is excluded by its exercise and Facture J by its plan. The rest, including
            // the document named like the piece P42, come back as longs in descending id order.
            Assert.Equal(new[] { p, f2, f1 }.Select(long.Parse), ged.RecupererDaaIdGedNomOuPiece("2", "Facture", "P42", "2024"));
            Assert.Equal(new[] { long.Parse(j) }, ged.RecupererDaaIdGedNomOuPiece("3", "Facture", "", "2024"));
            // A non-numeric plan yields null rather than an empty sequence.
            Assert.Null(ged.RecupererDaaIdGedNomOuPiece("x", "Facture", "", "2024"));
        }

        [Fact]
        public void SupprimerDocuments_compte_les_suppressions_et_liste_les_echecs()
        {
            Ouvrir();
            string a = Stocker("a.txt", "a"), b = Stocker("b.txt", "b");
            // Only a is deleted. The return value counts successes, and the failed ids are listed
            // comma-separated in input order.
            Assert.Equal(1, ged.SupprimerDocuments(new[] { a, "999", "abc" }));
            Assert.Equal("Les documents suivants n'ont pas pu être supprimé : 999,abc", ged.errmsgcomplet);
            // One doc_fichier row remains, the one for b.
            Assert.Equal(1L, Convert.ToInt64(db.Valeur("SELECT COUNT(*) FROM doc_fichier")));
            // An empty array deletes nothing and returns 0.
            Assert.Equal(0, ged.SupprimerDocuments(new string[0]));
        }

        [Fact]
        public void Plan_de_classement_et_exercices()
        {
            Ouvrir();
            Assert.Equal("Factures", ged.getLibelleFromArbogedid("2"));
            Assert.Equal("", ged.getLibelleFromArbogedid("9"));
            Assert.Equal(new long[] { 1, 2, 3 }, ged.RecupererPlanDeClassementDossier());

            // No exercise exists yet, so the lookup fails with an empty string and a message
            // quoting the date.
            Assert.Equal("", ged.getCodeExerciceFromDate("15062024"));
            Assert.Equal("Aucun exercice ne couvre la date demandée (15062024)", ged.errmsgcomplet);
            // With only an end date, the exercise code is the year of that date. The second call
            // also gives a start date, and its exercise is linked to the previous one through
            // sCodePrecedent.
            Assert.Equal("2024", ged.creerExercice("31122024"));
            Assert.Equal("2025", ged.creerExercice("30062025", "01012025"));
            Assert.Equal("2024", ged.getCodeExerciceFromDate("15062024"));
            Assert.Equal("2025", ged.getCodeExerciceFromDate("30062025"));
            Assert.Equal("2024", db.Valeur("SELECT sCodePrecedent FROM exercice WHERE sCode='2025'"));

            // An end date inside an existing exercise is refused.
            Assert.Equal("", ged.creerExercice("31032025"));
            Assert.Equal("Un exercice existe déjà sur cette période", ged.errmsgcomplet);
            // A month of 13 is rejected, and the short and full messages are equal.
            Assert.Equal("", ged.creerExercice("31132025"));
            Assert.Equal(ged.errmsg, ged.errmsgcomplet);
        }
    }
}

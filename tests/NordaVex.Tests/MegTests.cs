/*
 * Drives BRIDATOMeg through its five jobs against a throwaway database. The constructor builds
 * dossier D1 under firm CAB1, registers both in meg_societe and meg_dossier, and seeds one
 * account. It also writes two exports with entries, lines and pieces. Each test opens the
 * component through Ouvrir, then checks configuration, chart-of-accounts upload, CSV export to a
 * temporary folder, in-memory export retrieval and the saved export marker. Several tests delete
 * meg_ rows midway to reach the failure paths. Dispose disconnects, drops the database and removes
 * the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NordaVex.Meg;
using Xunit;

namespace NordaVex.Tests
{
    /// <summary>
    /// The Meg component against the stand-in Meg service: dossier D1 of firm CAB1, both set up for Meg,
    /// and two exports held by the service (12:00:00.000 on 1 March, 08:30:00.250 on 2 March 2026).
    /// </summary>
    public class MegTests : IDisposable
    {
        private readonly BaseDeTest db = new BaseDeTest();
        private readonly BRIDATOMeg meg = new BRIDATOMeg();
        /// <summary>
        /// Row id of dossier D1. Every meg_ row the helpers write hangs off it.
        /// </summary>
        private readonly long adrId;
        /// <summary>
        /// A Guid-named folder under the temp path, so separate runs get separate files. Dispose
        /// deletes it with its contents.
        /// </summary>
        private readonly string rep = Path.Combine(Path.GetTempPath(), "megtest_" + Guid.NewGuid().ToString("N"));

        public MegTests()
        {
            adrId = db.Dossier("D1", "Dossier un");
            // Puts every collab row in firm CAB1, the firm registered in meg_societe two
            // statements later.
            db.Exec("UPDATE collab SET oSociete='CAB1'");
            db.Exec("INSERT IGNORE INTO autorisation (sColCode, sSocCode) VALUES (@p0, 'CAB1')", BaseDeTest.Utilisateur.ToUpper());
            db.Exec("INSERT INTO meg_societe (sSocCode) VALUES ('CAB1')");
            db.Exec("INSERT INTO meg_dossier (idAdr) VALUES (@p0)", adrId);
            // Seeds account 601000 with a label. Job 4 reads this label back as
            // libelleCompteComptable, and job 2 overwrites it.
            db.Exec("INSERT INTO meg_compte (idAdr, sCompte, sLibelle) VALUES (@p0, '601000', 'Achats de fournitures')", adrId);

            // The two exports differ down to the millisecond. The later one's milliseconds (250)
            // reappear in its CSV name and in dateHeureLastExport after job 3.
            long achats = Export(new DateTime(2026, 3, 1, 12, 0, 0, 0));
            long f001 = Ecriture(achats, "AC", "Meg Achats", new DateTime(2026, 2, 27), "F001");
            // Entry F001 is balanced. The debit line carries 100.5 on 601000, and the credit line
            // carries -100.5 on 401000 with auxiliary FOUR1.
            Ligne(f001, "601000", null, "Fournitures", 100.5, true, new DateTime(2026, 3, 31));
            Ligne(f001, "401000", "FOUR1", "Fournitures", -100.5, false, new DateTime(2026, 3, 31));
            // One piece has content bytes and the other has only an error text. Job 4 expects
            // piecesJointes true and that error text followed by CRLF.
            db.Exec("INSERT INTO meg_piece (idEcriture, sNom, bContenu) VALUES (@p0, 'F001.pdf', @p1)", f001, new byte[] { 1, 2, 3 });
            db.Exec("INSERT INTO meg_piece (idEcriture, sNom, sErreur) VALUES (@p0, 'F001-2.pdf', 'Pièce illisible')", f001);
            long ventes = Export(new DateTime(2026, 3, 2, 8, 30, 0, 250));
            // The second export holds a single sales entry with one credit line, so job 4 finds
            // journal VT in the second export.
            Ligne(Ecriture(ventes, "VT", "Meg Ventes", new DateTime(2026, 3, 1), "V001"), "706000", "CLI1", "Prestation", -200, false, new DateTime(2026, 4, 1));
            Directory.CreateDirectory(rep);
        }

        public void Dispose()
        {
            meg.Deconnect();
            db.Dispose();
            Directory.Delete(rep, true);
        }

        private long Export(DateTime date)
        {
            db.Exec("INSERT INTO meg_export (idAdr, dDateExport) VALUES (@p0, @p1)", adrId, date);
            // The new id is read with LAST_INSERT_ID straight after the insert, so no other insert
            // may run between the two calls.
            return Convert.ToInt64(db.Valeur("SELECT LAST_INSERT_ID()"));
        }

        private long Ecriture(long export, string journal, string application, DateTime date, string piece)
        {
            db.Exec("INSERT INTO meg_ecriture (idExport, sCodeJournal, sLibelleApplication, dDate, sNumPiece) VALUES (@p0, @p1, @p2, @p3, @p4)", export, journal, application, date, piece);
            // Same pattern as Export: the entry id is read immediately after its insert.
            return Convert.ToInt64(db.Valeur("SELECT LAST_INSERT_ID()"));
        }

        /// <summary>
        /// The caller sets the sign of montant and the bDebit flag separately; Ligne does not
        /// derive one from the other.
        /// </summary>
        private void Ligne(long ecriture, string compte, string auxiliaire, string libelle, double montant, bool debit, DateTime echeance) =>
            db.Exec("INSERT INTO meg_ligne (idEcriture, sCompte, sCompteAuxiliaire, sLibelle, rMontant, bDebit, dDate) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                ecriture, compte, auxiliaire, libelle, montant, debit, echeance);

        private bool Connecter() => meg.Connect(BaseDeTest.Utilisateur, BaseDeTest.MotDePasse, BaseDeTest.Serveur, db.Nom);

        /// <summary>
        /// Connects, then selects D1. Almost every job method needs both steps, in this order,
        /// before it is called.
        /// </summary>
        private void Ouvrir()
        {
            Assert.True(Connecter(), meg.errmsg);
            Assert.True(meg.SetCodeDossier("D1"), meg.errmsg);
        }

        private static MegCompteComptable Compte(string code, string libelle) => new MegCompteComptable { compteComptable = code, libelle = libelle };

        // Job 1
        [Fact]
        public void Un_dossier_configure_et_connu_de_Meg_est_pret()
        {
            Ouvrir();
            Assert.True(meg.isMegConfigure(), meg.errmsg);
            Assert.True(meg.isMegDossierExiste(), meg.errmsg);
        }

        [Fact]
        public void Une_societe_ou_un_dossier_absents_de_Meg_sont_signales()
        {
            db.Exec("DELETE FROM meg_societe");
            db.Exec("DELETE FROM meg_dossier");
            Ouvrir();
            // With both rows gone, each check fails, and errmsg names the firm first and then the
            // dossier code.
            Assert.False(meg.isMegConfigure());
            Assert.Equal("Le societe CAB1 n'est pas configuré pour Meg.", meg.errmsg);
            Assert.False(meg.isMegDossierExiste());
            Assert.Equal("Le adresse D1 n'exite pas dans Meg.", meg.errmsg);
        }

        [Fact]
        public void SetCodeDossier_refuse_un_code_inconnu_et_Connect_une_version_trop_ancienne()
        {
            // Before Connect, SetCodeDossier fails even for an existing code.
            Assert.False(meg.SetCodeDossier("D1"));
            Assert.True(Connecter(), meg.errmsg);
            Assert.False(meg.SetCodeDossier("XX"));
            Assert.Equal("Code adresse inexistant", meg.errmsg);

            using (var ancienne = new BaseDeTest(500))
            {
                // A fresh instance is used so the refusal comes from Connect's version check, not
                // from meg's open connection.
                var autre = new BRIDATOMeg();
                Assert.False(autre.Connect(BaseDeTest.Utilisateur, BaseDeTest.MotDePasse, BaseDeTest.Serveur, ancienne.Nom));
                Assert.Equal("La version de DiaClient installée n'est pas compatible. Version 11.000 Minimum", autre.errmsg);
                autre.Deconnect();
            }
        }

        // Job 2
        [Fact]
        public void AjouteCompteComptable_puis_Applique_envoie_le_plan_comptable()
        {
            Ouvrir();
            // 0 means accepted. The code is stored upper-cased, as the plan query later shows with
            // 411DUPONT.
            Assert.Equal(0, meg.AjouteCompteComptable(Compte("411dupont", "Dupont")));
            Assert.Equal(0, meg.AjouteCompteComptable(Compte("601000", "Achats")));
            // -2 marks a code the component refuses, and 1 a missing label. Neither account is
            // queued, so only two accounts reach meg_compte.
            Assert.Equal(-2, meg.AjouteCompteComptable(Compte("9ZZ", "Interdit")));
            Assert.Equal("Le code est inexistant : 9ZZ", meg.errmsg);
            Assert.Equal(1, meg.AjouteCompteComptable(Compte("512000", null)));
            Assert.Equal("La rubrique libelle est manquante", meg.errmsg);
            // Applique sends the queued accounts. 601000 already existed with another label and
            // ends with the label sent here.
            Assert.True(meg.Applique(), meg.errmsg);

            var plan = db.Cnx.Select("SELECT sCompte, sLibelle FROM meg_compte WHERE idAdr=@p0 ORDER BY sCompte", adrId).Rows.Cast<System.Data.DataRow>()
                .Select(r => r[0] + "=" + r[1]);
            Assert.Equal(new[] { "411DUPONT=Dupont", "601000=Achats" }, plan);
            // Applique clears the dossier: nothing more is taken before SetCodeDossier.
            Assert.Equal(-1, meg.AjouteCompteComptable(Compte("512000", "Banque")));
            Assert.Equal("Code adresse inexistant", meg.errmsg);
        }

        [Fact]
        public void Applique_refuse_par_Meg_garde_les_comptes_en_attente()
        {
            Ouvrir();
            Assert.Equal(0, meg.AjouteCompteComptable(Compte("512000", "Banque")));
            // Removing the dossier row makes the upload fail. The short message goes to errmsg and
            // the detail to errmsgcomplet.
            db.Exec("DELETE FROM meg_dossier");
            Assert.False(meg.Applique());
            Assert.Equal("Erreurs lors de la sauvegarde du plan comptable", meg.errmsg);
            Assert.Contains("inconnu du serveur Meg", meg.errmsgcomplet);

            db.Exec("INSERT INTO meg_dossier (idAdr) VALUES (@p0)", adrId);
            // The second Applique succeeds without the account being added again, so the failed
            // call left 512000 queued.
            Assert.True(meg.Applique(), meg.errmsg);
            Assert.Equal("Banque", db.Valeur("SELECT sLibelle FROM meg_compte WHERE sCompte='512000'"));
        }

        [Fact]
        public void AjouteCompteComptable_refuse_hors_connexion_ou_hors_Meg()
        {
            // Without a connection the call returns -1 and errmsg reads Non connecté.
            Assert.Equal(-1, meg.AjouteCompteComptable(Compte("512000", "Banque")));
            Assert.Equal("Non connecté", meg.errmsg);
            db.Exec("DELETE FROM meg_societe");
            Ouvrir();
            // With CAB1 missing from meg_societe, the account is refused with -1 even after
            // connecting and selecting D1.
            Assert.Equal(-1, meg.AjouteCompteComptable(Compte("512000", "Banque")));
        }

        // Job 3
        [Fact]
        public void EcrituresComptablesExport_ecrit_les_exports_de_la_periode()
        {
            Ouvrir();
            // The range covers both exports, so the call returns 0. dateHeureLastExport takes the
            // latest export's stored time to the millisecond, in yyyyMMddHHmmssfff.
            Assert.Equal(0, meg.EcrituresComptablesExport(rep, "20260301000000", "20260302235959", true));
            Assert.Equal("20260302083000250", meg.dateHeureLastExport);

            // Each export becomes MEG_<dossier>_<yyyyMMddHHmmssfff>.csv. The file holds a header
            // and one line per entry line. sens is D or C from bDebit, and a null auxiliary leaves
            // an empty field.
            string[] achats = File.ReadAllLines(Path.Combine(rep, "MEG_D1_20260301120000000.csv"));
            Assert.Equal(new[]
            {
                "journal;application;date;piece;compte;auxiliaire;libelle;montant;sens",
                "AC;Meg Achats;20260227;F001;601000;;Fournitures;100.5;D",
                "AC;Meg Achats;20260227;F001;401000;FOUR1;Fournitures;-100.5;C",
            }, achats);
            // The piece with content is written under its own name, next to the CSV files.
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(rep, "F001.pdf")));
            Assert.True(File.Exists(Path.Combine(rep, "MEG_D1_20260302083000250.csv")));
        }

        [Fact]
        public void EcrituresComptablesExport_sans_export_ou_avec_une_date_fausse()
        {
            Ouvrir();
            // -3 means no export falls in the range, and the folder stays empty.
            Assert.Equal(-3, meg.EcrituresComptablesExport(rep, "20250101000000", "20251231235959"));
            Assert.Empty(Directory.GetFiles(rep));
            // A start date outside the compact form gives -1. The message begins with the target
            // folder.
            Assert.Equal(-1, meg.EcrituresComptablesExport(rep, "2026-03-01", "20261231235959"));
            Assert.StartsWith("Erreur de l'export des ecritures comptables meg (" + rep, meg.errmsg);
        }

        // Job 4
        [Fact]
        public void demandeExportsComptable_puis_recupereEcrituresComptable_donne_les_ecritures()
        {
            var statuts = new List<string>();
            // Each status event is recorded as current/total, with disponible appended when the
            // flag is set. Two exports give 1/2, 2/2, then 2/2 disponible.
            meg.EventStatutExport += (s, e) => statuts.Add(e.encours + "/" + e.total + (e.disponible ? " disponible" : ""));
            Ouvrir();
            Assert.Equal(0, meg.demandeExportsComptable("20260301000000", "20260302235959", true));
            Assert.Equal(new[] { "1/2", "2/2", "2/2 disponible" }, statuts);
            // Here the marker is one millisecond past the last export's stored time and converted
            // to UTC. In job 3 the stored time is kept as is.
            Assert.Equal(new DateTime(2026, 3, 2, 8, 30, 0, 251).ToUniversalTime().ToString("yyyyMMddHHmmssfff"), meg.dateHeureLastExport);
            // recupereEcrituresComptable fills meg.exports from the request made just before.
            // Without such a request it returns 1, as a later test shows.
            Assert.Equal(0, meg.recupereEcrituresComptable());

            Assert.Equal(2, meg.exports.export.Length);
            // Results nest as export, then journal, then entry, then lines. The first export holds
            // only journal AC.
            BRIDATOJournal journal = Assert.Single(meg.exports.export[0].journaux);
            Assert.Equal("AC", journal.codeJournal);
            Assert.Equal("Meg Achats", journal.libelleApplication);
            BRIDATOEcriture ecriture = Assert.Single(journal.ecrituresComptables);
            Assert.Equal("F001", ecriture.numPiece);
            Assert.Equal("20260227", ecriture.date);
            Assert.True(ecriture.piecesJointes);
            Assert.Equal("Pièce illisible\r\n", ecriture.errPieces);
            BRIDATOLigneEcriture ligne = ecriture.lignes[0];
            Assert.Equal("601000", ligne.compteComptable);
            // The account label comes from meg_compte. The line's own sLibelle goes to
            // libelleEcriture instead.
            Assert.Equal("Achats de fournitures", ligne.libelleCompteComptable);
            Assert.Equal(100.5, ligne.montant);
            Assert.True(ligne.isDebit);
            Assert.Equal("Fournitures", ligne.libelleEcriture);
            Assert.Equal("20260331", ligne.date);
            Assert.Equal("FOUR1", ecriture.lignes[1].compteComptableAuxiliaire);
            Assert.Equal("VT", meg.exports.export[1].journaux[0].codeJournal);
        }

        [Fact]
        public void demandeExportsComptable_refuse_une_date_hors_format_compact()
        {
            Ouvrir();
            // Return 2 means an invalid date. A dashed form is refused, and so is a compact date
            // for a day the month does not have.
            Assert.Equal(2, meg.demandeExportsComptable("2026-03-01 00:00:00", "20260302235959"));
            Assert.Equal("La date de debut 2026-03-01 00:00:00 n'est pas valide.", meg.errmsg);
            Assert.Equal(2, meg.demandeExportsComptable("20260301000000", "20260230000000"));
            Assert.Equal("La date de fin 20260230000000 n'est pas valide.", meg.errmsg);
        }

        [Fact]
        public void recupereEcrituresComptable_sans_demande_et_exports_sans_pieces_jointes()
        {
            Ouvrir();
            // With no earlier request, the call returns 1 and errmsg reads Aucun exports
            // disponibles.
            Assert.Equal(1, meg.recupereEcrituresComptable());
            Assert.Equal("Aucun exports disponibles", meg.errmsg);
            Assert.Equal(-3, meg.demandeExportsComptable("20250101000000", "20251231235959"));
            // A one-day range catches only the first export. This call omits the trailing true
            // that job 4 passed.
            Assert.Equal(0, meg.demandeExportsComptable("20260301000000", "20260301235959"));
            Assert.Equal(0, meg.recupereEcrituresComptable());
            BRIDATOEcriture ecriture = Assert.Single(meg.exports.export).journaux[0].ecrituresComptables[0];
            // Without that trailing argument, F001 comes back with piecesJointes false and
            // errPieces null, although two pieces are stored for it.
            Assert.False(ecriture.piecesJointes);
            Assert.Null(ecriture.errPieces);
        }

        // Job 5
        [Fact]
        public void setExportDate_puis_getExportDate_rend_le_repere()
        {
            Ouvrir();
            // Before any marker is saved, getExportDate returns an empty string.
            Assert.Equal("", meg.getExportDate());
            Assert.Equal(0, meg.setExportDate("20260302083000251"));
            Assert.Equal("20260302083000251", meg.getExportDate());
            // The marker from an export is written back through setExportDate; after that,
            // getExportDate returns the same 17 characters.
            meg.dateHeureLastExport = "20260401000000000";
            Assert.Equal(0, meg.setExportDate(meg.dateHeureLastExport));
            Assert.Equal("20260401000000000", meg.getExportDate());
        }

        [Fact]
        public void setExportDate_refuse_une_date_mal_formee()
        {
            Ouvrir();
            // An 8-digit marker instead of a 17-digit one gives -1 and leaves the saved marker
            // empty.
            Assert.Equal(-1, meg.setExportDate("20260302"));
            Assert.Equal("Erreur lors de l'enregistrement de la date export", meg.errmsg);
            Assert.Equal("", meg.getExportDate());
        }
    }
}

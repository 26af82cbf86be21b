/*
 * Exercises BRIDATOJeFacture against a throwaway BaseDeTest database. The constructor creates
 * dossier JF1 and grants the upper-cased test user firm CAB1. Each test connects, either through
 * IACDCommon or through ConnectService, then checks the invoice calls in one of two ways: through
 * the component's own lists, or by querying jefacture_facture directly. Dispose disconnects the
 * component before the database is disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIDATO.DiaClient.Metier;
using NordaVex.JeFacture;
using Xunit;

namespace NordaVex.Tests
{
    public class JeFactureTests : IDisposable
    {
        private readonly BaseDeTest db = new BaseDeTest();
        private readonly BRIDATOJeFacture jf = new BRIDATOJeFacture();
        /// <summary>
        /// Row id of dossier JF1 from db.Dossier; the storage test filters jefacture_facture by it.
        /// </summary>
        private readonly long adr;

        public JeFactureTests()
        {
            adr = db.Dossier("JF1", "Dossier jeFacture");
            // sColCode receives the test user in upper case. INSERT IGNORE lets the statement pass
            // when the server rejects the row as a duplicate.
            db.Exec("INSERT IGNORE INTO autorisation (sColCode, sSocCode) VALUES (@p0, 'CAB1')", BaseDeTest.Utilisateur.ToUpper());
        }

        public void Dispose()
        {
            jf.Deconnect();
            db.Dispose();
        }

        private bool Connecter(BaseDeTest b) => ((IACDCommon)jf).Connect(BaseDeTest.Utilisateur, BaseDeTest.MotDePasse, BaseDeTest.Serveur, b.Nom);

        [Fact]
        public void chargerListeFacture_lit_les_factures_du_dossier_sur_la_plateforme()
        {
            // Plateforme is a static map keyed by dossier code, so its content outlives this
            // instance. The second entry leaves dtCrea, dtModif and status unset.
            BRIDATOMetierJeFacture.Plateforme["JF1"] = new List<BRIDATO.DiaClient.Metier.FacturePropriete>
            {
                new BRIDATO.DiaClient.Metier.FacturePropriete { id = "F-1", taille = 2048, dtCrea = 20240105, dtModif = 20240110, typeFact = 1, status = 3 },
                new BRIDATO.DiaClient.Metier.FacturePropriete { id = "F-2", taille = 100, typeFact = 2 },
            };
            // Through IACDCommon the version check runs and the business object is made.
            Assert.True(Connecter(db), jf.errmsg);
            Assert.True(jf.chargerListeFacture("JF1"), jf.errmsg);

            // Unset fields read back as 0, so F-2 gives "F-2 100 0 0 2 0". The value given as
            // typeFact on input comes back as typeFacture.
            Assert.Equal(new[] { "F-1 2048 20240105 20240110 1 3", "F-2 100 0 0 2 0" },
                jf.facturesPropriete.Select(f => string.Join(" ", f.id, f.taille, f.dtCrea, f.dtModif, f.typeFacture, f.status)));
            Assert.Equal(2, jf.nbfacturesPropriete());
            Assert.Equal("F-2", jf.facturePropriete(1).id);
            // Index 2 is past the two loaded entries, and facturePropriete returns null there
            // instead of throwing.
            Assert.Null(jf.facturePropriete(2));

            // A dossier code absent from the database makes the load fail. The reason goes to
            // errmsgcomplet.
            Assert.False(jf.chargerListeFacture("INCONNU"));
            Assert.Equal("Le dossier n'existe pas dans DiaClient", jf.errmsgcomplet);
        }

        [Fact]
        public void stockerFacture_puis_factureExiste_et_affecterDatesRecup()
        {
            Assert.True(jf.ConnectService(BaseDeTest.Utilisateur, BaseDeTest.MotDePasse, BaseDeTest.Serveur, db.Nom), jf.errmsg);
            Assert.True(jf.stockerFacture("JF1", "F-9", 512, 1, 2), jf.errmsg);
            // Storing the same id a second time updates the row, so the query below reads the
            // second size and status: 600 and 4.
            Assert.True(jf.stockerFacture("JF1", "F-9", 600, 1, 4), jf.errmsg);
            Assert.True(jf.factureExiste("F-9"));
            Assert.False(jf.factureExiste("F-10"));
            Assert.Equal("600 4", db.Valeur("SELECT CONCAT(iTaille, ' ', iStatus) FROM jefacture_facture WHERE idAdr=@p0", adr));

            // affecterDatesRecup stamps dDateRecup with today's date in yyyyMMdd form.
            Assert.True(jf.affecterDatesRecup(), jf.errmsg);
            Assert.Equal(DateTime.Today.ToString("yyyyMMdd"), db.Valeur("SELECT dDateRecup FROM jefacture_facture WHERE sId='F-9'"));
        }

        [Fact]
        public void Connect_refuse_une_base_trop_ancienne_meme_par_IACDCommon()
        {
            using (var ancienne = new BaseDeTest(300))
            {
                // A database built with BaseDeTest(300) fails the version check even when Connect
                // goes through IACDCommon. The message contains the minimum version.
                Assert.False(Connecter(ancienne));
                Assert.Contains("8.000", jf.errmsg);
            }
        }
    }
}

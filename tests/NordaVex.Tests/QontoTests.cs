/*
 * Tests BRIDATOQonto against a database seeded in the constructor with two dossiers, an
 * authorisation row for the current user, a token for the first dossier only, and four
 * transactions over two accounts. SetCodeDossier selects the dossier, and DossierActif depends on
 * that dossier having a token. The movement calls then filter transactions by a period given as
 * day/month/year strings.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using NordaVex.Qonto;
using Xunit;

namespace NordaVex.Tests
{
    public class QontoTests : IDisposable
    {
        private readonly BaseDeTest db = new BaseDeTest();
        private readonly BRIDATOQonto qonto = new BRIDATOQonto();

        public QontoTests()
        {
            long d1 = db.Dossier("D1", "Dossier 1");
            db.Dossier("D2", "Sans jeton");
            // INSERT IGNORE skips a duplicate authorisation row instead of failing; the user code
            // is stored upper-cased.
            db.Exec("INSERT IGNORE INTO autorisation (sColCode, sSocCode) VALUES (@p0, 'CAB1')", BaseDeTest.Utilisateur.ToUpper());
            db.Exec("INSERT INTO qonto_jeton (idAdr, sJeton) VALUES (@p0, 'jeton')", d1);
            // Three rows fall in the first tested month, on two accounts; the fourth is at
            // midnight on the next month's first day, so it only appears in the later period.
            db.Exec("INSERT INTO qonto_transaction (idAdr, sCompte, sId, sLibelle, rMontant, dhReglement) VALUES "
                + "(@p0,'FR76A','t1','Loyer',-800,'2026-03-01 09:00'),(@p0,'FR76A','t2','Vente',1200.5,'2026-03-31 18:00'),"
                + "(@p0,'FR76B','t3','Frais',-12,'2026-03-15 00:00'),(@p0,'FR76A','t4','Avril',5,'2026-04-01 00:00')", d1);
            Assert.True(qonto.Connect(BaseDeTest.Utilisateur, BaseDeTest.MotDePasse, BaseDeTest.Serveur, db.Nom), qonto.errmsg);
        }

        public void Dispose()
        {
            qonto.Deconnect();
            db.Dispose();
        }

        [Fact]
        public void RecupererMouvementsBancaire_rend_les_mouvements_de_la_periode_par_compte()
        {
            Assert.True(qonto.SetCodeDossier("D1"));
            Assert.True(qonto.DossierActif());
            // The JSON is keyed by account, each holding an array of movements. The row stamped
            // late on the period's last day is included, so the end date covers the whole day.
            JObject json = JObject.Parse(qonto.RecupererMouvementsBancaire("01/03/2026", "31/03/2026"));
            Assert.Equal(new[] { "t1", "t2" }, json["FR76A"].Select(t => (string)t["Id"]));
            Assert.Equal(-12m, (decimal)json["FR76B"][0]["Montant"]);
            // MouvementsBancaire only reports whether the period holds any movement: the next
            // month has one, and the month after has none.
            Assert.True(qonto.MouvementsBancaire("01/04/2026", "30/04/2026"));
            Assert.False(qonto.MouvementsBancaire("01/05/2026", "31/05/2026"));
        }

        [Fact]
        public void Un_dossier_sans_jeton_ou_inconnu_n_est_pas_actif()
        {
            Assert.True(qonto.SetCodeDossier("D2"));
            Assert.False(qonto.DossierActif());
            // Without a token the result is an empty string, not the empty JSON object returned
            // for a bad date.
            Assert.Equal("", qonto.RecupererMouvementsBancaire("01/03/2026", "31/03/2026"));
            Assert.False(qonto.SetCodeDossier("INCONNU"));
        }

        [Fact]
        public void Une_date_invalide_est_une_erreur()
        {
            Assert.True(qonto.SetCodeDossier("D1"));
            // A date that is not in day/month/year form gives {} and sets errmsg; month 13 makes
            // the boolean call return false.
            Assert.Equal("{}", qonto.RecupererMouvementsBancaire("2026-03-01", "31/03/2026"));
            Assert.NotEqual("", qonto.errmsg);
            Assert.False(qonto.MouvementsBancaire("01/03/2026", "31/13/2026"));
            Assert.NotEqual("", qonto.errmsg);
        }
    }
}

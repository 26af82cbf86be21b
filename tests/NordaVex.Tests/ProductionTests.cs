/*
 * Tests BRIDATOProduction against a database that BaseDeTest creates for each test. Environment
 * records are written with setEnvironnement, which also updates an existing code; they are then
 * read by code or by position and deleted. ConnectService is expected to refuse a base built with
 * BaseDeTest(501). Dispose closes the connection before disposing of the database.
 */
using System;
using NordaVex.Production;
using Xunit;

namespace NordaVex.Tests
{
    public class ProductionTests : IDisposable
    {
        private readonly BaseDeTest db = new BaseDeTest();
        private readonly BRIDATOProduction prod = new BRIDATOProduction();

        public void Dispose()
        {
            prod.Deconnect();
            db.Dispose();
        }

        [Fact]
        public void Environnements_sont_enregistres_lus_et_supprimes()
        {
            Assert.True(prod.Connect(BaseDeTest.Utilisateur, BaseDeTest.MotDePasse, BaseDeTest.Serveur, db.Nom), prod.errmsg);
            Assert.False(prod.isConnexionNomade);
            // The code is new here, so the record is inserted; saving the edited copy below
            // changes the label in place, so the count stays at 1.
            Assert.True(prod.setEnvironnement(new BRIDATOEnvironnement { code = "E1", libelle = "Production", srvData = "127.0.0.1", srvCommun = "127.0.0.2" }), prod.errmsg);

            BRIDATOEnvironnement env = prod.getEnvironnement("E1");
            Assert.Equal("Production 127.0.0.1 127.0.0.2", env.libelle + " " + env.srvData + " " + env.srvCommun);
            env.libelle = "Prod";
            Assert.True(prod.setEnvironnement(env));
            Assert.Equal(1, prod.getNbEnvironnements());
            Assert.Equal("Prod", prod.getEnvironnementPosition(0).libelle);
            // Positions are 0-based, and one past the end gives null.
            Assert.Null(prod.getEnvironnementPosition(1));

            Assert.True(prod.supprimerEnvironnement("E1"));
            // A second delete of the same code returns false, and a record with no code is
            // refused.
            Assert.False(prod.supprimerEnvironnement("E1"));
            Assert.Null(prod.getEnvironnement("E1"));
            Assert.Equal("L'environnement E1 est inexistant.", prod.errmsg);
            Assert.False(prod.setEnvironnement(new BRIDATOEnvironnement()));
        }

        [Fact]
        public void ConnectService_ouvre_et_refuse_une_base_trop_ancienne()
        {
            Assert.True(prod.ConnectService(BaseDeTest.Utilisateur, BaseDeTest.MotDePasse, BaseDeTest.Serveur, db.Nom), prod.errmsg);
            using (var ancienne = new BaseDeTest(501))
            {
                // A separate instance is used so that the shared prod connection stays open; the
                // refusal text is expected to contain 13.000.
                var p = new BRIDATOProduction();
                Assert.False(p.ConnectService(BaseDeTest.Utilisateur, BaseDeTest.MotDePasse, BaseDeTest.Serveur, ancienne.Nom));
                Assert.Contains("13.000", p.errmsg);
                p.Deconnect();
            }
        }

        [Fact]
        public void Sans_connexion_rien_n_est_lu()
        {
            // Without Connect, the first call sets one message and getNbEnvironnements replaces it
            // with another, so each message is checked right after its call.
            Assert.False(prod.isConnexionNomade);
            Assert.Equal("Non connecté", prod.errmsg);
            Assert.Equal(0, prod.getNbEnvironnements());
            Assert.Equal("Aucune connexion", prod.errmsg);
        }
    }
}

/*
 * Tests dossier data read through BRIDATOConnexion, dossier saving through BRIDATODossierClient,
 * and the BRIDATOUtils helpers, each against a fresh BaseDeTest database. Rows are seeded before
 * connecting, then read back through the dossier objects. The utilities test also uses the static
 * SIREN registry and an environment variable, both reset in finally blocks because they outlive
 * the test instance.
 */
using System;
using System.IO;
using System.Linq;
using BRIDATO.Util;
using NordaVex.Connexion;
using NordaVex.Dossier;
using NordaVex.Utils;
using Xunit;

namespace NordaVex.Tests
{
    public class DossierTests : IDisposable
    {
        private readonly BaseDeTest db = new BaseDeTest();
        private readonly BRIDATOConnexion cnx = new BRIDATOConnexion();

        public void Dispose()
        {
            cnx.Deconnect();
            db.Dispose();
        }

        /// <summary>
        /// Takes BRIDATOCommon so one helper connects the connection, the dossier client and the
        /// utilities object with the same test credentials.
        /// </summary>
        private bool Connecter(BRIDATOCommon c) => c.Connect(BaseDeTest.Utilisateur, BaseDeTest.MotDePasse, BaseDeTest.Serveur, db.Nom);

        [Fact]
        public void Donnees_d_un_dossier()
        {
            long presc = db.Dossier("PRESC", "Prescripteur");
            long id = db.Dossier("D1", "Alpha");
            long lie = db.Dossier("D2", "Filiale");
            db.Exec("INSERT INTO pays (sCode, sCodea2, sLibelle) VALUES ('FRA', 'FR', 'France')");
            db.Exec("UPDATE adresse SET sAdr1='1 rue A', sVille='Lyon', sPostalCode='69001', sPaysCode='FRA', sTarifCode='T1', idPresc=@p0, sImposition='IS', iTypeintFisc=2 WHERE idId=@p1", presc, id);
            db.Exec("INSERT INTO banqueclient (idAdr, Libelle, IBAN, isDefaut) VALUES (@p0, 'Banque A', 'FR76', 1)", id);
            db.Exec("INSERT INTO corresp (sCode, sNom, sPrenom, rChiffre1, rChiffre2, sTexte3, sTexte4) VALUES ('C1', 'Martin', 'Eve', 1, 2, 't3', 't4')");
            long cor = Convert.ToInt64(db.Valeur("SELECT idId FROM corresp"));
            db.Exec("INSERT INTO adresse_corresp (idAdr, idCorresp, iType) VALUES (@p0, @p1, 4)", id, cor);
            db.Exec("INSERT INTO relation (idAdr, oCorrespID, rMNbpart) VALUES (@p0, @p1, 50)", id, cor);
            db.Exec("INSERT INTO relation (idAdr, oAdresseID, rMNbpart) VALUES (@p0, @p1, 10)", id, lie);
            // EX1 covers the current year, so it is expected as exerciceCourant. EX0 covers 2000,
            // so the date 20000630 maps to it alone.
            string an = DateTime.Today.Year.ToString();
            db.Exec("INSERT INTO exercice (idAdr, sCode, dDateDeb, dDateFin) VALUES (@p0, 'EX1', @p1, @p2), (@p0, 'EX0', '20000101', '20001231')", id, an + "0101", an + "1231");
            Assert.True(Connecter(cnx));

            IACDDossier d = cnx.getDossier("D1");
            // iTypeintFisc 2 is expected to read back as "M", and the country fields come from the
            // pays row joined on FRA.
            Assert.Equal(new[] { "Alpha", "1 rue A", "Lyon", "69001", "France", "FR", "T1", "IS", "M" },
                new[] { d.nom, d.adresse1, d.ville, d.codePostal, d.libPays, d.codeA2Pays, d.codeTarif, d.regimeImposition, d.typeIntegrationFiscale });
            Assert.Equal("Prescripteur", d.prescripteur.nom);
            Assert.Equal("FR76", d.banques.Single().IBAN);
            // getcorrespondants(type) needs the concrete Dossier; type 4 matches the
            // adresse_corresp row.
            Correpondant c = ((Connexion.Dossier)d).getcorrespondants(4).Single();
            Assert.Equal(new object[] { "Martin", 2m, "t4" }, new object[] { c.nom, c.chiffre2, c.texte4 });
            Assert.Equal("Martin", d.getcorrespondant(cor.ToString()).nom);
            Assert.Equal(1, d.getNbRelCorrespondant);
            // Parts come back as a string, and the linked dossier as its adresse id.
            Assert.Equal("50", d.getRelCorrespondant(0).NbParts);
            Assert.Equal("D2", d.getRelDossier(0).AdrId);
            Assert.Equal("EX1", d.exerciceCourant.code);
            Assert.Equal(new[] { "EX0" }, d.RecupererExoCodeDossier("20000630"));
            Assert.Empty(d.optionIsuite);
            // A Dossier built from an empty adresse record with null second argument is not AVAC.
            Assert.False(new Connexion.Dossier(new BRIDATO.DiaClient.Gestion.BRIDATOEnrAdresse(), null).isAvac);

            Assert.True(d.isSynchroNecessaire(1));
            // Marking product 1 as synced leaves product 2 still needing a sync.
            d.MajSynchro(1);
            Assert.False(d.isSynchroNecessaire(1));
            Assert.True(d.isSynchroNecessaire(2));
        }

        [Fact]
        public void Sauvegarde_d_un_dossier_modifie()
        {
            long id = db.Dossier("D1", "Alpha");
            var client = new BRIDATODossierClient();
            Assert.True(Connecter(cnx));
            Assert.True(Connecter(client), client.errmsg);
            Connexion.Dossier d = cnx.getDossier("D1");
            d.MajSynchro(1);
            d.regimeImposition = "IR";
            d.tenue = "T";
            // Saving changes writes sImposition, and a freshly loaded dossier needs sync for
            // product 1 again even though it was marked synced before the save.
            Assert.True(client.creatModifDossier(d), client.errmsg);
            Assert.Equal("IR", db.Valeur("SELECT sImposition FROM adresse WHERE idId=@p0", id));
            Assert.True(cnx.getDossier("D1").isSynchroNecessaire(1));

            // A null dossier and an empty Dossier are both refused; the empty one reports that no
            // dossier matches the code.
            Assert.False(client.creatModifDossier(null));
            Assert.False(client.creatModifDossier(new Connexion.Dossier(null, null)));
            Assert.Equal("Aucun dossier ne correspond au code demandé", client.errmsg);
            // Level 300 is below what the dossier client accepts, and its message cites 8.000.
            db.Exec("UPDATE parametre SET sValeur='300' WHERE sSection='DIACLIENT'");
            Assert.False(Connecter(client));
            Assert.Contains("8.000", client.errmsg);
        }

        [Fact]
        public void Utilitaires_registres_hash_et_courriel()
        {
            var u = new BRIDATOUtils();
            // The registry is static and shared, so the finally block clears it for other tests.
            BRIDATORecupInfoDossier.Registre.Add(new BRIDATORecupInfoDossier.InfoDossier { SIREN = "123456789", NIC = "00012", RaisonSociale = "Alpha Conseil", Ville = "Lyon", Num_IntraCom = "FR00123456789" });
            BRIDATORecupInfoDossier.Registre.Add(new BRIDATORecupInfoDossier.InfoDossier { SIREN = "123456789", NIC = "00020", RaisonSociale = "Alpha Conseil", Ville = "Paris" });
            try
            {
                Assert.True(Connecter(u));
                Assert.Equal("Lyon", u.getInfoDossierFromSiret("12345678900012").Ville);
                // Spaces inside the SIREN are ignored, and both establishments are found.
                Assert.Equal(2, u.getInfoDossierFromSiren("123 456 789").Length);
                // The name search matches the lower-case text and keeps only the entry in the
                // given city.
                Assert.Equal("Paris", u.getInfoDossierFromNom("alpha", "Paris").Single().Ville);
                Assert.Equal("00012", u.getInfoDossierFromTVA("FR00123456789").NIC);
                Assert.Null(u.getInfoDossierFromSiret("99999999900000"));
                // The SIRETs kept from one SIREN do not hide another company's.
                BRIDATORecupInfoDossier.Registre.Add(new BRIDATORecupInfoDossier.InfoDossier { SIREN = "987654321", NIC = "00011", Ville = "Nantes" });
                Assert.Equal(2, u.getSiretDossierFromSiren("123456789").Length);
                Assert.Equal("Nantes", u.getInfoDossierFromSiret("98765432100011").Ville);
            }
            finally
            {
                BRIDATORecupInfoDossier.Registre.Clear();
            }

            string hash = u.getHash("secret");
            Assert.True(u.isHashValid(hash, "secret"));
            Assert.False(u.isHashValid(hash, "autre"));
            // Version 1 hashes still validate; version 9 gives an empty hash and sets errmsg.
            Assert.True(u.isHashValid(u.getHash("secret", 1), "secret"));
            Assert.Equal("", u.getHash("secret", 9));
            Assert.NotEqual("", u.errmsg);

            string boite = Path.Combine(Path.GetTempPath(), "nvx_" + Guid.NewGuid().ToString("N"));
            // With this variable set, sendOutlookMail writes the message as a file in that
            // directory. The test expects one file with the recipients joined by ", ", and a
            // missing attachment to set errmsg.
            Environment.SetEnvironmentVariable("NORDAVEX_BOITE_ENVOI", boite);
            try
            {
                u.sendOutlookMail("Objet", "<p>Bonjour</p>", "a@x.fr; b@x.fr", null, null, null);
                Assert.Equal("", u.errmsg);
                Assert.Contains("To: a@x.fr, b@x.fr", File.ReadAllText(Directory.GetFiles(boite).Single()));
                u.sendOutlookMail("Objet", "", "a@x.fr", "", "", Path.Combine(boite, "absent.pdf"));
                Assert.NotEqual("", u.errmsg);
            }
            finally
            {
                Environment.SetEnvironmentVariable("NORDAVEX_BOITE_ENVOI", null);
                Directory.Delete(boite, true);
            }
        }
    }
}

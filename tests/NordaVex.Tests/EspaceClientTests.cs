/*
 * Exercises BRIDATOEspaceClient against a per-test portal whose address reaches the client through
 * the NORDAVEX_ESPACECLIENT_URL environment variable. The constructor picks that address,
 * registers one programme on the portal and stores a contract number, so every test starts from
 * the same portal and database state. Calls that need a session go through Connecter first. The
 * tests also check what each call returns, and which error text it leaves, when no session exists
 * or when the address is missing. Dispose clears the variable before disconnecting, so the address
 * cannot carry over into later tests.
 */
using System;
using System.Linq;
using BRIDATOPortailClient = BRIDATO.Util.BRIDATOPortailClient;
using BRIDATOInformationClient = BRIDATO.Util.BRIDATOInformationClient;
using NordaVex.Connexion;
using NordaVex.EspaceClient;
using Xunit;

namespace NordaVex.Tests
{
    public class EspaceClientTests : IDisposable
    {
        private readonly BaseDeTest db = new BaseDeTest();
        private readonly BRIDATOEspaceClient ec = new BRIDATOEspaceClient();
        private readonly BRIDATOPortailClient portail;

        public EspaceClientTests()
        {
            // Each test has its own portal stand-in, at an address of this machine.
            string adresse = "http://127.0.0.1:" + (20000 + (Guid.NewGuid().GetHashCode() & 0x7fff)) + "/";
            // The port is 20000 plus the hash masked to its low 15 bits, so it lies between 20000
            // and 52767 and is never negative. The same address is written to the variable read by
            // the client and passed to the portal object.
            Environment.SetEnvironmentVariable("NORDAVEX_ESPACECLIENT_URL", adresse);
            portail = BRIDATOPortailClient.A(adresse);
            // Programme 12 is what the later tests resolve by name and compare versions against;
            // its Version and Date come back from RecupererDerniereVersion.
            portail.Programmes.Add(new BRIDATOPortailClient.Programme { IdProgramme = 12, Nom = "SuiteComptaExpert", Version = "14.2", Date = "2024-03-01", LienTelechargement = "http://127.0.0.1/sce.exe", LienLisezMoi = "http://127.0.0.1/lisez-moi" });
            // The contract that the first test reads back as info.Contrat comes from this
            // INSTALL/NUMERO_CONTRAT row.
            db.Exec("INSERT INTO parametre (sSection, sCle, sValeur) VALUES ('INSTALL', 'NUMERO_CONTRAT', 'C-42')");
        }

        public void Dispose()
        {
            // Clearing the variable first keeps this address from leaking into other tests run in
            // the same process.
            Environment.SetEnvironmentVariable("NORDAVEX_ESPACECLIENT_URL", null);
            ec.Deconnect();
            db.Dispose();
        }

        /// <summary>
        /// Fails the test with errmsg as its message when the session is refused, rather than
        /// letting later calls fail with a vaguer error.
        /// </summary>
        private void Connecter() => Assert.True(ec.Connect(BaseDeTest.Utilisateur, BaseDeTest.MotDePasse, BaseDeTest.Serveur, db.Nom), ec.errmsg);

        [Fact]
        public void EnvoyerInfoEspaceClient_envoie_les_rubriques_au_portail()
        {
            Connecter();
            ec.RemplirListeInfoEspaceClient(new BRIDATOInfoRubrique("SIRET", "12345678900011"));
            // Built through the parameterless constructor and filled field by field, unlike the
            // SIRET entry. Both ways of making a rubric are therefore sent, and the joined string
            // checks that they arrive in insertion order.
            var postes = (BRIDATOInfoRubrique)Activator.CreateInstance(typeof(BRIDATOInfoRubrique));
            postes.rubrique = "POSTES";
            postes.valeur = "4";
            ec.RemplirListeInfoEspaceClient(postes);
            Assert.True(ec.EnvoyerInfoEspaceClient(BRIDATOConnexion.CodeProduit.ComptaExpert, 2), ec.errmsgcomplet);

            // Single() also proves that exactly one send reached the portal.
            BRIDATOPortailClient.InfosClient info = portail.Infos.Single();
            Assert.Equal(BRIDATOInformationClient.BRIDATOEnumProgramme.suitecomptaexpert, info.Programme);
            Assert.Equal(BRIDATOInformationClient.TypeBase.TEST, info.TypeBase);
            Assert.Equal("C-42", info.Contrat);
            Assert.Equal("SIRET=12345678900011 POSTES=4", string.Join(" ", info.Rubriques.Select(r => r.rubrique + "=" + r.valeur)));
        }

        [Fact]
        public void EnvoyerInfoEspaceClient_echoue_hors_connexion_et_vers_l_adresse_par_defaut()
        {
            // Before Connecter the call fails at once with the short message.
            Assert.False(ec.EnvoyerInfoEspaceClient(BRIDATOConnexion.CodeProduit.SalaireExpert, 0));
            Assert.Equal("Non connecté", ec.errmsg);
            Connecter();
            // With the variable cleared, the client falls back to its built-in default host, which
            // cannot be reached here; the full message names that host.
            Environment.SetEnvironmentVariable("NORDAVEX_ESPACECLIENT_URL", null);
            Assert.False(ec.EnvoyerInfoEspaceClient(BRIDATOConnexion.CodeProduit.SalaireExpert, 0));
            Assert.Equal("Erreur de récupération", ec.errmsg);
            Assert.Contains("www.portail-client.example", ec.errmsgcomplet);
        }

        [Fact]
        public void RecupererIdProgramme_puis_RecupererDerniereVersion()
        {
            // This lookup succeeds before any Connect, unlike RecupererDerniereVersion below. An
            // unknown name gives an empty string, not null.
            Assert.Equal("12", ec.RecupererIdProgramme("SuiteComptaExpert"));
            Assert.Equal("", ec.RecupererIdProgramme("Inconnu"));
            Assert.Equal("Aucun programme trouvé", ec.errmsgcomplet);

            Assert.Null(ec.RecupererDerniereVersion("12"));
            Assert.Equal("Aucune connexion", ec.errmsg);
            Connecter();
            BRIDATODerniereVersion v = ec.RecupererDerniereVersion("12");
            Assert.Equal("12 14.2 2024-03-01 http://127.0.0.1/sce.exe", string.Join(" ", v.IdProgramme, v.Version, v.Date, v.LienTelechargement));
            // An unknown numeric id and a non-numeric id both give null.
            Assert.Null(ec.RecupererDerniereVersion("99"));
            Assert.Equal("Aucun résultat.", ec.errmsgcomplet);
            Assert.Null(ec.RecupererDerniereVersion("douze"));
        }

        [Fact]
        public void TesterCompatibilite_compare_aux_dernieres_versions()
        {
            Connecter();
            var versions = new BRIDATOVersions();
            versions.AjouterVersionProgramme(new BRIDATOVersionProgramme { IdProgramme = "12", Version = "14.2" });
            BRIDATOComptabiliteVersions ok = ec.TesterCompatibilite(versions);
            Assert.True(ok.EstCompatible);
            Assert.Equal(1, ok.RecupererNbVersionProgramme());
            Assert.Equal("SuiteComptaExpert", ok.RecupererVersionProgrammeRetour(0).NomProgramme);

            // The same BRIDATOVersions object is edited in place and sent again, so each call sees
            // every change made so far.
            versions.VersionProgrammes[0].Version = "14.1";
            Assert.False(ec.TesterCompatibilite(versions).EstCompatible);
            // One entry with a non-numeric id makes the whole call return null rather than a
            // partial result.
            versions.AjouterVersionProgramme(new BRIDATOVersionProgramme { IdProgramme = "x" });
            Assert.Null(ec.TesterCompatibilite(versions));
            Assert.Equal("Erreur lors du test de compatibilité.", ec.errmsg);
        }
    }
}

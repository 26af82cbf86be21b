using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NetEntreprise;
using NordaVex.APINetEntrprise;
using Xunit;

namespace NordaVex.Tests
{
    /// <summary>One net-entreprises stand-in for the whole test run; the NORDAVEX_NE_* settings point at it.</summary>
    internal static class NetEntrepriseDeTest
    {
        /// <summary>
        /// The server starts when this class is first used. Fields at 36 and 37 use it before the
        /// client at 38 is created, because field initializers run in the order they are written.
        /// So the environment variables are already set when BridatoApiNetEntreprise is built.
        /// </summary>
        public static readonly ServeurNetEntreprise Serveur = Demarrer();

        private static ServeurNetEntreprise Demarrer()
        {
            var serveur = new ServeurNetEntreprise();
            // Environment variables belong to the whole process, so every client in the run reads
            // the same settings.
            foreach (var reglage in serveur.Reglages) Environment.SetEnvironmentVariable(reglage.Key, reglage.Value);
            return serveur;
        }

        /// <summary>A declarant of its own for each test (the stand-in keeps every deposit of the run).</summary>
        public static string NouveauDeclarant(string motDePasse = "secret")
        {
            // Ticks has 18 digits today. Taking the 13 digits from position 5 and adding a leading
            // "9" gives a 14-digit SIRET.
            string siret = "9" + DateTime.Now.Ticks.ToString().Substring(5, 13);
            Serveur.AjouterCompte(siret, "DUPONT", "Jean", motDePasse);
            return siret;
        }
    }

    public class NetEntrepriseTests : IDisposable
    {
        private readonly string rep = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "nvx_ne_" + Guid.NewGuid().ToString("N"))).FullName;
        private readonly ServeurNetEntreprise serveur = NetEntrepriseDeTest.Serveur;
        private readonly string siret = NetEntrepriseDeTest.NouveauDeclarant();
        private readonly BridatoApiNetEntreprise api = new BridatoApiNetEntreprise();

        public void Dispose() => Directory.Delete(rep, true);

        private string Dsn(string contenu)
        {
            string fichier = Path.Combine(rep, Guid.NewGuid().ToString("N") + ".dsn");
            File.WriteAllText(fichier, contenu);
            return fichier;
        }

        /// <summary>
        /// Passes the client's full error text as the assertion message, so a failed deposit shows
        /// why. The acknowledgement XML must be written in rep with statut "reçu". Its id is
        /// returned for later searches.
        /// </summary>
        private string Deposer(string contenu)
        {
            Assert.True(api.DeposeDSN(siret, "DUPONT", "Jean", "secret", Dsn(contenu), rep, out string xml), api.GetErrMsgComplet());
            Assert.Equal(rep, Path.GetDirectoryName(xml));
            Assert.Equal("reçu", XElement.Load(xml).Element("statut").Value);
            return XElement.Load(xml).Element("id").Value;
        }

        [Fact]
        public void DeposeDSN_envoie_le_fichier_et_garde_l_accuse_de_reception()
        {
            // Production plus régime général sends the deposit to URLDEPOTRG, which is checked
            // against the call log at the end.
            api.SetServeurProd(true);
            api.SetRegimeGeneral(true);
            string id = Deposer("S10.G00.00.001,'DSN'");

            // Round trip: the search by id gives a retour with a url, and downloading that url
            // must return the exact deposited bytes.
            Assert.True(api.RechercherParID(siret, "DUPONT", "Jean", "secret", rep, id, out string retours));
            string url = XElement.Load(retours).Element("retour").Attribute("url").Value;
            Assert.True(api.TelechargerUrl(siret, "DUPONT", "Jean", "secret", rep, url, out string fichier));
            Assert.Equal("S10.G00.00.001,'DSN'", File.ReadAllText(fichier));
            Assert.Contains("POST /URLDEPOTRG/", serveur.Appels);
        }

        [Theory]
        [InlineData(true, true, "RG")]
        [InlineData(true, false, "MSA")]
        [InlineData(false, true, "RGTEST")]
        [InlineData(false, false, "MSATEST")]
        public void Les_recherches_vont_au_service_de_l_environnement_choisi(bool prod, bool regimeGeneral, string suffixe)
        {
            // Production adds nothing to the service name and test adds "TEST". Régime général
            // gives RG, otherwise MSA. Example: false, false gives MSATEST.
            api.SetServeurProd(prod);
            api.SetRegimeGeneral(regimeGeneral);
            // The shared server logs every call of the run, so only calls made after this count
            // are checked at 96.
            int avant = serveur.Appels.Count;
            string id = Deposer("DSN " + suffixe);
            // The first 9 digits of the SIRET form the SIREN that the parameter sheet is filed
            // under.
            serveur.AjouterFiche(siret.Substring(0, 9), "<fiches siren=\"" + siret.Substring(0, 9) + "\"><fiche id=\"F1\"/></fiches>");

            string mois = DateTime.Today.ToString("yyyy-MM");
            // The range ends at the current month, so it includes the deposit just made. The range
            // ending at 2024-03 at 89 must include nothing.
            Assert.True(api.RechercherParPlage(siret, "DUPONT", "Jean", "secret", rep, "2024-01", mois, out string plage));
            XElement liste = XElement.Load(plage);
            Assert.Equal("2024-01", liste.Attribute("debut").Value);
            Assert.Equal(new[] { id }, liste.Elements("retour").Select(r => r.Attribute("id").Value));
            Assert.True(api.RechercherParPlage(siret, "DUPONT", "Jean", "secret", rep, "2024-01", "2024-03", out plage));
            Assert.Empty(XElement.Load(plage).Elements("retour"));
            Assert.True(api.DepotParPlage(siret, "DUPONT", "Jean", "secret", rep, "2024-01", "", out string depots));
            Assert.Equal("URLDEPOT" + suffixe, XElement.Load(depots).Element("retour").Attribute("service").Value);
            Assert.True(api.RecupFicheParam(siret, "DUPONT", "Jean", "secret", siret.Substring(0, 9), rep, out string fiche));
            Assert.Equal("F1", XElement.Load(fiche).Element("fiche").Attribute("id").Value);

            var appels = serveur.Appels.Skip(avant).ToList();
            string[] services = { "URLCONNECT", "URLDEPOT", "URLRECHERCHE" };
            // Each of the three services must have been called with this environment's suffix, by
            // either GET or POST.
            Assert.All(services, s => Assert.Contains(appels, a => a.StartsWith("GET /" + s + suffixe + "/") || a.StartsWith("POST /" + s + suffixe + "/")));
            // The parameter-sheet service depends only on production versus test, not on the
            // regime.
            Assert.Contains(appels, a => a.StartsWith("GET /URLFICHEPARAM" + (prod ? "" : "TEST") + "/" + siret.Substring(0, 9)));
        }

        [Fact]
        public void Un_mauvais_mot_de_passe_ou_un_flux_inconnu_echoue_avec_GetErrMsg()
        {
            api.SetServeurProd(true);
            api.SetRegimeGeneral(true);
            // A wrong password gives false, an empty out path and the HTTP 401 message, and no XML
            // file is left in rep.
            Assert.False(api.DeposeDSN(siret, "DUPONT", "Jean", "faux", Dsn("DSN"), rep, out string xml));
            Assert.Equal("", xml);
            Assert.Equal("echec de connexion : erreur http 401 - Unauthorized", api.GetErrMsg());
            Assert.Empty(Directory.GetFiles(rep, "*.xml"));

            // An unknown id makes the search fail with a 404 in the message prefix.
            Assert.False(api.RechercherParID(siret, "DUPONT", "Jean", "secret", rep, "999999", out _));
            Assert.StartsWith("echec de recherche par id : erreur http 404", api.GetErrMsg());
        }
    }
}

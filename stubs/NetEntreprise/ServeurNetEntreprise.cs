// Stand-in for the net-entreprises services (sign-in, DSN deposit, return lists, downloads, FPOC sheets):
// a small HTTP server on 127.0.0.1 that keeps what it is given. Each service is reached under
// http://127.0.0.1:PORT/<SERVICE>/ where SERVICE is the name of its setting (URLCONNECTRG, URLDEPOTMSATEST,
// URLRECHERCHERG, URLFICHEPARAM, …); Reglages gives the NORDAVEX_NE_* variables that point the client at it.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace NetEntreprise
{
    public sealed class ServeurNetEntreprise : IDisposable
    {
        public static readonly string[] Services =
        {
            "UrlConnectRGTest", "UrlConnectMSATest", "UrlConnectRG", "UrlConnectMSA",
            "UrlRechercheRGTest", "UrlRechercheMSATest", "UrlRechercheRG", "UrlRechercheMSA",
            "UrlDepotRGTest", "UrlDepotMSATest", "UrlDepotRG", "UrlDepotMSA", "UrlFicheParamTest", "UrlFicheParam",
        };

        private sealed class Depot
        {
            public int Id; public string Siret; public string Service; public string Contenu;
            public string Jour = DateTime.Today.ToString("yyyy-MM-dd");

            /// <summary>Whether the day of receipt lies in the range, each bound a month (yyyy-MM) or a day (yyyy-MM-dd); an empty end leaves it open.</summary>
            public bool Dans(string debut, string fin) =>
                string.CompareOrdinal(Jour.Substring(0, Math.Min(debut.Length, 10)), debut) >= 0
                && (fin == "" || string.CompareOrdinal(Jour.Substring(0, Math.Min(fin.Length, 10)), fin) <= 0);
        }

        private readonly HttpListener ecoute = new HttpListener();
        private readonly object verrou = new object();
        private readonly Dictionary<string, string> comptes = new Dictionary<string, string>();
        private readonly Dictionary<string, string> jetons = new Dictionary<string, string>();
        private readonly Dictionary<string, string> fiches = new Dictionary<string, string>();
        private readonly List<Depot> depots = new List<Depot>();

        private readonly List<string> appels = new List<string>();

        /// <summary>Every request received so far: "METHOD /SERVICE/rest".</summary>
        public List<string> Appels { get { lock (verrou) return appels.ToList(); } }
        public int Port { get; }
        public string Adresse => "http://127.0.0.1:" + Port + "/";

        /// <summary>Environment variable → address, for every service setting.</summary>
        public Dictionary<string, string> Reglages => Services.ToDictionary(s => "NORDAVEX_NE_" + s.ToUpperInvariant(), s => Adresse + s.ToUpperInvariant() + "/");

        public ServeurNetEntreprise()
        {
            var libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            Port = ((IPEndPoint)libre.LocalEndpoint).Port;
            libre.Stop();
            ecoute.Prefixes.Add(Adresse);
            ecoute.Start();
            new Thread(Boucle) { IsBackground = true }.Start();
        }

        public void AjouterCompte(string siret, string nom, string prenom, string motDePasse)
        {
            lock (verrou) comptes[siret + "|" + nom + "|" + prenom] = motDePasse;
        }

        public void AjouterFiche(string siren, string xml)
        {
            lock (verrou) fiches[siren] = xml;
        }

        private void Boucle()
        {
            while (ecoute.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = ecoute.GetContext(); } catch { return; }
                try { Repondre(ctx); }
                catch (Exception ex) { Envoyer(ctx.Response, 500, ex.Message); }
            }
        }

        private static void Envoyer(HttpListenerResponse reponse, int code, string texte, string type = "application/xml")
        {
            try
            {
                byte[] octets = Encoding.UTF8.GetBytes(texte ?? "");
                reponse.StatusCode = code;
                reponse.ContentType = type;
                reponse.ContentLength64 = octets.Length;
                reponse.OutputStream.Write(octets, 0, octets.Length);
                reponse.Close();
            }
            catch { }
        }

        private void Repondre(HttpListenerContext ctx)
        {
            string[] chemin = ctx.Request.Url.AbsolutePath.Trim('/').Split('/');
            string service = chemin[0];
            lock (verrou)
            {
                appels.Add(ctx.Request.HttpMethod + " " + ctx.Request.Url.AbsolutePath);
                if (service.StartsWith("URLCONNECT"))
                {
                    Connecter(ctx);
                    return;
                }
                string auth = ctx.Request.Headers["Authorization"] ?? "";
                string siret = auth.StartsWith("DSNLogin jeton=") && jetons.TryGetValue(auth.Substring(15), out string s) ? s : null;
                if (siret == null)
                {
                    Envoyer(ctx.Response, 401, "<erreur>jeton absent ou inconnu</erreur>");
                }
                else if (service.StartsWith("URLDEPOT"))
                {
                    var depot = new Depot { Id = depots.Count + 1, Siret = siret, Service = service };
                    using (var gz = new GZipStream(ctx.Request.InputStream, CompressionMode.Decompress))
                    using (var lecteur = new StreamReader(gz, Encoding.UTF8)) depot.Contenu = lecteur.ReadToEnd();
                    depots.Add(depot);
                    Envoyer(ctx.Response, 200, new XElement("depot", new XElement("id", depot.Id), new XElement("service", service),
                        new XElement("octets", Encoding.UTF8.GetByteCount(depot.Contenu)), new XElement("statut", "reçu")).ToString());
                }
                else if (service.StartsWith("URLRECHERCHE") && chemin.Length >= 4 && chemin[1] == "lister-retours-declarant")
                {
                    string fin = chemin.Length > 4 ? chemin[4] : "";
                    Envoyer(ctx.Response, 200, Liste(depots.Where(d => d.Siret == siret && d.Dans(chemin[3], fin)), new XAttribute("debut", chemin[3]),
                        new XAttribute("fin", fin)));
                }
                else if (service.StartsWith("URLRECHERCHE") && chemin.Length >= 4 && chemin[1] == "lister-retours-flux")
                {
                    var trouves = depots.Where(d => d.Siret == siret && d.Id.ToString() == chemin[3]).ToList();
                    if (trouves.Count == 0) Envoyer(ctx.Response, 404, "<erreur>flux inconnu</erreur>");
                    else Envoyer(ctx.Response, 200, Liste(trouves, new XAttribute("flux", chemin[3])));
                }
                else if (service.StartsWith("URLFICHEPARAM") && chemin.Length == 2)
                {
                    Envoyer(ctx.Response, 200, fiches.TryGetValue(chemin[1], out string fiche) ? fiche : new XElement("fiches", new XAttribute("siren", chemin[1])).ToString());
                }
                else if (service == "RETOUR" && chemin.Length == 2 && depots.Any(d => d.Siret == siret && d.Id.ToString() == chemin[1]))
                {
                    Envoyer(ctx.Response, 200, depots.First(d => d.Id.ToString() == chemin[1]).Contenu, "text/plain");
                }
                else
                {
                    Envoyer(ctx.Response, 404, "<erreur>inconnu</erreur>");
                }
            }
        }

        private string Liste(IEnumerable<Depot> liste, params XAttribute[] attributs) =>
            new XElement("retours", attributs, liste.Select(d => new XElement("retour", new XAttribute("id", d.Id), new XAttribute("service", d.Service),
                new XAttribute("url", Adresse + "RETOUR/" + d.Id)))).ToString();

        /// <summary>Sign-in: the identifiers of a known account give a new token as plain text; otherwise 401.</summary>
        private void Connecter(HttpListenerContext ctx)
        {
            XElement id;
            using (var lecteur = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) id = XElement.Parse(lecteur.ReadToEnd());
            string siret = (string)id.Element("siret");
            if (!comptes.TryGetValue(siret + "|" + (string)id.Element("nom") + "|" + (string)id.Element("prenom"), out string mdp) || mdp != (string)id.Element("motdepasse"))
            {
                Envoyer(ctx.Response, 401, "identifiants invalides", "text/plain");
                return;
            }
            string jeton = Guid.NewGuid().ToString("N");
            jetons[jeton] = siret;
            Envoyer(ctx.Response, 200, jeton, "text/plain");
        }

        public void Dispose()
        {
            try { ecoute.Stop(); ecoute.Close(); } catch { }
        }
    }
}

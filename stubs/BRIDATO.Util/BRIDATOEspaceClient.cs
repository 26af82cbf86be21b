// Stand-in for the vendor's client portal (BRIDATO.Util.BRIDATOEspaceClient, and the portal behind
// BRIDATO.DiaClient.Metier.EspaceClient): no portal can be reached here. The portal at an address (setting
// NORDAVEX_ESPACECLIENT_URL, default today's address) answers from what BRIDATOPortailClient holds for it: its
// programmes with their latest version, and the client information sent to it. Only 127.0.0.1/localhost answer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace BRIDATO.Util
{
    public partial class BRIDATOPortailClient
    {
        public const string AdresseParDefaut = "https://www.portail-client.example/";

        /// <summary>The portal address (setting NORDAVEX_ESPACECLIENT_URL).</summary>
        public static string Adresse => Environment.GetEnvironmentVariable("NORDAVEX_ESPACECLIENT_URL") ?? AdresseParDefaut;

        public class Programme
        {
            public long IdProgramme { get; set; }
            public string Nom { get; set; }
            public string Version { get; set; }
            public string Date { get; set; }
            public string LienLisezMoi { get; set; }
            public string LienTelechargement { get; set; }
        }

        public class InfosClient
        {
            public BRIDATOInformationClient.BRIDATOEnumProgramme Programme { get; set; }
            public BRIDATOInformationClient.TypeBase TypeBase { get; set; }
            public string Contrat { get; set; }
            public List<BRIDATOInformationClient.DataRubriqueValeur> Rubriques { get; set; }
        }

        /// <summary>The programmes, each at its latest version.</summary>
        public List<Programme> Programmes { get; } = new List<Programme>();
        /// <summary>What the portal was sent, oldest first.</summary>
        public List<InfosClient> Infos { get; } = new List<InfosClient>();

        private static readonly Dictionary<string, BRIDATOPortailClient> portails = new Dictionary<string, BRIDATOPortailClient>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The portal at <paramref name="adresse"/> (empty: the setting); an address off this machine cannot be reached.</summary>
        public static BRIDATOPortailClient A(string adresse)
        {
            Uri uri = new Uri(string.IsNullOrEmpty(adresse) ? Adresse : adresse);
            if (!uri.IsLoopback) throw new HttpRequestException("Le portail " + uri + " n'est pas joignable");
            lock (portails)
            {
                string cle = uri.GetLeftPart(UriPartial.Authority);
                return portails.TryGetValue(cle, out BRIDATOPortailClient p) ? p : (portails[cle] = new BRIDATOPortailClient());
            }
        }
    }

    public partial class BRIDATOEspaceClient
    {
        public class ProgrammeId
        {
            public string nomProgramme { get; set; }
            public long idProgramme { get; set; }
        }

        private readonly string baseUrl;
        private readonly string chemin;

        public BRIDATOEspaceClient(string baseUrl, string chemin)
        {
            this.baseUrl = baseUrl;
            this.chemin = chemin;
        }

        /// <summary>The ids of the programmes the portal knows by those names.</summary>
        public ProgrammeId[] RecupererIdProgrammes(string[] noms)
        {
            BRIDATOPortailClient portail = BRIDATOPortailClient.A(baseUrl);
            return noms.SelectMany(n => portail.Programmes.Where(p => string.Equals(p.Nom, n, StringComparison.OrdinalIgnoreCase)))
                .Select(p => new ProgrammeId { nomProgramme = p.Nom, idProgramme = p.IdProgramme }).ToArray();
        }
    }
}

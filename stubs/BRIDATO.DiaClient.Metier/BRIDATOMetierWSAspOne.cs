// Stand-in for the filing web service (ASPOne) client (BRIDATO.DiaClient.Metier): no service here.
// A deposit is kept in a folder of its own under NORDAVEX_ASPONE_DEPOTS (default: <temp>/nordavex-aspone),
// with the deposited file and a description (name, procedure, mode, recipient); its one declaration is
// "<deposit id>-1", and its reports are written into the reception folder from that description. As with
// the real service's asynchronous calls, a failure comes back as an AggregateException.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BRIDATO.Util;
using WSAspOneBRIDATOClients.TeleprocedureContracts;

namespace BRIDATO.DiaClient.Metier
{
    public partial class BRIDATOMetierWSAspOne
    {
        public static string Depots => Environment.GetEnvironmentVariable("NORDAVEX_ASPONE_DEPOTS") ?? Path.Combine(Path.GetTempPath(), "nordavex-aspone");

        private string utilisateurCabinet, motDePasseCabinet;

        public string Errmsg { get; set; } = "";
        public string Errmsgcomplet { get; set; } = "";
        public string CheminReception { get; set; }

        public void RazInfosErreur()
        {
            Errmsg = "";
            Errmsgcomplet = "";
        }

        public Task ParametrerIdentifiants(string utilisateurMarqueBlanche, string motDePasseMarqueBlanche, string utilisateurCabinet, string motDePasseCabinet) =>
            string.IsNullOrEmpty(utilisateurMarqueBlanche) || string.IsNullOrEmpty(motDePasseMarqueBlanche)
                ? Task.Run(() => throw new BRIDATOException("Identifiants de marque blanche manquants"))
                : ParametrerIdentifiants(utilisateurCabinet, motDePasseCabinet);

        public Task ParametrerIdentifiants(string utilisateurCabinet, string motDePasseCabinet) => Task.Run(() =>
        {
            if (string.IsNullOrEmpty(utilisateurCabinet) || string.IsNullOrEmpty(motDePasseCabinet)) throw new BRIDATOException("Identifiants du cabinet manquants");
            this.utilisateurCabinet = utilisateurCabinet;
            this.motDePasseCabinet = motDePasseCabinet;
        });

        private static T Attendre<T>(Func<T> travail) => Task.Run(travail).Result;

        private static string Depot(string depositId)
        {
            string dossier = Path.Combine(Depots, depositId ?? "");
            if (string.IsNullOrEmpty(depositId) || !File.Exists(Path.Combine(dossier, "depot.txt"))) throw new BRIDATOException("Dépôt inconnu : " + depositId);
            return dossier;
        }

        private static Dictionary<string, string> Description(string depositId) =>
            File.ReadAllLines(Path.Combine(Depot(depositId), "depot.txt")).Select(l => l.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => p[1]);

        /// <summary>Keeps the file in a new deposit folder and gives back the deposit's id.</summary>
        public string DeposerDocument(string nomEnvoi, Teleprocedure teleprocedure, string cheminFichier, bool envoiReel) => Attendre(() =>
        {
            if (utilisateurCabinet == null) throw new BRIDATOException("Identifiants non paramétrés");
            if (!File.Exists(cheminFichier)) throw new BRIDATOException("Fichier introuvable : " + cheminFichier);
            string id = Guid.NewGuid().ToString("N");
            string dossier = Directory.CreateDirectory(Path.Combine(Depots, id)).FullName;
            File.Copy(cheminFichier, Path.Combine(dossier, Path.GetFileName(cheminFichier)));
            File.WriteAllLines(Path.Combine(dossier, "depot.txt"), new[]
            {
                "nom=" + nomEnvoi, "teleprocedure=" + teleprocedure, "reel=" + envoiReel,
                "fichier=" + Path.GetFileName(cheminFichier), "destinataire=" + utilisateurCabinet,
            });
            return id;
        });

        public string[] RecupererDeclarationID(string depositId) => Attendre(() => { Depot(depositId); return new[] { depositId + "-1" }; });

        public string[] RecupererIdentifiantDestinataire(string depositId) => Attendre(() => new[] { Description(depositId)["destinataire"] });

        /// <summary>Writes the declaration's report (ACS: acknowledgement, else CR; TC in test mode) into the reception folder.</summary>
        public string[] RecupererCR(string declarationId, bool recupACS, bool envoiReel) => Attendre(() =>
        {
            if (string.IsNullOrEmpty(CheminReception)) throw new BRIDATOException("Chemin de réception non paramétré");
            int tiret = (declarationId ?? "").LastIndexOf('-');
            string depositId = tiret < 0 ? declarationId : declarationId.Substring(0, tiret);
            Dictionary<string, string> d = Description(depositId);
            string type = !envoiReel ? "TC" : recupACS ? "ACS" : "CR";
            string chemin = Path.Combine(CheminReception, type + "_" + declarationId + ".txt");
            File.WriteAllLines(chemin, new[] { type + " " + declarationId, "envoi=" + d["nom"], "teleprocedure=" + d["teleprocedure"], "fichier=" + d["fichier"] });
            return new[] { chemin };
        });
    }
}

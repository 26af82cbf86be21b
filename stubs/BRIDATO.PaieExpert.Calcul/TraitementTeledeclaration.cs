// Stand-in for the vendor's teledeclaration engine (BRIDATO.PaieExpert.Calcul.Dossier.Teledeclaration):
// it signs in to net-entreprises (general regime, production addresses, the NORDAVEX_NE_URLCONNECTRG and
// NORDAVEX_NE_URLRECHERCHERG settings as the net-entreprises client reads them) with the declarant of the
// parameters NETENTREPRISE/SIRET, NOM, PRENOM, MOTDEPASSE, fetches the return reports (CRMs) of a DSN
// (`dsn_dsn`: idId, idAdr, sIdFlux) or of a date range, and files them in the GED receptions folder.
using System;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BRIDATO.DiaClient.Metier;
using BRIDATO.DiaClient.Metier.BridatoPaie.GED;

namespace BRIDATO.PaieExpert.Calcul.Dossier.Teledeclaration
{
    public partial class TraitementTeledeclaration
    {
        private readonly BRIDATOBddDiaClientCnx cnx;
        private readonly CancellationToken annulation;
        private readonly Action<Exception, string> erreur;

        public TraitementTeledeclaration(BRIDATOBddDiaClientCnx cnx, CancellationToken annulation, Action<Exception, string> erreur)
        {
            this.cnx = cnx; this.annulation = annulation; this.erreur = erreur;
        }

        private static string Adresse(string nom, string defaut) => Environment.GetEnvironmentVariable("NORDAVEX_NE_" + nom) ?? defaut;

        public Task<bool> TelechargerCrmsDsn(int dsnId, IProgress<(int, int, string)> progression)
        {
            long adrId = cnx.adresseEnCours.idId;
            return Traiter(progression, () =>
            {
                string flux = cnx.Scalar("SELECT sIdFlux FROM dsn_dsn WHERE idId=@p0 AND idAdr=@p1", dsnId, adrId)?.ToString()
                    ?? throw new Exception("DSN " + dsnId + " inexistante");
                return ("lister-retours-flux/1.0/" + flux, "CRM DSN " + dsnId, dsnId.ToString(), adrId);
            });
        }

        public Task<bool> TelechargerCrmsDsnParDates(DateTime debut, DateTime? fin, IProgress<(int, int, string)> progression)
        {
            long adrId = cnx.adresseEnCours.idId;
            string plage = debut.ToString("yyyy-MM-dd") + (fin.HasValue ? "/" + fin.Value.ToString("yyyy-MM-dd") : "");
            return Traiter(progression, () => ("lister-retours-declarant/1.0/" + plage, "CRM " + plage.Replace("/", " "), null, adrId));
        }

        /// <summary>
        /// Runs the DSN lookup, sign-in, download and GED filing on a pool thread. Any exception,
        /// including an unknown DSN or a cancellation seen inside the work, goes to the erreur
        /// callback and gives false rather than a faulted task.
        /// </summary>
        private Task<bool> Traiter(IProgress<(int, int, string)> progression, Func<(string chemin, string nom, string dsnId, long adrId)> demande) => Task.Run(() =>
        {
            try
            {
                var (chemin, nom, dsnId, adrId) = demande();
                progression?.Report((3, 1, "Connexion à net-entreprises"));
                string jeton = Connecter();
                annulation.ThrowIfCancellationRequested();
                progression?.Report((3, 2, "Téléchargement des comptes rendus"));
                string xml;
                using (var client = new WebClient())
                {
                    client.Headers.Add(HttpRequestHeader.Authorization, "DSNLogin jeton=" + jeton);
                    xml = client.DownloadString(Adresse("URLRECHERCHERG", "https://consultation.dsnrg.net-entreprises.fr/") + chemin);
                }
                progression?.Report((3, 3, "Classement dans la GED"));
                var tele = new BRIDATOMetierGedTeledeclarationDsn(cnx);
                GedPaie.Ajouter(cnx, adrId, tele.GetIdPlanDeClassementReceptions(), nom, "NETENTREPRISE", Encoding.UTF8.GetBytes(xml),
                    dsnId == null ? new (string, string)[0] : new[] { (GedPaie.CRITERE_DSN_ID, dsnId) });
                return true;
            }
            catch (Exception ex)
            {
                erreur(ex, ex.Message);
                return false;
            }
        }, annulation);

        /// <summary>
        /// The body of the sign-in POST is built from the NETENTREPRISE parameters, each
        /// XML-escaped. The whole response text is then used as the token in the Authorization
        /// header of the download.
        /// </summary>
        private string Connecter()
        {
            string P(string cle) => SecurityElement.Escape(cnx.parametres.getParam("NETENTREPRISE", cle));
            byte[] corps = Encoding.UTF8.GetBytes("<identifiants><siret>" + P("SIRET") + "</siret><nom>" + P("NOM") + "</nom><prenom>" + P("PRENOM")
                + "</prenom><motdepasse>" + P("MOTDEPASSE") + "</motdepasse><service>25</service></identifiants>");
            var requete = (HttpWebRequest)WebRequest.Create(Adresse("URLCONNECTRG", "https://services.net-entreprises.fr/authentifier/1.0/"));
            requete.Method = "POST";
            requete.ContentType = "application/xml";
            using (Stream flux = requete.GetRequestStream()) flux.Write(corps, 0, corps.Length);
            using (var reponse = (HttpWebResponse)requete.GetResponse())
            using (var lecteur = new StreamReader(reponse.GetResponseStream())) return lecteur.ReadToEnd();
        }
    }
}

// Replacement for the vendor's iSuiteExpert business classes (BRIDATO.DiaClient.Metier): the portal URL (web
// parameter URL/ISUITEEXPERT), the portal's web users (table webuser_isuite) and the single-sign-on tokens
// with their session variables (tables sessionweb, sessionweb_variable).
using System;
using System.Collections.Generic;
using System.Linq;
using BRIDATO.DiaClient.Gestion;
using BRIDATO.DiaClient.TB;

namespace BRIDATO.DiaClient.Gestion
{
    public partial class BRIDATOEnrCollab
    {
        /// <summary>Web connection mode: 1 refused, 2 password to be set on the portal first.</summary>
        public int iModecnxweb { get; set; }
    }

    public partial class BRIDATOEnrWebuser_isuite
    {
        public long idId { get; set; }
        public string sEmail { get; set; }
        public string sNom { get; set; }
        public string sPrenom { get; set; }
    }
}

namespace BRIDATO.DiaClient.Metier
{
    public partial class BRIDATOMetieriSuiteExpert
    {
        private readonly BRIDATOBddDiaClientCnx cnx;
        public BRIDATOMetieriSuiteExpert(BRIDATOBddDiaClientCnx cnx) { this.cnx = cnx; }

        public string RecupererUrliSuiteExpert() => cnx.parametresWeb.getParam("URL", "ISUITEEXPERT");
    }

    public partial class BRIDATOMetierIAdmin
    {
        private readonly BRIDATOBddDiaClientCnx cnx;
        public BRIDATOMetierIAdmin(BRIDATOBddDiaClientCnx cnx) { this.cnx = cnx; }

        public BRIDATOEnrWebuser_isuite RecupererUtilisateur(string email) =>
            new BRIDATOTable<BRIDATOEnrWebuser_isuite>(cnx).Select("sEmail=@p0", email).FirstOrDefault();
    }

    /// <summary>A token row (sType collab, dossier or webuser; sCible its code or id; idAdr the current dossier) and its variables.</summary>
    public partial class BRIDATOMetierSessionWeb
    {
        private readonly BRIDATOBddDiaClientCnx cnx;
        public BRIDATOMetierSessionWeb(BRIDATOBddDiaClientCnx cnx) { this.cnx = cnx; }

        public string GenererJetonIdentification(BRIDATOEnrCollab collab, Dictionary<string, string> variables) => Generer("collab", collab.sCode, variables);

        public string GenererJetonIdentification(BRIDATOEnrCollab collab) => Generer("collab", collab?.sCode ?? "", null);

        public string GenererJetonIdentification(BRIDATOEnrAdresse adresse, Dictionary<string, string> variables) => Generer("dossier", adresse.idId.ToString(), variables);

        public string GenererJetonIdentification(BRIDATOEnrWebuser_isuite webuser, Dictionary<string, string> variables) => Generer("webuser", webuser.idId.ToString(), variables);

        private string Generer(string type, string cible, Dictionary<string, string> variables)
        {
            string uuid = Guid.NewGuid().ToString();
            cnx.Execute("INSERT INTO sessionweb (sUuid, sType, sCible, idAdr, sColCode, dhCreation) VALUES (@p0,@p1,@p2,@p3,@p4,NOW())",
                uuid, type, cible, cnx.iAdrIdEnCours, cnx.collabEnCours?.sCode);
            foreach (KeyValuePair<string, string> v in variables ?? new Dictionary<string, string>())
            {
                cnx.Execute("INSERT INTO sessionweb_variable (sUuid, sNom, sValeur) VALUES (@p0,@p1,@p2)", uuid, v.Key, v.Value);
            }
            return uuid;
        }
    }
}

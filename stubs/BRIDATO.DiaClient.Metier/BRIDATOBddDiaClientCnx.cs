// Replacement for the vendor's DiaClient session (BRIDATO.DiaClient.Metier): the MySQL connection plus
// the connected collaborator, the current dossier, parameters, terminology, environments and versions.
using System;
using System.Collections.Generic;
using System.Linq;
using BRIDATO.DiaClient.Gestion;
using BRIDATO.DiaClient.Metier.Objet;
using BRIDATO.DiaClient.TB;
using BRIDATO.SQL;
using BRIDATO.Util.Parametres;

namespace BRIDATO.DiaClient.Metier
{
    public partial class BRIDATOBddDiaClientCnx : BRIDATOBddMySQLCnx
    {
        public class BRIDATOCompteSystem
        {
            public string user { get; set; }
            public string password { get; set; }
        }

        private readonly Dictionary<string, string> versions = new Dictionary<string, string>();

        public string CodeEnvironnement { get; }
        public bool bgereReconnection { get; set; }
        public bool isNomade { get; set; }
        public BRIDATOEnrCollab collabEnCours { get; set; }
        public BRIDATOEnrAdresse adresseEnCours { get; set; }
        public long iAdrIdEnCours => adresseEnCours?.idId ?? 0;
        public string Base => database;

        public BRIDATOParametres parametres { get; }
        public BRIDATOParametresWeb parametresWeb { get; }
        public BRIDATOEnvironnements Environnements { get; }
        public BRIDATOLicenceDia Licence { get; }
        public BRIDATOObjetERP ObjetERP { get; }

        public BRIDATOBddDiaClientCnx() : this(null) { }

        public BRIDATOBddDiaClientCnx(string codeEnvironnement)
        {
            CodeEnvironnement = codeEnvironnement;
            parametres = new BRIDATOParametres(this);
            parametresWeb = new BRIDATOParametresWeb(this);
            Environnements = new BRIDATOEnvironnements(this);
            Licence = new BRIDATOLicenceDia(this);
            ObjetERP = new BRIDATOObjetERP(this);
        }

        /// <summary>Support level of the DiaClient base (parameter DIACLIENT/NIVEAU).</summary>
        public int niveauVersion => int.TryParse(parametres.getParam("DIACLIENT", "NIVEAU"), out int n) ? n : 0;

        /// <summary>Opens the session; the MySQL user's collaborator (the collab row of the same code) becomes the connected one, null when there is none.</summary>
        public override bool Connect(string user, string pass, string server, string db = null)
        {
            base.Connect(user, pass, server, db);
            ConnecterCollaborateur(user);
            return true;
        }

        /// <summary>Makes <paramref name="code"/> the connected collaborator; false when unknown.</summary>
        public bool ConnecterCollaborateur(string code)
        {
            collabEnCours = new BRIDATOTable<BRIDATOEnrCollab>(this).Lire(code);
            return collabEnCours != null;
        }

        public bool changeDossierCourant(long adrId)
        {
            adresseEnCours = new BRIDATOTable<BRIDATOEnrAdresse>(this).Lire(adrId);
            return adresseEnCours != null;
        }

        public DateTime getDateHeureServer() => Convert.ToDateTime(Scalar("SELECT NOW()"));

        /// <summary>Sets the server session variable <paramref name="nom"/>, which getVariable reads back.</summary>
        public void setVariable(string nom, string valeur) =>
            Execute("SET SESSION " + nom.Replace("`", "") + " = " + (long.TryParse(valeur, out long n) ? n.ToString() : "@p0"), valeur);

        /// <summary>The service account, from the parameters SYSTEME/UTILISATEUR and SYSTEME/MOTDEPASSE.</summary>
        public BRIDATOCompteSystem RecupCompteSystem() => new BRIDATOCompteSystem
        {
            user = parametres.getParam("SYSTEME", "UTILISATEUR"),
            password = parametres.getParam("SYSTEME", "MOTDEPASSE"),
        };

        /// <summary>The payroll environment of a firm (its sEnvProdpaie).</summary>
        public BRIDATOEnrEnvironnement RecupererEnvironnementPaieSelonCabinet(string codeSociete)
        {
            BRIDATOEnrSociete soc = new BRIDATOTable<BRIDATOEnrSociete>(this).Lire(codeSociete);
            return soc == null ? null : Environnements.RecupererEnvironnement(soc.sEnvProdpaie, false);
        }

        public string RecupererTerminologie(string code, bool pluriel = false)
        {
            BRIDATOTerminologie t = new BRIDATOTableTerminologie_defaut(this).RecupererTerminologie(code);
            return t == null ? code : (pluriel ? t.Pluriel : t.Singulier);
        }

        private string Version(string produit) => versions.TryGetValue(produit, out string v) ? v : (versions[produit] = parametres.getParam("VERSION", produit));

        public string versionComptaExpert { get => Version("COMPTAEXPERT"); set => versions["COMPTAEXPERT"] = value; }
        public string versionSalaireExpert { get => Version("SALAIREEXPERT"); set => versions["SALAIREEXPERT"] = value; }
        public string versionDiaPaie { get => Version("DIAPAIE"); set => versions["DIAPAIE"] = value; }
        public string versionBRIDATOServiceAVAC { get => Version("SERVICEAVAC"); set => versions["SERVICEAVAC"] = value; }
        public string versionBRIDATOServiceServeurTrf { get => Version("SERVICESERVEURTRF"); set => versions["SERVICESERVEURTRF"] = value; }
        public string versioniSuite => Version("ISUITE");
        public string versionBRIDATOServiceGed => Version("SERVICEGED");
        public string versioniPaie => Version("IPAIE");
        public string versioniCompta => Version("ICOMPTA");
    }

    public partial class BRIDATOEnvironnements
    {
        private readonly BRIDATOBddDiaClientCnx cnx;
        public BRIDATOEnvironnements(BRIDATOBddDiaClientCnx cnx) { this.cnx = cnx; }

        public BRIDATOEnrEnvironnement RecupererEnvironnement(string code, bool rafraichir) =>
            string.IsNullOrEmpty(code) ? null : new BRIDATOTable<BRIDATOEnrEnvironnement>(cnx).Lire(code);
    }
}

namespace BRIDATO.Util.Parametres
{
    using BRIDATO.DiaClient.Metier;

    /// <summary>Replacement for the parameters of the DiaClient base: table `parametre` (section, key, collaborator, value, memo).</summary>
    public partial class BRIDATOParametres
    {
        private readonly BRIDATOBddDiaClientCnx cnx;
        public BRIDATOParametres(BRIDATOBddDiaClientCnx cnx) { this.cnx = cnx; }

        private string Lire(string colonne, string section, string cle, string collab) =>
            Convert.ToString(cnx.Scalar("SELECT " + colonne + " FROM parametre WHERE sSection=@p0 AND sCle=@p1 AND sColCode=@p2", section, cle, collab ?? ""));

        public string getParam(string section, string cle) => Lire("sValeur", section, cle, "") ?? "";

        public string getParam(string section, string cle, bool avecDefaut) => getParam(section, cle);

        /// <summary>The collaborator's value, else the general one, else <paramref name="defaut"/>.</summary>
        public string getParamCollab(string section, string cle, string defaut, bool general)
        {
            string v = cnx.collabEnCours == null ? null : Lire("sValeur", section, cle, cnx.collabEnCours.sCode);
            if (string.IsNullOrEmpty(v)) v = getParam(section, cle);
            return string.IsNullOrEmpty(v) ? defaut : v;
        }

        public void setParam(string section, string cle, string valeur) =>
            cnx.Execute("INSERT INTO parametre (sSection,sCle,sColCode,sValeur) VALUES (@p0,@p1,'',@p2) ON DUPLICATE KEY UPDATE sValeur=@p2", section, cle, valeur);

        public string getParamMemo(string section, string cle) => Lire("sMemo", section, cle, "") ?? "";

        public void setParamMemo(string section, string cle, string memo) =>
            cnx.Execute("INSERT INTO parametre (sSection,sCle,sColCode,sMemo) VALUES (@p0,@p1,'',@p2) ON DUPLICATE KEY UPDATE sMemo=@p2", section, cle, memo);

        public void SupprimerParametre(string section, string cle) =>
            cnx.Execute("DELETE FROM parametre WHERE sSection=@p0 AND sCle=@p1", section, cle);
    }

    /// <summary>Replacement for the web parameters: table `parametre_web` (section, key, firm, value).</summary>
    public partial class BRIDATOParametresWeb
    {
        public class BRIDATOParametreWeb
        {
            public string sSocCode { get; set; }
            public string sValeur { get; set; }
        }

        private readonly BRIDATOBddDiaClientCnx cnx;
        public BRIDATOParametresWeb(BRIDATOBddDiaClientCnx cnx) { this.cnx = cnx; }

        public string getParam(string section, string cle) =>
            Convert.ToString(cnx.Scalar("SELECT sValeur FROM parametre_web WHERE sSection=@p0 AND sCle=@p1 ORDER BY sSocCode LIMIT 1", section, cle)) ?? "";

        public IEnumerable<BRIDATOParametreWeb> RecupererParametresEnBase(string section, string cle) =>
            cnx.Select("SELECT sSocCode, sValeur FROM parametre_web WHERE sSection=@p0 AND sCle=@p1 ORDER BY sSocCode", section, cle).Rows
               .Cast<System.Data.DataRow>().Select(r => new BRIDATOParametreWeb { sSocCode = Convert.ToString(r[0]), sValeur = Convert.ToString(r[1]) }).ToList();
    }
}

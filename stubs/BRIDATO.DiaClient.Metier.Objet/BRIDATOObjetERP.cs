// Replacement for the vendor's ERP object (BRIDATO.DiaClient.Metier.Objet): connection strings and URLs
// encrypted with our own AES-128 cipher (BRIDATOCryptographie), in the documented form "login,motdepasse,serveur,database,code".
using System;
using BRIDATO.DiaClient.Metier;
using BRIDATO.DiaClient.Gestion;
using BRIDATO.DiaClient.TB;
using BRIDATO.Util;

namespace BRIDATO.DiaClient.Metier.Objet
{
    public class ChaineCnxAES128
    {
        public string Login { get; set; }
        public string MotDePasse { get; set; }
        public string Serveur { get; set; }
        public string BDD { get; set; }
        public string CodeDossier { get; set; }

        public ChaineCnxAES128() { }

        public ChaineCnxAES128(string login, string motDePasse, string serveur, string bdd, string codeDossier)
        {
            Login = login; MotDePasse = motDePasse; Serveur = serveur; BDD = bdd; CodeDossier = codeDossier;
        }

        public override string ToString() => string.Join(",", Login, MotDePasse, Serveur, BDD, CodeDossier);

        public static ChaineCnxAES128 Lire(string texte)
        {
            string[] p = texte.Split(',');
            if (p.Length != 5) throw new FormatException("Chaîne de connexion invalide");
            return new ChaineCnxAES128(p[0], p[1], p[2], p[3], p[4]);
        }
    }

    public partial class BRIDATOObjetERP
    {
        private readonly BRIDATOBddDiaClientCnx cnx;
        public BRIDATOObjetERP(BRIDATOBddDiaClientCnx cnx) { this.cnx = cnx; }

        public static string CreerChaineConnexion(ChaineCnxAES128 chaine, string cle) => BRIDATOCryptographie.Crypter(chaine.ToString(), cle);

        public static string CreerChaineConnexionSansCle(ChaineCnxAES128 chaine) => CreerChaineConnexion(chaine, BRIDATOCryptographie.CleParDefaut);

        public static ChaineCnxAES128 DecrypterChaineConnexion(string chaine, string cle) => ChaineCnxAES128.Lire(BRIDATOCryptographie.Decrypter(chaine, cle));

        public static ChaineCnxAES128 DecripterChaineConnexionSansCle(string chaine) => DecrypterChaineConnexion(chaine, BRIDATOCryptographie.CleParDefaut);

        public string CreerChaineConnexionCryptee() => CreerChaineConnexionCrypteeParAdrCode(cnx.adresseEnCours?.sCode ?? "");

        public string CreerChaineConnexionCrypteeParAdrCode(string adrCode) =>
            CreerChaineConnexionSansCle(new ChaineCnxAES128(cnx.Utilisateur, cnx.MotDePasse, cnx.Serveur, cnx.database, adrCode));

        /// <summary>The web base URL (web parameter URL/ERP) followed by the encrypted string.</summary>
        public string CreerUrlConnexionCryptee() => CreerUrlConnexionCrypteeParAdrCode(cnx.adresseEnCours?.sCode ?? "");

        public string CreerUrlConnexionCrypteeParAdrCode(string adrCode) =>
            cnx.parametresWeb.getParam("URL", "ERP") + Uri.EscapeDataString(CreerChaineConnexionCrypteeParAdrCode(adrCode));
    }
}

using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Security;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Windows.Forms;
using NordaVex.Utils;

namespace NordaVex.APINetEntrprise
{
    /// <summary>
    /// Client API de dépôt DSN automatique en mode Batch (sans intervention humaine)
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class BridatoApiNetEntreprise : IBridatoApiNetEntreprise
    {
        #region private

        /// <summary>
        /// Replaced on every Connect; once sign-in succeeds it carries the returned token, so every
        /// later call must follow a Connect in the same instance.
        /// </summary>
        DsnWebClient myClient;

        #region declaration Url

        static String UrlConnectRGTest          => Reglage(nameof(UrlConnectRGTest), "https://test-services.net-entreprises.fr/authentifier/1.0/");
        static String UrlConnectMSATest         => Reglage(nameof(UrlConnectMSATest), "https://test-services.net-entreprises.fr/authentifier/1.0/");
        static String UrlConnectRG              => Reglage(nameof(UrlConnectRG), "https://services.net-entreprises.fr/authentifier/1.0/");
        static String UrlConnectMSA             => Reglage(nameof(UrlConnectMSA), "https://services.net-entreprises.fr/authentifier/1.0/");

        static String UrlRechercheRGTest        => Reglage(nameof(UrlRechercheRGTest), "https://consultation-edit.dsnrg.net-entreprises.fr/");
        static String UrlRechercheMSATest       => Reglage(nameof(UrlRechercheMSATest), "https://consultation-formation.dsnra.net-entreprises.fr/");
        static String UrlRechercheRG            => Reglage(nameof(UrlRechercheRG), "https://consultation.dsnrg.net-entreprises.fr/");
        static String UrlRechercheMSA           => Reglage(nameof(UrlRechercheMSA), "https://consultation.dsnra.net-entreprises.fr/");

        static String UrlDepotRGTest            => Reglage(nameof(UrlDepotRGTest), "https://depot-edit.dsnrg.net-entreprises.fr/deposer-dsn/1.0/");
        static String UrlDepotMSATest           => Reglage(nameof(UrlDepotMSATest), "https://depot-formation.dsnra.net-entreprises.fr/deposer-dsn/1.0/");
        static String UrlDepotRG                => Reglage(nameof(UrlDepotRG), "https://depot.dsnrg.net-entreprises.fr/deposer-dsn/1.0/");
        static String UrlDepotMSA               => Reglage(nameof(UrlDepotMSA), "https://depot.dsnra.net-entreprises.fr/deposer-dsn/1.0/");

        static String UrlFicheParamTest         => Reglage(nameof(UrlFicheParamTest), "https://test-fpoc.net-entreprises.fr/lister-fiches-declarant/1.0/");
        static String UrlFicheParam             => Reglage(nameof(UrlFicheParam), "https://fpoc.net-entreprises.fr/lister-fiches-siren/1.0/");

        /// <summary>
        /// Base address of a service: the environment variable NORDAVEX_NE_ followed by the name in upper
        /// case (e.g. NORDAVEX_NE_URLDEPOTRG), else today's address.
        /// </summary>
        static String Reglage(String nom, String defaut)
        {
            return Environment.GetEnvironmentVariable("NORDAVEX_NE_" + nom.ToUpperInvariant()) ?? defaut;
        }
        #endregion
        /// <summary>
        /// Short message for display; the full variant below adds the TLS protocol setting, the
        /// exception text and the stack trace for diagnosis.
        /// </summary>
        string _errMsg;
        string _errMsgComplet;
        private bool serveurProd;
        private bool regimeGeneral;
        #endregion

        /// <summary>
        /// Releases the last client made by Connect, since the class offers no Dispose of its own.
        /// </summary>
        ~BridatoApiNetEntreprise()
        {
            if (myClient != null)
                myClient.Dispose();
        }

        #region function

        /// <summary>
        /// Runs one step and turns any exception into a false result with the error texts filled
        /// in, so the public methods never throw.
        /// </summary>
        private bool Verifier(Action a, String libelleAction)
        {
            try
            {
                a.Invoke();
                return true;
            }
            catch (Exception e)
            {
                GererException(e, libelleAction);
                return false;
            }
        }

        private void GererException(Exception ex, string action)
        {
            // Each failure overwrites the previous message; a success leaves the old message in
            // place.
            _errMsg = "echec de " + action;
            if (ex is BridatoNeWebException)
                _errMsg += $" : erreur http {(int)((BridatoNeWebException)ex).StatusCode}";
            else if (ex is WebException)
            {
                var wex = (WebException)ex;
                if (wex.Response is HttpWebResponse)
                    _errMsg += $" : erreur http {(int)((HttpWebResponse)wex.Response).StatusCode} - {((HttpWebResponse)wex.Response).StatusDescription}";
                else
                    _errMsg += $" : erreur web {wex.Status}";
            }

            _errMsgComplet = $"{_errMsg}\r\nServicePointManager.SecurityProtocol : {ServicePointManager.SecurityProtocol}\r\n{ex.Message}\r\n{ex.StackTrace}";
        }

        public bool GetServeurProd()
        {
            return this.serveurProd;
        }
        public void SetServeurProd(bool b)
        {
            this.serveurProd = b;
        }

        public string GetErrMsg()
        {
            return this._errMsg;
        }

        public string GetErrMsgComplet()
        {
            return this._errMsgComplet;
        }

        public bool GetRegimeGeneral()
        {
            return this.regimeGeneral;
        }
        public void SetRegimeGeneral(bool b)
        {
            this.regimeGeneral = b;
        }

        #endregion
        #region Function
        /// <summary>
        /// Fonction pour récupérer les infos sur un établissement à partir du numéro SIREN
        /// </summary>
        /// <param name="siret">siren connexion identifiant</param>
        /// <param name="nom">nom connexion identifiant</param>
        /// <param name="prenom">prenom connexion identifiant</param>
        /// <param name="pwd">mot de passe connexion identifiant</param>
        /// <param name="sirenRecup">siren établissement dont on souhaite récupérer les infos sur le paramétrage du bulletin de paie</param>
        /// <param name="Repertoire">dossier où seront déposé les fichiers lors de la recherche</param>
        /// <param name="NomficXml">renvoie le "chemin" du fichier XML déposé sur le poste client</param>
        /// <returns>True ou False</returns>
        public bool RecupFicheParam(string siret, String nom, String prenom, String pwd, string sirenRecup, String Repertoire, out String NomficXml)
        {
            // The && chain runs the second step only if the connection succeeded; on failure the
            // out path is the empty string.
            var jeton = "";
            var fichier = "";
            // Unlike the other public methods, this one passes the returned token explicitly,
            // because GetFicheParam builds its own request instead of going through myClient.
            if (Verifier(() =>
                {
                    jeton = Connect(siret, nom, prenom, pwd);
                }, "connexion") && Verifier(() =>
                {
                    fichier = GetFicheParam(sirenRecup, Repertoire, jeton);
                }, "recherche de fiche paramétrage"))
            {
                NomficXml = fichier;
                return true;
            }
            NomficXml = "";
            return false;
        }
        /// <summary>
        /// Fonction pour récupérer les retours sous forme de fichier global du compte-rendu, des bordereaux et des soldes de tout compte
        /// </summary>
        /// <param name="siret">siren connexion identifiant</param>
        /// <param name="nom">nom connexion identifiant</param>
        /// <param name="prenom">prenom connexion identifiant</param>
        /// <param name="pwd">mot de passe connexion identifiant</param>
        /// <param name="repDest">dossier où seront déposé les fichiers lors de la recherche</param>
        /// <param name="dtDebut">date de début au format MM/yyyy - optionnel</param>
        /// <param name="dtFin">date de fin au format MM/yyyy - optionnel</param>
        /// <param name="NomficXml">renvoie le "chemin" du fichier XML déposé sur le poste client</param>
        /// <returns>True ou False</returns>
        public bool RechercherParPlage(string siret, String nom, String prenom, String pwd, String repDest, String dtDebut, String dtFin, out String NomficXml)
        {
            string fichier = "";
            if (Verifier(() =>
                {
                    Connect(siret, nom, prenom, pwd);
                }, "connexion") && Verifier(() =>
                {
                    fichier = GetDSN(dtDebut, dtFin, repDest);
                }, "recherche par plage"))
            {
                NomficXml = fichier;
                return true;
            }
            NomficXml = "";
            return false;
        }
        /// <summary>
        /// Fonction pour rechercher les dépôts de DSN pour un employeur donné sur une période donnée
        /// </summary>
        /// <param name="siret">siren connexion identifiant</param>
        /// <param name="nom">nom connexion identifiant</param>
        /// <param name="prenom">prenom connexion identifiant</param>
        /// <param name="pwd">mot de passe connexion identifiant</param>
        /// <param name="RepDest">dossier où seront déposé les fichiers lors de la recherche</param>
        /// <param name="dtDebut">date de début au format MM/yyyy - obligatoire</param>
        /// <param name="dtFin">date de fin au format MM/yyyy - optionnel</param>
        /// <param name="NomFicXml">renvoie le "chemin" du fichier XML déposé sur le poste client</param>
        /// <returns>True ou False</returns>
        public bool DepotParPlage(string siret, string nom, string prenom, string pwd, String RepDest, String dtDebut, String dtFin, out String NomFicXml)
        {
            string fichier = "";
            if (Verifier(() =>
                {
                    Connect(siret, nom, prenom, pwd);
                }, "connexion") && Verifier(() =>
                {
                    fichier = GetDepotDSN(dtDebut, dtFin, RepDest);
                }, "recherche des dépôts"))
            {
                NomFicXml = fichier;
                return true;
            }
            NomFicXml = "";
            return false;
        }
        /// <summary>
        /// Fonction pour rechercher les DSN déposées
        /// </summary>
        /// <param name="siret">siren connexion identifiant</param>
        /// <param name="nom">nom connexion identifiant</param>
        /// <param name="prenom">prenom connexion identifiant</param>
        /// <param name="pwd">mot de passe connexion identifiant</param>
        /// <param name="repDest">dossier où seront déposé les fichiers lors de la recherche</param>
        /// <param name="ID">id = objets dont on souhaite télécharger le compte-rendu</param>
        /// <param name="NomficXml">renvoie le "chemin" du fichier XML déposé sur le poste client</param>
        /// <returns>True ou False</returns>
        public bool RechercherParID(string siret, String nom, String prenom, String pwd, String repDest, String ID, out String NomficXml)
        {
            String fichier = "";
            if (Verifier(() =>
                {
                    Connect(siret, nom, prenom, pwd);
                }, "connexion") && Verifier(() =>
                {
                    // Empty dates with an id make GetDSN build the per-flux path and ignore the
                    // dates.
                    fichier = GetDSN("", "", repDest, ID);
                }, "recherche par id"))
            {
                NomficXml = fichier;
                return true;
            }
            NomficXml = "";
            return false;
        }
        /// <summary>
        /// Fonction pour déposer une DSN
        /// </summary>
        /// <param name="siret">siren connexion identifiant</param>
        /// <param name="nom">nom connexion identifiant</param>
        /// <param name="prenom">prenom connexion identifiant</param>
        /// <param name="pwd">mot de passe connexion identifiant</param>
        /// <param name="ficDSN">chemin vers le fichier DSN à déposer</param>
        /// <param name="repdest">dossier où seront déposé les fichiers lors de la recherche</param>
        /// <param name="NomficXml">renvoie le "chemin" du fichier XML déposé sur le poste client</param>
        /// <returns>True ou False</returns>
        public bool DeposeDSN(string siret, String nom, String prenom, String pwd, string ficDSN, string repdest, out String NomficXml)
        {
            String fichier = "";
            if (Verifier(() =>
                {
                    Connect(siret, nom, prenom, pwd);
                }, "connexion") && Verifier(() =>
                {
                    fichier = Depose(ficDSN, repdest);
                }, "dépot de fichier"))
            {
                NomficXml = fichier;
                return true;
            }
            NomficXml = "";
            return false;
        }
        /// <summary>
        /// Fonction pour récupérer les comptes rendus de dépôts de DSN
        /// </summary>
        /// <param name="siret">siren connexion identifiant</param>
        /// <param name="nom">nom connexion identifiant</param>
        /// <param name="prenom">prenom connexion identifiant</param>
        /// <param name="pwd">mot de passe connexion identifiant</param>
        /// <param name="RepDest">dossier où seront déposé les fichiers lors de la recherche</param>
        /// <param name="url">URL du fichier que l'on souhaite télécharger</param>
        /// <param name="NomficXml">renvoie le "chemin" du fichier XML déposé sur le poste client</param>
        /// <returns>True ou False</returns>
        public bool TelechargerUrl(string siret, String nom, String prenom, String pwd, String RepDest, String url, out String NomficXml)
        {
            String fichier = "";
            if (Verifier(() =>
                {
                    Connect(siret, nom, prenom, pwd);
                }, "connexion") && Verifier(() =>
                {
                    fichier = GetReTourFromUrl(url, RepDest);
                }, "téléchargement de compte-rendu"))
            {
                NomficXml = fichier;
                return true;
            }
            NomficXml = "";
            return false;
        }
        #endregion
        #region Do Job
        /// <summary>
        /// identification sur le serveur des services net-entreprise.fr
        /// </summary>
        /// <param name="siret">siren connexion identifiant</param>
        /// <param name="nom">nom connexion identifiant</param>
        /// <param name="prenom">prenom connexion identifiant</param>
        /// <param name="pwd">mot de passe connexion identifiant</param>
        /// <returns>sous forme d'XML</returns>
        private string Connect(string siret, String nom, string prenom, string pwd)
        {
            // Network setup must come before the first request; the old client is released so its
            // token is never reused for another sign-in.
            BRIDATOReseau.Initialiser();
            if (myClient != null)
                myClient.Dispose();
            // Empty token: the client sends no Authorization header until sign-in succeeds.
            myClient = new DsnWebClient("");
            HttpWebRequest request;
            Uri u;
            string sPostData;

            string version = Assembly.GetAssembly(this.GetType()).GetName().Version.ToString();  // Lire la version de l'assembly

            // The two branches differ only in the service number; the test or production server
            // choice also picks the number (25/97 general, 26/94 otherwise).
            if (this.regimeGeneral)
            {
                // Escape keeps characters such as & or < in a password from breaking the XML body.
                sPostData = @"<identifiants><siret>" + SecurityElement.Escape(siret) + @"</siret>";
                sPostData += @"<nom>" + SecurityElement.Escape(nom) + @"</nom>";
                sPostData += @"<prenom>" + SecurityElement.Escape(prenom) + @"</prenom>";
                sPostData += @"<motdepasse>" + SecurityElement.Escape(pwd) + @"</motdepasse>";
                if (this.serveurProd)
                    sPostData += "<service>25</service>";
                else
                    sPostData += "<service>97</service>";
            }
            else
            {
                sPostData = @"<identifiants><siret>" + SecurityElement.Escape(siret) + @"</siret>";
                sPostData += @"<nom>" + SecurityElement.Escape(nom) + @"</nom>";
                sPostData += @"<prenom>" + SecurityElement.Escape(prenom) + @"</prenom>";
                sPostData += @"<motdepasse>" + SecurityElement.Escape(pwd) + @"</motdepasse>";
                if (this.serveurProd)
                    sPostData += "<service>26</service>";
                else
                    sPostData += "<service>94</service>";
            }
            sPostData += "</identifiants>";
            byte[] Data = Encoding.UTF8.GetBytes(sPostData);

            // Test and production share one sign-in host for both schemes; only the downstream
            // hosts differ.
            if (this.serveurProd)
                if (this.regimeGeneral)
                    u = new Uri(UrlConnectRG);
                else
                    u = new Uri(UrlConnectMSA);
            else
                if (this.regimeGeneral)
                u = new Uri(UrlConnectRGTest);
            else
                u = new Uri(UrlConnectMSATest);
            request = (HttpWebRequest)WebRequest.Create(u);
            request.Method = "POST";
            request.ContentType = "application/xml;";
            request.UserAgent = "Client-DSN (BRIDATOApiDSN/" + version + "; Bridato-Groupe)"; // Changer entete UserAgent
            request.ContentLength = Data.Length;
            request.PreAuthenticate = false;
            // The system proxy is used only when it already holds credentials; otherwise the
            // request keeps its default proxy.
            IWebProxy proxy = WebRequest.GetSystemWebProxy();
            if (proxy.Credentials != null)
            {
                Console.WriteLine("Proxy en place sur le poste client");
                request.Proxy = proxy;
                request.Credentials = proxy.Credentials;
            }
            // The request goes out as HTTP/1.0.
            request.ProtocolVersion = Version.Parse("1.0");
            using (var stream = request.GetRequestStream())
                stream.Write(Data, 0, Data.Length); //écrire les paramètres dans la requête
            using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
            {
                //vérifier le code de retour
                if (response.StatusCode != HttpStatusCode.OK)
                    throw new BridatoNeWebException(response.StatusCode, response.StatusDescription);
                // The whole response body is taken as the token and handed to a new client, which
                // sends it on every later request.
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    var retour = reader.ReadToEnd();
                    myClient.Dispose();
                    myClient = new DsnWebClient(retour);
                    return retour;
                }
            }
        }
        /// <summary>
        /// rechercher une DSNRG ou DSNRA avec un identifiant
        /// </summary>
        /// <param name="DtDebut">date au format yyyy-MM</param>
        /// <param name="DtFin">date au format yyyy-MM</param>
        /// <param name="Repertoire">Répertoire - forme path</param>
        /// <param name="id_Flux">numéro</param>
        /// <returns>chemin du fichier XML déposé</returns>
        private string GetDSN(String DtDebut, String DtFin, String Repertoire, string id_Flux = "")
        {
            string surl = "";
            // A non-empty id takes priority, and then the dates are ignored. Otherwise the path is
            // the start month optionally followed by the end month, e.g. ".../2024-01/2024-03".
            if (!String.IsNullOrEmpty(id_Flux))
            {
                surl = "lister-retours-flux/1.0/" + id_Flux;
            }
            else
            {
                surl = "lister-retours-declarant/1.0/" + DtDebut;
                if (!String.IsNullOrEmpty(DtFin))
                    surl = surl + "/" + DtFin;
            }

            var ur1 = "";
            if (this.serveurProd)
                if (this.regimeGeneral)
                {
                    ur1 = UrlRechercheRG + surl;
                }
                else
                {
                    ur1 = UrlRechercheMSA + surl;
                }
            else if (this.regimeGeneral)
            {
                ur1 = UrlRechercheRGTest + surl;
            }
            else
            {
                ur1 = UrlRechercheMSATest + surl;
            }

            // The name is picked before the download, so a failed download leaves no file behind.
            String nomucert = GetNameXml(Repertoire);

            Uri url = MyUri(ur1);
            File.WriteAllText(nomucert, myClient.DownloadString(url.AbsoluteUri));

            return nomucert;
        }
        /// <summary>
        /// Rechercher DSN déposées
        /// </summary>
        /// <param name="DtDebut"></param>
        /// <param name="DtFin"></param>
        /// <param name="Repertoire"></param>
        /// <returns>collections d'ID de requêtes pour des DSN</returns>
        private string GetDepotDSN(String DtDebut, String DtFin, String Repertoire)
        {
            string surl = "";
            surl = "lister-retours-declarant/1.0/" + DtDebut;
            if (!String.IsNullOrEmpty(DtFin))
                surl = surl + "/" + DtFin;
            Uri url;
            if (this.serveurProd)
                if (this.regimeGeneral)
                {
                    url = new Uri(UrlRechercheRG + surl);
                }
                else
                {
                    url = new Uri(UrlRechercheMSA + surl);
                }
            else if (this.regimeGeneral)
            {
                url = new Uri(UrlRechercheRGTest + surl);
            }
            else
            {
                url = new Uri(UrlRechercheMSATest + surl);
            }
            String nomucert = GetNameXml(Repertoire);
            File.WriteAllText(nomucert, myClient.DownloadString(url.AbsoluteUri));

            return nomucert;
        }

        /// <summary>
        /// A random name that no file in Repdest has yet.
        /// </summary>
        private String GetNameXml(String Repdest)
        {
            String sname;
            do { sname = Path.GetRandomFileName(); sname = Path.ChangeExtension(sname, ".xml"); } while (File.Exists(Path.Combine(Repdest, sname)));
            return Path.Combine(Repdest, sname);
        }

        private String GetFicheParam(String siren, String Repertoire, string jeton)
        {
            // A separate HttpWebRequest sends the token explicitly, since this call does not go
            // through myClient.
            string version = Assembly.GetAssembly(this.GetType()).GetName().Version.ToString();  // Lire la version de l'assembly
            Uri url = this.serveurProd ? new Uri(UrlFicheParam + siren) : new Uri(UrlFicheParamTest + siren);
            String nomucert = GetNameXml(Repertoire);

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "GET";
            request.Headers.Add("Accept-Encoding", "gzip,deflate");
            request.Headers.Add(HttpRequestHeader.Authorization, "DSNLogin jeton=" + jeton);
            request.UserAgent = "Client-DSN (BRIDATOApiDSN/" + version + "; Bridato-Groupe)";
            request.AutomaticDecompression = DecompressionMethods.GZip;

            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            // Any status other than OK returns an empty path instead of throwing; most HTTP errors
            // already throw from GetResponse and land in Verifier.
            if (response.StatusCode == HttpStatusCode.OK)
                using (Stream receiveStream = response.GetResponseStream())
                {
                    using (StreamReader readStream = new StreamReader(receiveStream, Encoding.UTF8))
                    {
                        using (StreamWriter sw = new StreamWriter(nomucert))
                        {
                            sw.Write(readStream.ReadToEnd());
                            sw.Close();
                            readStream.Close();
                            return nomucert;
                        }
                    }
                }
            return "";
        }

        /// <summary>
        /// déposer la DSN
        /// </summary>
        /// <param name="FicDSN"></param>
        /// <param name="RepDest">Répertoire de dépot - forme path</param>
        /// <returns>chemin du fichier XML de retour</returns>
        private String Depose(String FicDSN, String RepDest)
        {
            // The gzip copy goes to a fresh temp file; the DSN file given is only read.
            String temp = Path.GetTempFileName();

            Uri url;
            if (this.serveurProd)
                if (this.regimeGeneral)
                {
                    url = new Uri(UrlDepotRG);
                }
                else
                {
                    url = new Uri(UrlDepotMSA);
                }
            else if (this.regimeGeneral)
            {
                url = new Uri(UrlDepotRGTest);
            }
            else
            {
                url = new Uri(UrlDepotMSATest);
            }

            byte[] fileContent = File.ReadAllBytes(FicDSN);
            // The GZipStream must be disposed before the temp file is read again, otherwise the
            // compressed data is incomplete; the nested using blocks ensure this.
            using (FileStream stream = File.Create(temp))
                using (GZipStream destStream = new GZipStream(stream, CompressionMode.Compress))
                destStream.Write(fileContent, 0, fileContent.Length);

            // The body is sent already gzipped; the client adds Content-Encoding: gzip to match.
            byte[] responseContent = myClient.UploadData(url.AbsoluteUri, File.ReadAllBytes(temp));
            File.Delete(temp);

            // The returned XML is UTF-8, so accented characters are kept.
            var xml = System.Text.Encoding.UTF8.GetString(responseContent);
            var nomucert = GetNameXml(RepDest);
            File.WriteAllText(nomucert, xml);
            return nomucert;
        }

        private String GetReTourFromUrl(String surl, String RepDest)
        {
            try
            {
                String nomucert = GetNameXml(RepDest);
                Uri url = MyUri(surl);
                System.IO.File.WriteAllText(nomucert, myClient.DownloadString(url.AbsoluteUri));
                return nomucert;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Clears flag 0x1000000 on the shared http and https parsers through non-public reflection
        /// before building the Uri. This changes parsing process-wide for all later Uri objects,
        /// and is skipped silently if the private members are not found.
        /// </summary>
        private Uri MyUri(string url)
        {
            var getSyntaxMethod =
                typeof(UriParser).GetMethod("GetSyntax", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
            var flagsFieldInfo =
                typeof(UriParser).GetField("m_Flags", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            if (getSyntaxMethod != null && flagsFieldInfo != null)
            {
                foreach (var scheme in new[] { "http", "https" })
                {
                    var parser = (UriParser)getSyntaxMethod.Invoke(null, new object[] { scheme });
                    if (parser != null)
                    {
                        var flagsValue = (int)flagsFieldInfo.GetValue(parser);
                        if ((flagsValue & 0x1000000) != 0)
                            flagsFieldInfo.SetValue(parser, flagsValue & ~0x1000000);
                    }
                }
            }
            Uri uri = new Uri(url);
            return uri;
        }

        #endregion
        class BridatoNeWebException : Exception
        {
            public BridatoNeWebException(HttpStatusCode statusCode, string message) : base(message)
            {
                StatusCode = statusCode;
            }

            public HttpStatusCode StatusCode { get; }
        }


        /// <summary>
        /// WebClient whose every request carries the sign-in token (when set), gzip headers and the
        /// product User-Agent.
        /// </summary>
        class DsnWebClient : WebClient
        {
            private readonly string _Jeton;

            /// <summary>
            /// This field is never read; GetWebRequest sets GZip only on each request.
            /// </summary>
            public DecompressionMethods AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;

            public DsnWebClient(String jeton)
            {
                this._Jeton = jeton;
            }

            protected override WebRequest GetWebRequest(Uri address)
            {
                string version = Assembly.GetAssembly(this.GetType()).GetName().Version.ToString();  // Lire la version de l'assembly
                var request = (HttpWebRequest)base.GetWebRequest(address);
                request.AutomaticDecompression = DecompressionMethods.GZip;
                // Added as a custom "UserAgent" header, not the standard User-Agent.
                request.Headers.Add("UserAgent", "Client-DSN (BRIDATOApiDSN/" + version + "; Bridato-Groupe)");
                request.Headers.Add(HttpRequestHeader.ContentEncoding, "gzip");
                if (!String.IsNullOrEmpty(_Jeton))
                {
                    request.Headers.Add(HttpRequestHeader.Authorization, "DSNLogin jeton=" + _Jeton);
                }
                request.Headers.Add(HttpRequestHeader.AcceptEncoding, "gzip");
                request.Headers.Add("ContentType", "application/xml;");
                return request;
            }
        }
    }
}

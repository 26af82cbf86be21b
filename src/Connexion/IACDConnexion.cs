using System;
using System.Runtime.InteropServices;
using System.Windows;
using NordaVex.Production;
using System.Security.Policy;
using NordaVex.Dossier;

namespace NordaVex.Connexion
{
    /// <summary>
    /// This GUID identifies the interface to registered COM clients. Changing it, or the ones on
    /// the sibling interfaces that share its prefix, stops existing callers from binding.
    /// </summary>
    [Guid("E4CF4BCC-860A-4026-85F0-7381E0C92EAB")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDConnexion
    {

        #region Membres de IACDConnexion

        /// <summary>
        /// Short text of the last failure. Methods that return false or null leave their reason
        /// here, so read it right after the failing call.
        /// </summary>
        string errmsg
        {
            get;
        }

        /// <summary>
        /// Full text of the last failure, for logs rather than for display.
        /// </summary>
        string errmsgcomplet
        {
            get;
        }

        /// <summary>
        /// Every other member works on the database opened here. Call it first and check the bool
        /// before any other call.
        /// </summary>
        bool Connect(string psUser, string psPass, string psServeur, string psBase);

        /// <summary>
        /// Connects to the server without choosing a database, which is why there is no base
        /// argument.
        /// </summary>
        bool ConnectMaintenance(string psUser, string psPass, string psServeur);

        /// <summary>
        /// There is no password argument; the titre is passed with the server, user and base.
        /// </summary>
        bool ConnectavecIHM(string psUser, string psServeur, string psBase, string titre);

        /// <summary>
        /// Only the server and the titre are passed; no user, password or base.
        /// </summary>
        bool ConnectMaintenanceavecIHM(string psServeur, string titre);

        /// <summary>
        /// Goes with ConnectMaintenance and ConnectMaintenanceavecIHM rather than with Connect.
        /// </summary>
        void DeconnectMaintenance();

        /// <summary>
        /// Ends the session opened by Connect. Members that read the database should not be called
        /// after it.
        /// </summary>
        void Deconnect();

        /// <summary>
        /// Takes only a server name, so it can be called before any Connect.
        /// </summary>
        bool isMySQLAccessible(string psServeur);

        /// <summary>
        /// reinitLog is optional for COM callers. When omitted it is false, which is passed through
        /// as the default.
        /// </summary>
        bool setLog(string sfile, bool reinitLog = false);

        /// <summary>
        /// Collaborateur of the signed-in user, read after a successful Connect.
        /// </summary>
        Collaborateur getCollab();

        /// <summary>
        /// Récupérer la photo du collaborateur connecté
        /// </summary>
        string RecupererPhotoCollaborateur();

        /// <summary>
        /// Array form of the authorised portfolio. getNbDossiersAutorises and getDossierAutorise
        /// give the same data by index for callers that cannot take arrays.
        /// </summary>
        Dossier[] DossiersAutorises();

        /// <summary>
        ///   retourne vrai si l'upn (ou le code cabinet) du dossier existe dans le portefeuille (ou dossier cabinet dans le portefeuille cabinet) 
        /// </summary>
        bool isDossierAutorise(string sCode);


        /// <summary>
        ///    retourne vrai si le dossier existe
        /// </summary>
        bool isDossierExiste(string sCode);

        /// <summary>
        ///    retourne un compte de communication pour le dossier BRIDATOSys
        /// </summary>
        ConnexionSysteme getCompteBRIDATOSys(string authentification);

        /// <summary>
        /// Gives the upper bound for getDossierAutorise.
        /// </summary>
        int getNbDossiersAutorises();

        /// <summary>
        /// iPosition counts positions in the list whose size getNbDossiersAutorises returns.
        /// </summary>
        Dossier getDossierAutorise(int iPosition);



        /// <summary>
        /// The portfolio is filtered by both product and company code.
        /// </summary>
        Dossier[] DossiersAutorisesProduction(BRIDATOConnexion.CodeProduit codeproduit, string codesociete);

        /// <summary>
        /// retourne tous les codes du portefeuille gestion ou gestion et la paie.
        /// </summary>
        string[] CodesDossiersAutorises();

        /// <summary>
        /// retourne tous les codes du portefeuille de communication en fonction du produit
        /// </summary>
        string[] CodesDossierAutorisesProduction(BRIDATOConnexion.CodeProduit codeproduit, string codesociete);


        /// <summary>
        /// Looks a dossier up by its adrcode.
        /// </summary>
        Dossier getDossier(string adrcode);


        /// <summary>
        /// retourne un dossier avec l'ADRID comptable
        /// Utilisable uniquement sur dossier cabinet
        /// </summary>
        Dossier getDossierParAdrId(long adrId);

        /// <summary>
        ///   retourne un tableau de tous les dossiers JFE chargé lors de la connexion
        /// </summary>
        Dossier[] getDossiersJFE();

        /// <summary>
        /// Vérifie si un dossier est un dossier à utiliser avec JFE
        /// </summary>
        bool isDossierJFE(string adrid);

        /// <summary>
        /// Vérifie si un dossier est un dossier à utiliser avec Net Entreprise
        /// </summary>
        bool isDossierNetEntreprise(string adrid);

        /// <summary>
        /// Vérifie si un dossier est un dossier à utiliser avec JeDeclare
        /// </summary>
        bool isDossierJeDeclare(string adrid);


        /// <summary>
        /// The code here is the production code for the given product, not the adrcode.
        /// </summary>
        Dossier getDossierProduction(string codeDossierProduction, BRIDATOConnexion.CodeProduit codeproduit);



        /// <summary>
        /// Retourne un dossier avec son N° de SIRET
        /// </summary>
        Dossier getDossierParSIRET(string SIRET);

        /// <summary>
        /// codesociete defaults to an empty string for COM callers. This call also sizes the list
        /// read by getPortefeuilleProductionAvecParcours.
        /// </summary>
        int getNbDossiersPortefeuilleProduction(BRIDATOConnexion.CodeProduit codeproduit, string codesociete = "");

        /// <summary>
        /// Reads by position the list sized by the previous getNbDossiersPortefeuilleProduction
        /// call, so call that first.
        /// </summary>
        Dossier getPortefeuilleProductionAvecParcours(int iPosition);

        /// <summary>
        /// Array form of the production portfolio, with the same optional company code.
        /// </summary>
        Dossier[] getPortefeuilleProduction(BRIDATOConnexion.CodeProduit codeproduit, string codesociete = "");

        /// <summary>
        ///   retourne un tableau de tous les dossier production 
        /// </summary>
        Dossier[] RecupererPortefeuilleProduction(BRIDATOConnexion.CodeProduit codeproduit, string codesociete = "");

        /// <summary>
        /// Read counterpart of setVersionProduit for the same product code.
        /// </summary>
        string getVersionProduit(BRIDATOConnexion.CodeProduit codeproduit);

        /// <summary>
        /// Stores a version string for the given product.
        /// </summary>
        void setVersionProduit(BRIDATOConnexion.CodeProduit codeproduit, string version);

        /// <summary>
        /// Créer l'utilisateur ACDSYS avec le mot de passe donnée (utilisé par le paramétrage DiA)
        /// </summary>
        bool creerUtilisateur(string login, string spass);

        /// <summary>
        /// Retourne vrai si le serveur courant est une bdd MariaDb, sinon faux.
        /// </summary>
        bool isMariaDb();

        /// <summary>
        /// Indique qu'il s'agit d'un dossier en connexion nomade
        /// </summary>
        bool isConnexionNomade
        {
            get;
        }

        /// <summary>
        /// Récupère la valeur d'un paramètre de la bdd
        /// </summary>
        string getValeurParametre(BRIDATOConnexion.CodeProduit codeproduit, string entree);

        /// <summary>
        /// Retourne le nom ou l'adresse IP du serveur MySQL qui a servi à la connexion.
        /// </summary>
        string getServer();

        /// <summary>
        /// Retourne le nom du dossier courant.
        /// </summary>
        string getDatabase();

        /// <summary>
        /// Check to run before majBDD, for the same db and descriptionini.
        /// </summary>
        bool isMajNecessaire(string db, string descriptionini);


        /// <summary>
        /// dumpsql is optional and defaults to an empty string.
        /// </summary>
        bool majBDD(string db, string descriptionini, string dumpsql = "");


        /// <summary>
        /// Same arguments as majBDD; dumpsql again defaults to an empty string.
        /// </summary>
        bool creeBDD(string db, string descriptionini, string dumpsql = "");

        /// <summary>
        /// Fonction permettant de tester si le dossier passé en paramètre est un dossier AVAC. 
        /// Un dossier avac est dossier spécifique ou le code ccab = adrCode de la bdd donc le cabinet AVAC.
        /// </summary>
        bool IsAvac(string adrcode);

        /// <summary>
        /// Array of the AVAC dossiers. Per-code testing is done by IsAvac.
        /// </summary>
        Dossier[] getDossiersAVAC();

        /// <summary>
        /// Retourne le tableau de code dossier pour les dossiers renseignés en paramètres et AVAC.
        /// </summary>
        string[] GetDossiersAVACparCabinet(string[] codesCabinet);

        /// <summary>
        /// Same signature as Connect, but the credentials passed are the BridatoSys ones.
        /// </summary>
        bool ConnectService(string psUserBridatoSys, string psPassBridatoSys, string psServeur, string psBase);

        /// <summary>
        /// Récupèrer la société de production à partir de l'index donné
        /// </summary>
        Societe RecupererSocieteProduction(int index);

        /// <summary>
        /// Returns a count and fills the list that RecupererSocieteProduction reads by index, so
        /// call it first.
        /// </summary>
        int RecupererListeSocietesProduction(BRIDATOConnexion.CodeProduit codeproduit);

        /// <summary>
        /// rafraichir is false by default. Set it to true to request the environment again rather
        /// than reuse it.
        /// </summary>
        BRIDATOEnvironnement RecupererEnvironnementParSociete(string codeSociete, bool rafraichir = false);

        /// <summary>
        /// Same as RecupererEnvironnementParSociete, but keyed by dossier code.
        /// </summary>
        BRIDATOEnvironnement RecupererEnvironnementParDossier(string codeDossier, bool rafraichir = false);


        /// <summary>
        ///   Récupéer la Date du serveur est d ele formater en jj/mm/annee 
        /// </summary>
        /// <returns>retourne si le serveur à renvoyé une date heure la date heure sinon null</returns>
        string RecupererDateHeureServeur();

        /// <summary>
        /// Créer une chaine de connexion cryptée à partir du code dossier renseigné en paramètre.
        /// </summary>
        string CreerChaineConnexionCrypteeParAdrCode(string AdrCode);

        /// <summary>
        /// Créer une chaine de connexion cryptée à partir du dossier en cours.
        /// </summary>
        string CreerChaineConnexionCryptee();


        /// <summary>
        /// Créer une Url de de connexion cryptée à partir du code dossier renseigné en paramètre.
        /// </summary>
        string CreerUrlConnexionCrypteeParAdrCode(string AdrCode);

        /// <summary>
        /// Créer une Url de connexion cryptée à partir du dossier en cours.
        /// </summary>
        string CreerUrlConnexionCryptee();

        /// <summary>
        /// Retourne le nombre de dossiers en fonction d'un code production GI et d'un niveau d'un collaborateur connecté.
        /// </summary>
        /// <param name="codeSocieteGI">code social de la société GI dont il faut récupérer le portefeuille.</param>
        /// <param name="codeCollab">code du collaborateur dont il faut récupérer le filtre dossier.</param>
        /// <param name="niveauCollab">niveau du collaborateur dont il faut récupérer le filtre dossier.</param>
        int getNbDossiersPortefeuilleProductionCollaborateur(string codeSocieteGI, string codeCollab, int niveauCollab);

        /// <summary>
        /// Retourne le portefeuille d'un collaborateur en fonction de son filtre d'accès aux portefeuilles dossier de la société GI en paramètre.
        /// </summary>
        /// <param name="codeSocieteGI">code social de la société GI dont il faut récupérer le portefeuille.</param>
        /// <param name="codeCollab">code du collaborateur dont il faut récupérer le filtre dossier.</param>
        /// <param name="niveauCollab">niveau du collaborateur dont il faut récupérer le filtre dossier.</param>
        Dossier[] RecupererPortefeuilleProductionCollaborateur(string codeSocieteGI, string codeCollab, int niveauCollab);

        /// <summary>
        /// pluriel is false by default and selects the plural form of the term.
        /// </summary>
        string RecupererTerminologie(string code, bool pluriel = false);


        /// <summary>
        /// Write counterpart of RecupererParamMemo, with the same section and cle.
        /// </summary>
        void setParamMemo(string section, string cle, string memo);
        /// <summary>
        /// Récupérer le paramètre smeo passé en paramètre.
        /// </summary>
        /// <param name="section">nom de la section à laquelle le paramètre appartient</param>
        /// <param name="cle">nom de la clé associée au paramètre</param>
        /// <returns>retourne les paramètres smemo</returns>
        string RecupererParamMemo(string section, string cle);

        /// <summary>
        /// Récupérer le paramètre smeo passé en paramètre.
        /// </summary>
        /// <param name="section">nom de la section à laquelle le paramètre appartient</param>
        /// <param name="cle">nom de la clé associée au paramètre</param>
        /// <returns>retourne le paramètre sele</returns>
        string RecupererParam(string section, string cle);
        /// <summary>
        /// Méthode permettant de récuperer depuis la table des paramètres un paramètre de type véhiculé par le palstep WEB. Ex: WEBLeCoffreCompta, ...
        /// </summary>
        string RecupererParametresWeb(string section, string cle);

     
        /// <summary>
        /// Returns a count and fills the list that RecupererCollabAvecNiveauCodeProdGI reads by
        /// index.
        /// </summary>
        int RecupererListeCollabAvecNiveauCodeProdGI(int niveau, string codeProductionGI);

        /// <summary>
        /// The index runs over the list filled by RecupererListeCollabAvecNiveauCodeProdGI.
        /// </summary>
        Collaborateur RecupererCollabAvecNiveauCodeProdGI(int index);


        /// <summary>
        /// Returns a count and fills the list that RecupererCabinietAurorise reads by index.
        /// </summary>
        int RecupererListeSocieteAutorisesCollab(string codeCollaborateur);

        /// <summary>
        /// The index runs over the list filled by RecupererListeSocieteAutorisesCollab.
        /// </summary>
        Societe RecupererCabinietAurorise(int index);
        /// <summary>
        /// Supprimer les premiers paramètre de BRIDATO AVAC
        /// </summary>
        void SupprimerAncienParamACDAVAC();

        /// <summary>
        ///   Récupérer un dossier cabinet avec le code société passé en paramètre
        /// </summary>
        Dossier RecupererDossierCabinet(string codeSociete);

        /// <summary>
        ///   vérifier si le cabinet est existant dans la base sinon donner l'ordre de ne pas l'afficher
        /// </summary>
        bool VerifierPresenceCabinet(string codeCabinet);

        /// <summary>
        /// Array form of the filtered query. GetNbDossierFiltre and GetDossierFiltre are the
        /// by-index pair.
        /// </summary>
        Dossier[] GetDossiersFiltre(BRIDATOFiltreDossier filtres);

        /// <summary>
        /// Count for the filter, to call before GetDossierFiltre.
        /// </summary>
        int GetNbDossierFiltre(BRIDATOFiltreDossier filtres);

        /// <summary>
        /// position counts within the result of the last GetNbDossierFiltre call.
        /// </summary>
        Dossier GetDossierFiltre(int position);

        /// <summary>
        /// Array form of the dossiers in DiA list idListe.
        /// </summary>
        Dossier[] GetDossiersListeDia(int idListe);

        /// <summary>
        /// Count for list idListe, to call before GetDossierListeDia.
        /// </summary>
        int GetNbDossierListeDia(int idListe);

        /// <summary>
        /// position counts within the list counted by the last GetNbDossierListeDia call.
        /// </summary>
        Dossier GetDossierListeDia(int position);
        #endregion
    }
}

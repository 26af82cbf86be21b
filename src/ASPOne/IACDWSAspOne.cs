using System.Runtime.InteropServices;

namespace NordaVex.AspOne
{
	/// <summary>
	/// Interface COM linquant le web service ACDWSAspOne
	/// </summary>
	[Guid("613DBCD1-37DD-486B-A7C2-2649B2F246FB")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IACDWSAspOne
	{
		/// <summary>
		/// récupère l'erreur completé des messages détaillé et en InnerException mise à jour dans la classe après l'execution d'une méthode
		/// </summary>
		/// <remarks>Si l'erreur n'est pas lu elle est perdu dusqu'a l'execution d'une nouvele methode</remarks>
		string errmsg { get; }

		/// <summary>
		/// Paramétrer les login et mots de passes à utiliser
		/// </summary>
		/// <param name="utilisateurMarqueBlanche"></param>
		/// <param name="motDePasseMarqueBlanche"></param>
		/// <param name="utilisateurCabinet"></param>
		/// <param name="motDePasseCabinet"></param>
		void ParametrerIdentifiants(string utilisateurMarqueBlanche, string motDePasseMarqueBlanche, string utilisateurCabinet, string motDePasseCabinet);
		/// <summary>
		/// Paramétrer le login et mot de passe
		/// </summary>
		/// <param name="utilisateurCabinet"></param>
		/// <param name="motDePasseCabinet"></param>
		void ParametrerIdentifiants(string utilisateurCabinet, string motDePasseCabinet);

		/// <summary>
		/// Paramétrer le chemin où les acuses de réception doivent arriver
		/// </summary>
		/// <param name="cheminReception"></param>
		/// <returns>Vrai si le chemin existe</returns>
		bool ParametrerCheminReception(string cheminReception);

		/// <summary>
		/// Déposer un document sur le site Socialdirect
		/// </summary>
		/// <param name="nomEnvoi">Le nom de l'envoi (identifiant libre)</param>
		/// <param name="teleProcedure">Le identifiant du service (ex : 30942)</param>
		/// <param name="cheminFichier">Chemin vers le fichier à envoyer</param>
		/// <param name="envoiReel">Faire un envoi standard sinon extention test peut ne pas être pris en compte (test de regression par exemple)</param>
		/// <returns>Identifiant du dépot renvoyé par socialdirect</returns>
		string DeposerDocument(string nomEnvoi, int teleProcedure, string cheminFichier, bool envoiReel);
		/// <summary>
		/// Récupère un/des CR/ACs d'une déclaration
		/// </summary>
		/// <param name="declarationId">Le identifiant renvoyé par DeposerDocument</param>
		/// <param name="recupACS">Récupérer les acuses et non les CR</param>
		/// <param name="envoiReel">Récupérer les fichiers AS de type ACS ou TC (tests) en mode réel ou false récupérer les fichiers AS de type TC en mode test</param>
		/// <returns>Le chemin de stockage du ou des CRs récupérés</returns>
		string[] RecupererCR(string declarationId, bool recupACS, bool envoiReel);

		/// <summary>
		/// Récupérer les ID des déclarations d'un dépot
		/// </summary>
		/// <param name="depositId">Le identifiant renvoyé par DeposerDocument</param>
		/// <param name="envoiReel">Récupérer les déclarations du flux reel false pour celles du flux test</param>
		/// <returns>Les identifiants des déclarations présentes dans un dépot</returns>
		string[] RecupererDeclarationsID(string depositId, bool envoiReel);

		/// <summary>
		/// Récupérer les identifiants des destinataires liés à un dépot
		/// </summary>
		/// <param name="depositId">Le identifiant renvoyé par DeposerDocument</param>
		/// <returns>Les identifiants utilisateur des destinataires liés au dépot</returns>
		string[] RecupererIdentifiantDestinataire(string depositId);
	}
}

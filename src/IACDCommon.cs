namespace NordaVex {
	/// <summary>
	/// Common contract for components that connect to a file. After every method, errors are read
	/// through errmsg and errmsgcomplet.
	/// </summary>
	public interface IACDCommon
	{
		/// <summary>
		/// récupère l'erreur mise à jour dans la classe après l'execution d'une méthode
		/// </summary>
		/// <remarks>Si l'erreur n'est pas lu elle est perdu dusqu'a l'execution d'une nouvele methode</remarks>
		string errmsg { get; }
		/// <summary>
		/// récupère l'erreur completé des messages détaillé et en InnerException mise à jour dans la classe après l'execution d'une méthode
		/// </summary>
		/// <remarks>Si l'erreur n'est pas lu elle est perdu dusqu'a l'execution d'une nouvele methode</remarks>
		string errmsgcomplet { get; }

        /// <summary>
        /// Parametrer la fenêtre parent pour les fenetres de progression
        /// </summary>
        /// <param name="hwnd"></param>
		void SetHandleFenetreParent(string hwnd);

        /// <summary>
        /// pour se connecter à un dossier (nécessaire à presque tous les usages)
        /// </summary>
        /// <param name="psUser"></param>
        /// <param name="psPass"></param>
        /// <param name="psServeur"></param>
        /// <param name="psBase"></param>
        /// <returns>vrai si cela a fonctionné sinon faux</returns>
        /// <remarks>Le récupérer l'erreur avec errmsg</remarks>
        bool Connect(string psUser, string psPass, string psServeur, string psBase);
        /// <summary>
        /// pour se connecter à un dossier en connexion service
        /// </summary>
        /// <param name="psUserBridatoSys"></param>
        /// <param name="psPassBridatoSys"></param>
        /// <param name="psServeur"></param>
        /// <param name="psBase"></param>
        /// <returns>vrai si cela a fonctionné sinon faux</returns>
        /// <remarks>Le récupérer l'erreur avec errmsg</remarks>
        bool ConnectService(string psUserBridatoSys, string psPassBridatoSys, string psServeur, string psBase);
        /// <summary>
        /// Déconnection d'un dossier
        /// </summary>
        /// <remarks>Le récupérer l'erreur avec errmsg</remarks>
        void Deconnect();
		/// <summary>
		/// Déconnection d'un dossier de maintenance
		/// </summary>
		/// <remarks>Le récupérer l'erreur avec errmsg</remarks>
		void DeconnectMaintenance();

		/// <summary>
		/// Supprimer les connexions Sql en attente liées à la machine, 
		/// non utile si vous ne gardez pas l'instance (donc par exemple utilisez des fonctions dans la comptabilité (UnitTest par exemple)) 
		/// utile si vous gardez l'instance du type BRIDATODiaClient->Comptabilite en cours.Nombre de dossiers trop important
		/// </summary>
		void SupprimerConnexionsEnAttente();

		/// <summary>
		/// Supprimer les connexions Sql en attente liées à la machine
		/// </summary>
		void SupprimerConnexionDiaEnAttente();
		/// <summary>
		/// Supprimer les connexions Sql en attente liées à la machine
		/// </summary>
		void SupprimerConnexionSystemeEnAttente();
	}
}

using System;
using System.Runtime.InteropServices;

namespace NordaVex.JeFacture
{
    /// <summary>
    /// Interface utilisée pour la connexion et récupération des factures JeFacture
    /// </summary>
    [Guid("58A527FC-3DC8-41B9-B4F6-966F1775EC40")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDJeFacture
    {
        /// <summary>
        /// Last error.
        /// </summary>
        string errmsg
        {
            get;
        }

        /// <summary>
        /// Call chargerListeFacture before reading this.
        /// </summary>
        FacturePropriete[] facturesPropriete
        {
            get;
        }
        /// <summary>
        /// Opens the database connection.
        /// </summary>
        bool Connect(string psUser, string psPass, string psServeur, string psBase);
        /// <summary>
        /// Service-account variant of Connect.
        /// </summary>
        bool ConnectService(string psUserBridatoSys, string psPassBridatoSys, string psServeur, string psBase);
        /// <summary>
        /// Loads the invoices for adrcode into facturesPropriete.
        /// </summary>
        bool chargerListeFacture(string adrcode);
        /// <summary>
        /// The numeric arguments match the IFacturePropriete fields.
        /// </summary>
        bool stockerFacture(string adrcode, string id, int taille, int typeFacture, int status);
        /// <summary>
        /// Takes an invoice id.
        /// </summary>
        bool factureExiste(string id);
        /// <summary>
        /// Takes no arguments.
        /// </summary>
        bool affecterDatesRecup();
        /// <summary>
        /// Closes the connection.
        /// </summary>
        void Deconnect();
    }


    /// <summary>
    /// Describes one invoice. The dates are ints, not DateTime.
    /// </summary>
    [Guid("7D964F77-2A7C-443E-8DA3-495881B3F70F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IFacturePropriete
    {
        /// <summary>
        /// identifiant  de la facture JFE
        /// </summary>
        string id
        { get; }
        /// <summary>
        /// taille du pdf
        /// </summary>
        int taille
        { get; }
        /// <summary>
        /// date de modification de la facture du status JFE en date
        /// </summary>
        int dtModif
        { get; }
        /// <summary>
        /// date de création de la facture JFE en date
        /// </summary>
        int dtCrea
        { get; }
        /// <summary>
        /// type de la facture Facture, Facture Avoir, Notification de consommation d'une boite JFE
        /// </summary>
        int typeFacture
        { get; }
        /// <summary>
        /// status de la facture JFE 
        /// </summary>
        int status
        { get; }
    }
    
}

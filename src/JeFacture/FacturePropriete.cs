using NordaVex.Connexion;
using System.Runtime.InteropServices;

namespace NordaVex.JeFacture
{
    [ClassInterface(ClassInterfaceType.None)]
    /// <summary>
    /// Propriétés d'une facture.
    /// </summary>
    public class FacturePropriete:IFacturePropriete
    {
        internal BRIDATO.DiaClient.Metier.FacturePropriete _facturePropriete;

        public FacturePropriete(BRIDATO.DiaClient.Metier.FacturePropriete facturePropriete)
        {
            _facturePropriete= facturePropriete;
        }
        /// <summary>
        /// id de la facture.
        /// </summary>
        public string id
        {
            get
            {
                return _facturePropriete.id;
            }
        }
        /// <summary>
        /// Taille du stockage de la facture.
        /// </summary>
        public int taille
        {
            get
            {
                return _facturePropriete.taille;
            }
        }
        /// <summary>
        /// Date de modification de la facture sur jeFacture
        /// </summary>
        public int dtModif
        {
            get
            {
                return _facturePropriete.dtModif;
            }
        }
        /// <summary>
        /// date de la création de la facture sur jeFacture
        /// </summary>
        public int dtCrea
        {
            get
            {
                return _facturePropriete.dtCrea;
            }
        }
        /// <summary>
        /// type de facture
        /// </summary>
        public int typeFacture
        {
            get
            {
                // Exposed as typeFacture although the record field is named typeFact.
                return _facturePropriete.typeFact;
            }
        }
        /// <summary>
        /// Statut de la facture
        /// </summary>
        public int status
        {
            get
            {
                return _facturePropriete.status;
            }
        }
    }

}

using System.Runtime.InteropServices;

namespace NordaVex.OCR
{
    /// <summary>
    /// Classe des informations de la classification du document
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class ACDOCRClassification : IACDOCRClassification
    {
        /// <summary>
        /// Variable interne pour la classification du document
        /// </summary>
        internal BRIDATO.Util.ACDOCR.Classfication classif;

        /// <summary>
        /// Création de l'objet des informations de la classification
        /// </summary>
        public ACDOCRClassification()
        {
            // All properties forward to this wrapped object, so a value set through this class is
            // the value the underlying classification holds.
            classif = new BRIDATO.Util.ACDOCR.Classfication();
        }

        /// <summary>
        /// Création de l'objet des informations de la classification
        /// </summary>
        /// <param name="siren">Le numéro de SIREN du client, il est automatique reconnu par la lecture du document </param>
        /// <param name="page">Le numéro de la page associé au SIREN</param>
        /// <param name="confidenceSiren">Le pourcentage de correspondance de la reconnaissance du SIREN</param>
        public ACDOCRClassification(string siren, int page, int confidenceSiren)
        {
            // The three values go straight to the underlying constructor. The confidence is an
            // integer percentage and is not range-checked here.
            classif = new BRIDATO.Util.ACDOCR.Classfication(siren, page, confidenceSiren);
        }
        /// <summary>
        /// Le numéro de SIREN du client, il est automatique reconnu par la lecture du document
        /// </summary>
        /// <value>
        /// Le numéro de SIREN du client, il est automatique reconnu par la lecture du document
        /// </value>
        /// <returns>
        /// Le numéro de SIREN du client, il est automatique reconnu par la lecture du document
        /// </returns>
        public string siren { get => classif.siren; set => classif.siren = value; }
        /// <summary>
        /// Le numéro de la page associé au SIREN
        /// </summary>
        public int page { get => classif.page; set => classif.page = value; }
        /// <summary>
        /// Le pourcentage de correspondance de la reconnaissance du SIREN
        /// </summary>
        /// <value>
        /// Le pourcentage de correspondance de la reconnaissance du SIREN
        /// </value>
        /// <returns>
        /// Le pourcentage de correspondance de la reconnaissance du SIREN
        /// </returns>
        public int confidenceSiren { get => classif.confidenceSiren; set => classif.confidenceSiren = value; }
    }
}

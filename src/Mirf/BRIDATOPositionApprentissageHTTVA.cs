using System.Runtime.InteropServices;
using static MIRF.BRIDATOMirf.Tiers;

namespace NordaVex.Mirf
{
    /// <summary>
    /// Classe de la position de fuations HT TVA du tiers
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class BRIDATOPositionApprentissageHTTVA : IACDPositionApprentissageHTTVA
    {
        /// <summary>
        /// Variable interne pour l'utilisation de la classe
        /// </summary>
        internal positionApprentissageHTTVA HtTva;
        /// <summary>
        /// Constructeur de l'objet de la position de fuations HT TVA du tiers
        /// </summary>
        /// <param name="posHtTva"> Les informations de la position de fuations HT TVA du tiers</param>
        public BRIDATOPositionApprentissageHTTVA(positionApprentissageHTTVA posHtTva)
        {
            // The given object is kept as is, not copied, so changes made elsewhere show through
            // these read-only properties.
            if (posHtTva != null)
            {
                HtTva = posHtTva;
            }
            else
            {
                // A null argument gets a default object, so the getters never read through a null
                // HtTva.
                posHtTva = new positionApprentissageHTTVA();
                HtTva = posHtTva;
            }
            // Zone is created when missing so that left, right, top, bottom and idPage always
            // return defaults instead of throwing. This also modifies the caller's object.
            if (posHtTva.Zone == null)
            {
                posHtTva.Zone = new positionApprentissage();
            }
        }
        /// <summary>
        /// Taux de la fuarture
        /// </summary>
        /// <value>
        /// Taux de la fuarture
        /// </value>
        /// <returns>
        /// Taux de la fuarture
        /// </returns>
        public int taux { get => HtTva.taux; }
        /// <summary>
        /// Coordonnées à gauche de la zone de la position HT/TVA 
        /// </summary>
        /// <value>
        /// Coordonnées
        /// </value>
        /// <returns>
        /// Coordonnées
        /// </returns>
        public double left { get => HtTva.Zone.left; }
        /// <summary>
        /// Coordonnées à droite de la zone de la position HT/TVA 
        /// </summary>
        /// <value>
        /// Coordonnées
        /// </value>
        /// <returns>
        /// Coordonnées
        /// </returns>
        public double right { get => HtTva.Zone.right; }
        /// <summary>
        /// Coordonnées en haut de la zone de la position HT/TVA 
        /// </summary>
        /// <value>
        /// Coordonnées
        /// </value>
        /// <returns>
        /// Coordonnées
        /// </returns>
        public double top { get => HtTva.Zone.top; }
        /// <summary>
        /// Coordonnées en bas de la zone de la position HT/TVA 
        /// </summary>
        /// <value>
        /// Coordonnées
        /// </value>
        /// <returns>
        /// Coordonnées
        /// </returns>
        public double bottom { get => HtTva.Zone.bottom; }
        /// <summary>
        /// Le numéro de page de la position HTTVA
        /// </summary>
        /// <value>
        /// Le numéro de page de la position HTTVA 
        /// </value>
        /// <returns>
        /// Le numéro de page de la position HTTVA 
        /// </returns>
        public int idPage { get => HtTva.Zone.idPage; }
    }
}

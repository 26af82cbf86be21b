using System.Runtime.InteropServices;
using static MIRF.BRIDATOMirf;

namespace NordaVex.Mirf
{
    /// <summary>
    /// Classe des informations de l'intelligence artificel
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class BRIDATOIntelligenceTiers : IACDIntelligenceTiers
    {
        /// <summary>
        /// Variable interne pour l'utilisation des informations
        /// </summary>
        internal IntelligenceTiers intelligence;
        /// <summary>
        /// Constructeur de l'objet Intelligence
        /// </summary>
        public BRIDATOIntelligenceTiers()
        {
            // The field is always null at this point, so each instance always starts with a new
            // default IntelligenceTiers.
            if (intelligence == null)
            {
                intelligence = new IntelligenceTiers();
            }
        }
        /// <summary>
        /// Le modèle de l'intelligence artificielle
        /// </summary>
        /// <value>
        /// Le modèle de l'intelligence artificielle
        /// </value>
        /// <returns>
        /// Le modèle de l'intelligence artificielle
        /// </returns>
        public string ModeleNumeroPiece { get => intelligence.ModeleNumeroPiece; set => intelligence.ModeleNumeroPiece = value; }
        /// <summary>
        /// Indique la direction de recherche du SIREN à partir de le numéro de pièce
        /// </summary>
        /// <value>
        /// 0 :  Zone située en dessous de la pièce
        /// </value>
        /// <value>
        /// 1 :  Zone située au dessus de la pièce
        /// </value>
        /// <value>
        /// 2 : Zone située à droite de la pièce
        /// </value>
        /// <value>
        /// 3 : Zone située à gauche de la pièce
        /// </value>
        /// <returns>
        /// Indicateur de la direction de recherche du SIREN à partir de le numéro de pièce
        /// </returns>
        public int directionPiece { get => (int)intelligence.directionPiece; set => intelligence.directionPiece = (directionRecherche)value; }
        /// <summary>
        /// Le mot clef de recherche du SIREN à partir de le numéro de pièce
        /// </summary>
        /// <value>
        /// Le mot clef recherché
        /// </value>
        /// <returns>
        /// Le mot clef recherché
        /// </returns>
        public string motClefPiece { get => intelligence.motClefPiece; set => intelligence.motClefPiece = value; }
        /// <summary>
        /// Indique la direction de recherche du TTC à partir de le numéro du SIREN
        /// </summary>
        /// <value>
        /// 0 :  Zone située en dessous de la pièce
        /// </value>
        /// <value>
        /// 1 :  Zone située au dessus de la pièce
        /// </value>
        /// <value>
        /// 2 : Zone située à droite de la pièce
        /// </value>
        /// <value>
        /// 3 : Zone située à gauche de la pièce
        /// </value>
        /// <returns>
        /// Indicateur de la direction de recherche du TTC à partir de le numéro du SIREN
        /// </returns>
        public int directionTTC { get => (int)intelligence.directionTTC; set => intelligence.directionTTC = (directionRecherche)value; }
        /// <summary>
        /// Le mot clef de recherche du TTC à partir de le numéro du TTC
        /// </summary>
        /// <value>
        /// Le mot clef recherché
        /// </value>
        /// <returns>
        /// Le mot clef recherché
        /// </returns>
        public string motClefTTC { get => intelligence.motClefTTC; set => intelligence.motClefTTC = value; }
        /// <summary>
        /// Indique la direction de recherche du HT à partir de le numéro du SIREN
        /// </summary>
        /// <value>
        /// 0 :  Zone située en dessous de la pièce
        /// </value>
        /// <value>
        /// 1 :  Zone située au dessus de la pièce
        /// </value>
        /// <value>
        /// 2 : Zone située à droite de la pièce
        /// </value>
        /// <value>
        /// 3 : Zone située à gauche de la pièce
        /// </value>
        /// <returns>
        /// Indicateur de la direction de recherche du HT à partir de le numéro du SIREN
        /// </returns>
        public int directionHT { get => (int)intelligence.directionHT; set => intelligence.directionHT = (directionRecherche)value; }
        /// <summary>
        /// Le mot clef de recherche du HT à partir de le numéro du HT
        /// </summary>
        /// <value>
        /// Le mot clef recherché
        /// </value>
        /// <returns>
        /// Le mot clef recherché
        /// </returns>
        public string motClefHT { get => intelligence.motClefHT; set => intelligence.motClefHT = value; }
        /// <summary>
        /// Indique la direction de recherche du TVA à partir de le numéro du SIREN
        /// </summary>
        /// <value>
        /// 0 :  Zone située en dessous de la pièce
        /// </value>
        /// <value>
        /// 1 :  Zone située au dessus de la pièce
        /// </value>
        /// <value>
        /// 2 : Zone située à droite de la pièce
        /// </value>
        /// <value>
        /// 3 : Zone située à gauche de la pièce
        /// </value>
        /// <returns>
        /// Indicateur de la direction de recherche du TVA à partir de le numéro du SIREN
        /// </returns>
        public int directionTVA { get => (int)intelligence.directionTVA; set => intelligence.directionTVA = (directionRecherche)value; }
        /// <summary>
        /// Le mot clef de recherche du TVA à partir de le numéro du TVA
        /// </summary>
        /// <value>
        /// Le mot clef recherché
        /// </value>
        /// <returns>
        /// Le mot clef recherché
        /// </returns>
        public string motClefTVA { get => intelligence.motClefTVA; set => intelligence.motClefTVA = value; }
    }
}

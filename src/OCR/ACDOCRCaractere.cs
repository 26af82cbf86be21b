using System.Runtime.InteropServices;

namespace NordaVex.OCR
{
    /// <summary>
    /// Classe pour la manipulation d'un caractère reconnu par l'OCR
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class ACDOCRCaractere : IACDOCRCaractere
    {
        /// <summary>
        /// Variable interne pour la manipulation de l'OCR
        /// </summary>
        internal BRIDATO.Util.ACDOCR.OCRCaractere caract;

        /// <summary>
        /// Créer d'un caractère reconnu par l'OCR
        /// </summary>
        public ACDOCRCaractere()
        {
            // Each property below reads and writes this wrapped character directly. No value is
            // cached in this class.
            caract = new BRIDATO.Util.ACDOCR.OCRCaractere();
        }
        /// <summary>
        /// Créer d'un caractère reconnu par l'OCR
        /// </summary>
        /// <param name="nbocr">Le positionnement du mot</param>
        /// <param name="left">La coordonnée à gauche du caractère</param>
        /// <param name="right">La coordonnée à droite du caractère</param>
        /// <param name="top">La coordonnée en haut du caractère</param>
        /// <param name="bottom">La coordonnée en bas du caractère</param>
        /// <param name="text">Le caractère transcrit</param>
        /// <param name="isSuspicious"> Pour un cas suspect de reconnaissance par l'OCR</param>
        public ACDOCRCaractere(int nbocr, int left, int right, int top, int bottom, char text, bool isSuspicious)
        {
            // Argument order is left, right, top, bottom, not left, top, right, bottom. Keep it
            // when calling this constructor, because all four are plain ints and a swap compiles
            // silently.
            caract = new BRIDATO.Util.ACDOCR.OCRCaractere(nbocr, left, right, top, bottom, text, isSuspicious);
        }
        /// <summary>
        /// Le positionnement du mot
        /// </summary>
        /// <value>
        /// Le positionnement du mot
        /// </value>
        /// <returns>
        /// Le positionnement du mot
        /// </returns>
        public int nbocr { get => caract.nbocr; set => caract.nbocr = value; }
        /// <summary>
        /// La coordonnée à gauche du caractère
        /// </summary>
        /// <value>
        /// La coordonnée à gauche du caractère
        /// </value>
        /// <returns>
        /// La coordonnée à gauche du caractère
        /// </returns>
        public int left { get => caract.left; set => caract.left = value; }
        /// <summary>
        /// La coordonnée à droite du caractère
        /// </summary>
        /// <value>
        /// La coordonnée à droite du caractère
        /// </value>
        /// <returns>
        /// La coordonnée à droite du caractère
        /// </returns>
        public int right { get => caract.right; set => caract.right = value; }
        /// <summary>
        /// La coordonnée en haut du caractère
        /// </summary>
        /// <value>
        /// La coordonnée en haut du caractère
        /// </value>
        /// <returns>
        /// La coordonnée en haut du caractère
        /// </returns>
        public int top { get => caract.top; set => caract.top = value; }
        /// <summary>
        /// La coordonnée en bas du caractère
        /// </summary>
        /// <value>
        /// La coordonnée en bas du caractère
        /// </value>
        /// <returns>
        /// La coordonnée en bas du caractère
        /// </returns>
        public int bottom { get => caract.bottom; set => caract.bottom = value; }
        /// <summary>
        /// Le caractère transcrit
        /// </summary>
        /// <value>
        /// Le caractère transcrit
        /// </value>
        /// <returns>
        /// Le caractère transcrit
        /// </returns>
        public char text { get => caract.text; set => caract.text = value; }
        /// <summary>
        /// Pour un cas suspect de reconnaissance par l'OCR
        /// </summary>
        /// <value>
        /// Pour un cas suspect de reconnaissance par l'OCR
        /// </value>
        /// <returns>
        /// Pour un cas suspect de reconnaissance par l'OCR
        /// </returns>
        public bool isSuspicious { get => caract.isSuspicious; set => caract.isSuspicious = value; }
        /// <summary>
        /// Permet de retourner un résumé du caractère sous forme d'une chaîne de caractère. 
        /// </summary>
        /// <returns>
        /// Le résumé du caractère sous la forme : "Valeur : " + text + " / Position :" + nbocr
        /// </returns>
        public override string ToString()
        {
            // No space follows "Position :". For example, text 'A' with nbocr 12 gives "Valeur : A
            // / Position :12".
            return "Valeur : " + text + " / Position :" + nbocr;
        }
    }
}

using BRIDATO.DiaClient.Gestion;
using System;

namespace NordaVex.Dossier
{
    /// <summary>
    /// Structure de filtre pour les dossiers
    /// </summary>
    public class BRIDATOFiltreDossier
    {
        /// <summary>
        /// Identifiant du gérant
        /// </summary>
        public long adrId { get; set; }

        /// <summary>
        /// Code(s) établissement.
        /// </summary>
        /// <remarks>
        /// Il est possible d'utiliser le caractère % à la fin d'un code pour rechercher un code d'établissement commençant par une certaine lettre.
        /// </remarks>
        public string sEtabCode { get; set; }

        /// <summary>
        /// Code(s) établissement.
        /// </summary>
        /// <remarks>
        /// Il est possible d'utiliser le caractère % à la fin d'un code pour rechercher un code d'établissement commençant par une certaine lettre.
        /// </remarks>
        public string[] tabEtabCode { get; set; }

        /// <summary>
        ///Le code du genre du dossier.
        ///</summary>
        public string sGenreCode { get; set; }

        /// <summary>
        ///Le code du groupe auquel appartient le dossier.
        ///</summary>
        public string CodeGroupe { get; set; }

        /// <summary>
        /// Les codes des missions auquels appartient le dossier.
        /// </summary>
        public string[] CodesMissions { get; set; }

        /// <summary>
        ///  Date de sortie limite
        ///</summary>
        public DateTime DateSortieLimite { get; set; }

        /// <summary>
        /// Codes des collaborateurs par lies au dossier.
        /// </summary>
        public string[] CollaborateursLies { get; set; }
    }

}

using System.Runtime.InteropServices;
using BRIDATO.Util;
using System.Resources;
using System.IO;
using BRIDATO.SQL;

namespace NordaVex.Outils.Sql
{
    /// <summary>
    /// Classe pour l'utilisation des filtres des restauration
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class BRIDATOFiltreRestauration : IACDFiltreRestauration
    {
        /// <summary>
        /// Variable interne pour l'utilisation du filtre de restauration
        /// </summary>
        internal BRIDATOOutilsMySqlFiltreRestauration filtreRestauration;

        /// <summary>
        /// Création du filtre de restauration on défini le mode
        /// </summary>
        public BRIDATOFiltreRestauration()
        {
            // All state lives in the wrapped filter. The properties below only forward to it, so
            // this object adds no fields of its own.
            filtreRestauration = new BRIDATOOutilsMySqlFiltreRestauration();
            // The mode is set once here and no member changes it. Callers can only choose the
            // database name and the file for a file restore.
            filtreRestauration.mode = BRIDATOEnumMode.restaurerFichier;
        }

        /// <summary>
        /// Le nom de la base de données
        /// </summary>
        /// <value>Le nom de la base de données</value>
        /// <returns>Le nom de la base de données</returns>
        public string nomBase { get => filtreRestauration.nomBase; set => filtreRestauration.nomBase = value; }
        /// <summary>
        /// Le chemin du fichier de restauration
        /// </summary>
        /// <value>Le chemin du fichier de restauration</value>
        /// <returns>Le chemin du fichier de restauration</returns>
        public string fichier { get => filtreRestauration.fichier?.FullName; set => filtreRestauration.fichier = new FileInfo(value); }
    }
}

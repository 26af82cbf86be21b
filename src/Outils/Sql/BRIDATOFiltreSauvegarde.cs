/*
 * Wraps a backup filter object from the SQL library and exposes its database name, destination
 * directory and file name as plain string properties. A caller fills these properties and passes
 * the wrapper to BRIDATOOutilsSql.Sauvegarde, which validates them and then hands the wrapped
 * filter itself to the library. The constructor sets the wrapped filter to ADMIN mode.
 */
using System.Runtime.InteropServices;
using System.IO;

using com = BRIDATO.SQL;

namespace NordaVex.Outils.Sql
{
    /// <summary>
    /// classe de filtre de sauvegarde
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class BRIDATOFiltreSauvegarde : IACDFiltreSauvegarde
    {
        /// <summary>
        /// The library filter that every property reads and writes; Sauvegarde passes this object
        /// on unchanged.
        /// </summary>
        internal com.BRIDATOOutilsMySqlFiltreSauvegarde filtreSauvegarde;
        public BRIDATOFiltreSauvegarde()
        {
            this.filtreSauvegarde = new com.BRIDATOOutilsMySqlFiltreSauvegarde
            {
                mode = com.BRIDATOEnumMode.ADMIN
            };
        }

        public string nomBase
        {
            get
            {
                return this.filtreSauvegarde.nomBase?.ToString();
            }
            set
            {
                this.filtreSauvegarde.nomBase = value;
            }
        }
        public string repertoire
        {
            get
            {
                // Null if repertoire was never set. The setter accepts any path, and existence
                // is checked later by Sauvegarde.
                return this.filtreSauvegarde.repertoire?.FullName.ToString();
            }
            set
            {
                // The path is wrapped in a DirectoryInfo, and the getter returns its full path, so
                // a relative path comes back as an absolute one.
                this.filtreSauvegarde.repertoire = new DirectoryInfo(value);
            }
        }
        public string fichier
        {
            get
            {
                return this.filtreSauvegarde.fichierDestination;
            }
            set
            {
                this.filtreSauvegarde.fichierDestination = value;
            }
        }
    }
}

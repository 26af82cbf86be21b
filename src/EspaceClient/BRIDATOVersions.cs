/*
 * Collects the program versions a caller wants tested and passes them to
 * BRIDATOEspaceClient.TesterCompatibilite.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace NordaVex.EspaceClient
{
    /// <summary>
    /// Class BRIDATOVersions : Objet contenant des versions de programmes
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class BRIDATOVersions : IACDVersions
    {
        /// <summary>
        /// Created with the object and never replaced; AjouterVersionProgramme appends without
        /// checking for null or duplicates.
        /// </summary>
        public List<BRIDATOVersionProgramme> VersionProgrammes { get; } = new List<BRIDATOVersionProgramme>();

        public void AjouterVersionProgramme(BRIDATOVersionProgramme versionProgramme)
        {
            VersionProgrammes.Add(versionProgramme);
        }
    }
}

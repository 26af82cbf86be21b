/*
 * A per-program entry of a compatibility answer: base values from the model plus the program name
 * and download link. BRIDATOComptabiliteVersions builds one for each returned item.
 */
using BRIDATO.DiaClient.Metier.EspaceClient.Model.API.Retour;
using System.Runtime.InteropServices;

namespace NordaVex.EspaceClient
{
    [ClassInterface(ClassInterfaceType.None)]
    public class BRIDATOVersionProgrammeRetour : BRIDATOVersionProgramme, IACDVersionProgrammeRetour
    {
        public string NomProgramme { get; set; }

        public string LienTelechargement { get; set; }

        /// <summary>
        /// Leaves every value null except Version, which the base class sets to an empty string.
        /// </summary>
        public BRIDATOVersionProgrammeRetour() { }

        public BRIDATOVersionProgrammeRetour(VersionProgrammeRetour versionProgrammeRetour) : base(versionProgrammeRetour)
        {
            this.NomProgramme = versionProgrammeRetour.NomProgramme;
            this.LienTelechargement = versionProgrammeRetour.LienTelechargement;
        }
    }
}

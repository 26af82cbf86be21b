/*
 * Describes the latest release of a program: the base class copies the program identifier and
 * version, and this class adds the readme link, release date and download link, all kept as the
 * strings the DerniereVersion model holds.
 */
using BRIDATO.DiaClient.Metier.EspaceClient.Model;
using BRIDATO.DiaClient.Metier.EspaceClient.Model.API.Retour;
using System.Runtime.InteropServices;

namespace NordaVex.EspaceClient
{
    [ClassInterface(ClassInterfaceType.None)]
    public class BRIDATODerniereVersion : BRIDATOVersionProgramme, IACDDerniereVersion
    {
        public string LienLisezMoi { get; }

        public string Date { get; }

        public string LienTelechargement { get; }

        public BRIDATODerniereVersion(DerniereVersion derniereVersion) : base(derniereVersion)
        {
            this.LienLisezMoi = derniereVersion.LienLisezMoi;
            this.Date = derniereVersion.Date;
            this.LienTelechargement = derniereVersion.LienTelechargement;
        }
    }
}

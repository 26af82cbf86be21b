/*
 * Carries the answer of a compatibility test: an overall flag and one entry per program, which COM
 * callers read through a count and an index.
 */
using BRIDATO.DiaClient.Metier.EspaceClient.Model.API.Retour;
using System.Linq;
using System.Runtime.InteropServices;

namespace NordaVex.EspaceClient
{
    [ClassInterface(ClassInterfaceType.None)]
    public class BRIDATOComptabiliteVersions : IACDComptabiliteVersions
    {
        public bool EstCompatible { get; }

        public BRIDATOVersionProgrammeRetour[] VersionsProgrammes { get; }

        public BRIDATOComptabiliteVersions(ComptabiliteVersions compatibiliteVersions)
        {
            this.EstCompatible = compatibiliteVersions.EstCompatible;
            // Each returned VersionProgrammeRetour is wrapped in a BRIDATOVersionProgrammeRetour;
            // a null list makes Select throw ArgumentNullException.
            this.VersionsProgrammes = compatibiliteVersions.VersionsProgrammes.Select((T) =>
            {
                return new BRIDATOVersionProgrammeRetour(T);
            }).ToArray();
        }


        public int RecupererNbVersionProgramme()
        {
            return this.VersionsProgrammes.Length;
        }

        public BRIDATOVersionProgrammeRetour RecupererVersionProgrammeRetour(int position)
        {
            // Out-of-range positions give null instead of throwing: with three entries, 0 to 2
            // return items while 3 or -1 return null.
            if (this.VersionsProgrammes == null || VersionsProgrammes.Length == 0 || position >= VersionsProgrammes.Length || position < 0)
            {
                return null;
            }
            return this.VersionsProgrammes[position];
        }
    }
}

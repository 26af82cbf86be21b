using System.Linq;
using System.Runtime.InteropServices;
namespace NordaVex.Meg
{
    /// <summary>
    /// ClassInterfaceType.None exposes only the IACDJournal members to COM clients. The
    /// parameterless constructor leaves every property null.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class BRIDATOJournal : IACDJournal
    {
        public BRIDATOJournal()
        {
        }

        public BRIDATOJournal(BRIDATO.DiaClient.Metier.BRIDATOMetierMeg.BRIDATOJournal journalmetier)
        {
            codeJournal = journalmetier.codeJournal;
            libelleApplication = journalmetier.libelleApplication;
            // Each business entry is wrapped as a BRIDATOEcriture. An empty source list gives an
            // empty array rather than null.
            ecrituresComptables = journalmetier.ecrituresComptables.Select(T=> { return new BRIDATOEcriture(T);}).ToArray();

        }

        public BRIDATOEcriture[] ecrituresComptables { get; internal set; }
        public string codeJournal { get; internal set; }
        public string libelleApplication { get; internal set; }
    }
}

// Replacement for the vendor's dossier business class (BRIDATO.DiaClient.Metier): the one-argument lookup by
// code that jeFacture and iSuite call.
using BRIDATO.DiaClient.Gestion;

namespace BRIDATO.DiaClient.Metier
{
    public partial class BRIDATOMetierDossier
    {
        public BRIDATOEnrAdresse getDossier(string code) => getDossier(code, false);
    }
}

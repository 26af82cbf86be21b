// Replacement for the environments of the DiaClient session (BRIDATO.DiaClient.Metier): table `environnement`.
using System.Collections.Generic;
using BRIDATO.DiaClient.Gestion;
using BRIDATO.DiaClient.TB;

namespace BRIDATO.DiaClient.Metier
{
    public partial class BRIDATOEnvironnements
    {
        public IEnumerable<BRIDATOEnrEnvironnement> RecupererEnvironnements(bool rafraichir) =>
            new BRIDATOTable<BRIDATOEnrEnvironnement>(cnx).Select("1=1 ORDER BY sCode");

        public void SauvegarderEnvironnement(BRIDATOEnrEnvironnement env) => new BRIDATOTable<BRIDATOEnrEnvironnement>(cnx).Sauver(env);

        /// <summary>False when no environment has that code.</summary>
        public bool SupprimerEnvironnement(string code) => new BRIDATOTable<BRIDATOEnrEnvironnement>(cnx).Supprimer(code) > 0;
    }
}

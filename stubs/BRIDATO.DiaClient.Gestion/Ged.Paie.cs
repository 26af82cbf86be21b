// Replacement for the vendor's GED records (BRIDATO.DiaClient.Gestion): the members of the criterion values
// (`doc_crit`) that the payroll reads.
using System.Linq;
using BRIDATO.DiaClient.Metier;
using BRIDATO.DiaClient.TB;

namespace BRIDATO.DiaClient.Gestion
{
    public partial class BRIDATOEnrDoc_crit
    {
        /// <summary>Code of the criterion the value belongs to.</summary>
        public string sCodeCritere => oCritged?.sCode;
    }

    /// <summary>Table `doc_crit`: enregistrements holds a new array after each select.</summary>
    public partial class BRIDATOTableDoc_crit : BRIDATOTable<BRIDATOEnrDoc_crit>
    {
        public BRIDATOTableDoc_crit(BRIDATOBddDiaClientCnx cnx) : base(cnx) { }

        public new BRIDATOEnrDoc_crit[] enregistrements { get; private set; } = new BRIDATOEnrDoc_crit[0];

        /// <summary>Criterion values matching any of the example records (query by example).</summary>
        public void SQLSelectEnregistrements(BRIDATOEnrDoc_crit[] exemples)
        {
            enregistrements = exemples.SelectMany(e => SelectParExemple(e)).ToArray();
        }
    }
}

// Replacement for the vendor's GED records and filters (BRIDATO.DiaClient.Gestion) that the payroll uses:
// documents (`document`), their place in a dossier's classification plan (`doc_arbo_adr`), criteria
// (`critged`) and a document's criterion values (`doc_crit`), mapped by BRIDATOTable<T>.
using System.Linq;
using BRIDATO.DiaClient.Metier;
using BRIDATO.DiaClient.TB;

namespace BRIDATO.DiaClient.Gestion
{
    public partial class BRIDATOEnrDocument
    {
        public long idId { get; set; }
        public string sNom { get; set; }
        public string sOrigine { get; set; }
        public string sSujet { get; set; }
        public string sComment { get; set; }
        public string sMotsclef { get; set; }
        public string dhDateCreat { get; set; }
        public string dDateCnx { get; set; }
        public string hHeureCnx { get; set; }
        public string sColCodeCnx { get; set; }
        public int iNiveauArchive { get; set; }
        public int iTypeSignature { get; set; }
        public decimal rChiffre1 { get; set; }
        public bool bDiffusable { get; set; }
        public bool bNomade { get; set; }
        public BRIDATOEnrCollab oCollab { get; set; }
        public byte[] bContenu { get; set; }
    }

    public partial class BRIDATOEnrDoc_arbo_adr
    {
        public long idId { get; set; }
        public long idAdr { get; set; }
        public long idArboged { get; set; }
        public long idVersionning { get; set; }
        public string sExoCode { get; set; }
        public BRIDATOEnrDocument oDocument { get; set; }
        /// <summary>The document's criterion values, when loaded (not a column).</summary>
        public BRIDATOEnrDoc_crit[] criteres;
    }

    public partial class BRIDATOEnrCritged
    {
        public string sCode { get; set; }
        public string sLibelle { get; set; }
        public int iMode { get; set; }
        public string sGenreCode { get; set; }
    }

    public partial class BRIDATOEnrDoc_crit
    {
        public long idId { get; set; }
        public BRIDATOEnrDoc_arbo_adr oDoc_arbo_adr { get; set; }
        public BRIDATOEnrCritged oCritged { get; set; }
        public string sCodeCritere { get; set; }
        public string sValeur { get; set; }
    }

    public partial class BRIDATOGedFiltre
    {
        public BRIDATOGedFiltreAvance filtreAvance { get; set; }
    }

    public partial class BRIDATOGedFiltreAvance
    {
        public BRIDATOGedFiltreCritere filtreCritere { get; set; }
    }

    public partial class BRIDATOGedFiltreCritere
    {
        public BRIDATOGedConditionCritere[] criteres { get; set; }

        /// <summary>A document matches when it has the criterion <see cref="codeCritere"/> with one of the values.</summary>
        public partial class BRIDATOGedConditionCritere
        {
            public string codeCritere { get; set; }
            public string[] valeurs { get; set; }

            public BRIDATOGedConditionCritere(string codeCritere, string[] valeurs)
            {
                this.codeCritere = codeCritere;
                this.valeurs = valeurs;
            }
        }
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

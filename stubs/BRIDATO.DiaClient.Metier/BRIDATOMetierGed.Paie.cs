// Replacement for the vendor's GED business class (BRIDATO.DiaClient.Metier): the document search by
// criteria that the payroll uses, over the tables `doc_arbo_adr` and `doc_crit`.
using BRIDATO.DiaClient.Gestion;
using BRIDATO.DiaClient.Metier.BridatoPaie.GED;

namespace BRIDATO.DiaClient.Metier
{
    public partial class BRIDATOMetierGed
    {
        private readonly BRIDATOBddDiaClientCnx cnx;

        public BRIDATOMetierGed(BRIDATOBddDiaClientCnx cnx) { this.cnx = cnx; }

        /// <summary>The dossier's documents that meet every condition of the advanced filter.</summary>
        public BRIDATOEnrDoc_arbo_adr[] recupereListeDocument(long adrId, BRIDATOGedFiltre filtre) =>
            GedPaie.Chercher(cnx, adrId, 0, filtre?.filtreAvance?.filtreCritere?.criteres ?? new BRIDATOGedFiltreCritere.BRIDATOGedConditionCritere[0]);
    }
}

// Stand-in for the e-invoicing platform (BRIDATO.DiaClient.Metier.PlateformeAgreee): no platform here;
// a status sent for the current dossier is stored in table `facture_statut` and its new id returned.
using System;
using System.Threading.Tasks;
using BRIDATO.DiaClient.Metier.PlateformeAgreee.Modeles.Facture;
using BRIDATO.Util;

namespace BRIDATO.DiaClient.Metier.PlateformeAgreee.Enums.Facture
{
    /// <summary>Life-cycle status of an invoice; the caller passes it as a number.</summary>
    public enum BRIDATOEnumStatutFacture { }
}

namespace BRIDATO.DiaClient.Metier.PlateformeAgreee.Modeles.Facture
{
    using BRIDATO.DiaClient.Metier.PlateformeAgreee.Enums.Facture;

    public class FactureStatutParametres
    {
        public Guid UUIDFacture { get; set; }
        public BRIDATOEnumStatutFacture CycleDeVie { get; set; }
        public DateTime DateCDV { get; set; }
        public int DaaId { get; set; }
    }
}

namespace BRIDATO.DiaClient.Metier.PlateformeAgreee
{
    public partial class BRIDATOMetierFournisseur
    {
        private readonly BRIDATOBddDiaClientCnx cnx;
        public BRIDATOMetierFournisseur(BRIDATOBddDiaClientCnx cnx) { this.cnx = cnx; }

        public Task<Guid> EnvoyerStatutFactureAsync(FactureStatutParametres p)
        {
            if (cnx.adresseEnCours == null) throw new BRIDATOException("Aucun dossier en cours");
            Guid id = Guid.NewGuid();
            cnx.Execute("INSERT INTO facture_statut (sId, idAdr, sUuidFacture, iCycleDeVie, dhDateCdv, iDaaId) VALUES (@p0,@p1,@p2,@p3,@p4,@p5)",
                id.ToString(), cnx.adresseEnCours.idId, p.UUIDFacture.ToString(), (int)p.CycleDeVie, p.DateCDV, p.DaaId);
            return Task.FromResult(id);
        }
    }
}

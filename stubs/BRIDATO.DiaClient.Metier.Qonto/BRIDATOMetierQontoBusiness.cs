// Stand-in for the Qonto business API (BRIDATO.DiaClient.Metier.Qonto): no bank here; a dossier's OAuth
// token is kept in table `qonto_jeton` and its transactions in table `qonto_transaction`.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using BRIDATO.DiaClient.Metier.Qonto.Enums.API.Business.Transactions;
using BRIDATO.DiaClient.Metier.Qonto.Modeles.API.Business.Transactions;
using BRIDATO.Util;

namespace BRIDATO.DiaClient.Metier.Qonto.Enums.API.Business.Transactions
{
    public enum BRIDATOEnumTransactionRequeteTri { Asc, Desc }
}

namespace BRIDATO.DiaClient.Metier.Qonto.Modeles.API.Business.Transactions
{
    public class TransactionRequete
    {
        public DateTime RegleeApres { get; set; }
        public DateTime RegleeAvant { get; set; }
        public BRIDATOEnumTransactionRequeteTri Tri { get; set; }
    }

    public class Transaction
    {
        public string Id { get; set; }
        public string Libelle { get; set; }
        public decimal Montant { get; set; }
        public DateTime DateReglement { get; set; }
    }
}

namespace BRIDATO.DiaClient.Metier.Qonto
{
    public partial class BRIDATOMetierQontoBusiness
    {
        private readonly BRIDATOBddDiaClientCnx cnx;
        public BRIDATOMetierQontoBusiness(BRIDATOBddDiaClientCnx cnx) { this.cnx = cnx; }

        private bool Jeton(long idAdr) =>
            Convert.ToInt64(cnx.Scalar("SELECT COUNT(*) FROM qonto_jeton WHERE idAdr=@p0 AND sJeton<>''", idAdr)) > 0;

        /// <summary>True when the current dossier holds an OAuth token.</summary>
        public bool PossedeJetonOauth() => cnx.adresseEnCours != null && Jeton(cnx.adresseEnCours.idId);

        private DataTable Transactions(long idAdr, TransactionRequete r, int nombre)
        {
            if (!Jeton(idAdr)) throw new BRIDATOException("Aucun jeton Qonto pour ce dossier");
            return cnx.Select("SELECT sCompte, sId, sLibelle, rMontant, dhReglement FROM qonto_transaction WHERE idAdr=@p0 AND dhReglement>=@p1 AND dhReglement<=@p2 ORDER BY dhReglement "
                + (r.Tri == BRIDATOEnumTransactionRequeteTri.Desc ? "DESC" : "ASC") + " LIMIT @p3", idAdr, r.RegleeApres, r.RegleeAvant, nombre);
        }

        /// <summary>The dossier's transactions settled in the range, by account.</summary>
        public Task<Dictionary<string, List<Transaction>>> RecupererListeTransactionsSociete(long idAdr, TransactionRequete r, int nombre) =>
            Task.FromResult(Transactions(idAdr, r, nombre).Rows.Cast<DataRow>().GroupBy(l => l["sCompte"].ToString()).ToDictionary(g => g.Key, g => g.Select(l => new Transaction
            {
                Id = l["sId"].ToString(),
                Libelle = l["sLibelle"].ToString(),
                Montant = Convert.ToDecimal(l["rMontant"]),
                DateReglement = Convert.ToDateTime(l["dhReglement"]),
            }).ToList()));

        public Task<bool> PossedeTransactionsSociete(long idAdr, TransactionRequete r) => Task.FromResult(Transactions(idAdr, r, 1).Rows.Count > 0);
    }
}

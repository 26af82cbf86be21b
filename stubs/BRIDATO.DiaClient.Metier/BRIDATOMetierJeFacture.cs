// Replacement for the table part of the vendor's jeFacture business class (BRIDATO.DiaClient.Metier): the
// invoices fetched for a dossier are stored in table `jefacture_facture`; see BRIDATOMetierJeFacture.Distant.cs
// for the remote part.
using System;
using System.Linq;
using BRIDATO.DiaClient.Gestion;
using BRIDATO.DiaClient.TB;

namespace BRIDATO.DiaClient.Gestion
{
    public partial class BRIDATOEnrJefacture_facture
    {
        public long idId { get; set; }
        public long idAdr { get; set; }
        public string sId { get; set; }
        public int iTaille { get; set; }
        public int iTypeFact { get; set; }
        public int iStatus { get; set; }
        /// <summary>Day the invoice was marked as fetched (yyyyMMdd), null until then.</summary>
        public string dDateRecup { get; set; }
    }
}

namespace BRIDATO.DiaClient.Metier
{
    public partial class BRIDATOMetierJeFacture
    {
        private readonly BRIDATOBddDiaClientCnx cnx;

        public string errmsg { get; private set; } = "";

        public BRIDATOMetierJeFacture(BRIDATOBddDiaClientCnx cnx) { this.cnx = cnx; }

        private bool Essayer(string erreur, Func<bool> action)
        {
            errmsg = "";
            try
            {
                return action();
            }
            catch (Exception e)
            {
                errmsg = erreur + " : " + e.Message;
                return false;
            }
        }

        /// <summary>Stores the invoice for the dossier, or updates the one stored under that id.</summary>
        public bool stockerFacture(BRIDATOEnrAdresse adresse, string id, int taille, int typeFacture, int status) => Essayer("Erreur lors du stockage de la facture " + id, () =>
        {
            var table = new BRIDATOTable<BRIDATOEnrJefacture_facture>(cnx);
            BRIDATOEnrJefacture_facture f = table.Select("sId=@p0", id).FirstOrDefault() ?? new BRIDATOEnrJefacture_facture { sId = id };
            f.idAdr = adresse.idId;
            f.iTaille = taille;
            f.iTypeFact = typeFacture;
            f.iStatus = status;
            table.Sauver(f);
            return true;
        });

        public bool factureExiste(string id) => Essayer("Erreur lors de la recherche de la facture " + id, () =>
            Convert.ToInt64(cnx.Scalar("SELECT COUNT(*) FROM jefacture_facture WHERE sId=@p0", id)) > 0);

        /// <summary>Marks today as the fetch date of the current dossier's stored invoices that have none.</summary>
        public bool affecterDatesRecup() => Essayer("Erreur lors de l'affectation des dates de récupération", () =>
        {
            if (cnx.adresseEnCours == null)
            {
                errmsg = "Aucun dossier en cours";
                return false;
            }
            cnx.Execute("UPDATE jefacture_facture SET dDateRecup=@p0 WHERE idAdr=@p1 AND dDateRecup IS NULL", DateTime.Today.ToString("yyyyMMdd"), cnx.adresseEnCours.idId);
            return true;
        });
    }
}

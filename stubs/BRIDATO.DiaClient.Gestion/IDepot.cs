// Replacement for the vendor's basket (iDepot) records, filters and enums (BRIDATO.DiaClient.Gestion): plain classes
// mapped to their tables by BRIDATOTable<T>, plus the e-invoicing platform status table paniere_pdp.
using System.Collections.Generic;
using System.ComponentModel;
using BRIDATO.DiaClient.Gestion.GED.Enum;
using BRIDATO.SQL;

namespace BRIDATO.DiaClient.Gestion
{
    /// <summary>State of a record: bFromBDD is true once it was read from the base.</summary>
    public partial class BRIDATOGestionEnr
    {
        public bool bFromBDD { get; set; }
    }

    public partial class BRIDATOEnr
    {
        public BRIDATOGestionEnr gestionEnr = new BRIDATOGestionEnr();
    }

    public partial class BRIDATOEnrType_idepot
    {
        public long idId { get; set; }
        public string sLibelle { get; set; }
        public BRIDATOEnumFamilleType famille { get; set; }
    }

    /// <summary>A document deposited in a dossier's basket (table paniere_doc); its file is in paniere_fichier.</summary>
    public partial class BRIDATOEnrPaniere_doc : BRIDATOEnr
    {
        [System.Flags]
        public enum EnumErreur
        {
            [Description("Fichier illisible")]
            FichierIllisible = 65536,
            [Description("Document protégé par un mot de passe")]
            DocumentProtege = 131072,
            [Description("Format non pris en charge")]
            FormatNonPrisEnCharge = 262144,
        }

        public long idId { get; set; }
        public long idAdr { get; set; }
        public string sNomFichier { get; set; }
        /// <summary>The comment.</summary>
        public string s { get; set; }
        /// <summary>The collaborator who reserved the document.</summary>
        public string sColTraitement { get; set; }
        public BRIDATOEnrType_idepot oType_idepot { get; set; }
        public int iOrigine { get; set; }
        public int iDecoupe { get; set; }
        public int iFacturex { get; set; }
        public int iAvac { get; set; }
        /// <summary>2 once the recognition engine's analysis is attached.</summary>
        public int iOcr { get; set; }
        public int codeErreur { get; set; }
        public int iNbPages { get; set; }
        public bool bReserve { get; set; }
        public bool bPrisEnCompte { get; set; }

        public void addOptionErreur(EnumErreur erreur) => codeErreur |= (int)erreur;
    }

    public enum BRIDATOEnumEtatReservation { Tous, Reservé, NonReservé }

    public partial class BRIDATOFiltrePaniere_doc
    {
        public long adrId { get; set; }
        /// <summary>0: every type.</summary>
        public long idtypeIdepot { get; set; }
        public BRIDATOEnumEtatReservation reservés { get; set; }
        /// <summary>false leaves out the documents already taken into account.</summary>
        public bool bAvecPrisEnCompte { get; set; }
        /// <summary>null or empty: every family.</summary>
        public List<BRIDATOEnumFamilleType> familles { get; set; }
    }
}

namespace BRIDATO.DiaClient.Gestion.GED
{
    /// <summary>Table paniere_pdp: status of the basket documents on the e-invoicing platform.</summary>
    public partial class BRIDATOTablePaniere_pdp
    {
        private readonly BRIDATOBddMySQLCnx cnx;
        public BRIDATOTablePaniere_pdp(BRIDATOBddMySQLCnx cnx) { this.cnx = cnx; }

        /// <summary>Sets the column on the rows matching the condition; false when none matched.</summary>
        public bool UpdateEnregistrements(string colonne, string valeur, string condition) =>
            cnx.Execute("UPDATE paniere_pdp SET `" + colonne.Replace("`", "") + "`=@p0 WHERE " + condition, valeur) > 0;

        public bool DeleteEnregistrements(string condition) => cnx.Execute("DELETE FROM paniere_pdp WHERE " + condition) > 0;
    }
}

namespace BRIDATO.DiaClient.Gestion.GED.Enum
{
    public enum BRIDATOEnumFamilleType { aTypeiDepotFactureAchat = 1, aTypeiDepotFactureVente, aTypeiDepotDivers, aTypeiDepotDonnees }
}

// Replacement for the vendor's production-tracking records, enums and filters (BRIDATO.DiaClient.Gestion):
// families, codes, values per dossier and the ACS/ARS recipients of a value, mapped by BRIDATOTable<T>.
using System;

namespace BRIDATO.DiaClient.Gestion
{
    public enum BRIDATOEnumAvcTypeSuivi { eAcs = 1, eArs = 2 }

    public enum BRIDATOEnumAvcEtatSuivi { eAucun = 0, eEnAttente = 1, eValide = 2, eRefuse = 3 }

    public partial class BRIDATOEnrAvcproductionfamille
    {
        public string sCode { get; set; }
        public string sLibelle { get; set; }
        public int iType { get; set; }
        public int iStype { get; set; }
    }

    public partial class BRIDATOEnrAvcproduction
    {
        public string sCode { get; set; }
        public string sLibelle { get; set; }
        public string sDescription { get; set; }
        public bool bRegroup { get; set; }
        public bool bRegroup2 { get; set; }
        public bool bVisible { get; set; }
        public BRIDATOEnrAvcproductionfamille oAvcproductionfamille { get; set; }
    }

    /// <summary>A value of a production code for a dossier and a period; the grouping keys are '' when unused.</summary>
    public partial class BRIDATOEnrAvcproductionadr
    {
        public long idId { get; set; }
        public long idAdr { get; set; }
        public BRIDATOEnrAvcproduction oAvcproduction { get; set; }
        public string sAaaamm { get; set; }
        public string sRegroup { get; set; } = "";
        public string sRegroup2 { get; set; } = "";
        public decimal rReal { get; set; }
        public string dDatePrev { get; set; }
        public string dDateReal { get; set; }
        public string dDateSynchro { get; set; }
        public string sColCodeSynchro { get; set; }
        /// <summary>Recipients saved with the value (table avcproductionsuivilog).</summary>
        public BRIDATOEnrAvcproductionsuivilog[] tblSuiviLog;
    }

    public partial class BRIDATOEnrAvcproductionsuivi
    {
        public long idId { get; set; }
        public string sInfent { get; set; }
        public string sDestinataire { get; set; }
    }

    public partial class BRIDATOEnrAvcproductionsuivilog
    {
        public long idId { get; set; }
        public long idAvcproductionadr { get; set; }
        public BRIDATOEnrAvcproductionsuivi oAvcproductionsuivi { get; set; }
        public int iTypeSuivi { get; set; }
        public int iEtatSuivi { get; set; }
        public string sInfo { get; set; }
    }

    /// <summary>Recipients to delete; a null member is no criterion.</summary>
    public class BRIDATOAvcSuiviFiltre
    {
        public long iAdrId { get; set; }
        public string idInfent { get; set; }
        public string Destinataire { get; set; }
        public BRIDATOEnumAvcTypeSuivi? TypeSuivi { get; set; }
        public BRIDATOEnumAvcEtatSuivi? EtatSuivi { get; set; }
    }

    /// <summary>Values to delete; a null member is no criterion. debut/fin bound the period (month).</summary>
    public class BRIDATOAvcFiltre
    {
        public long[] tabadrid { get; set; }
        public string codeFamille { get; set; }
        public string codeProd { get; set; }
        public DateTime? debut { get; set; }
        public DateTime? fin { get; set; }
        public bool garderValeurForce { get; set; }
    }
}

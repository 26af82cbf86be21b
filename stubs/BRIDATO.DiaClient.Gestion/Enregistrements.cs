// Replacement for the vendor's DiaClient records (BRIDATO.DiaClient.Gestion): one table each, mapped by BRIDATOTable<T>.
namespace BRIDATO.DiaClient.Gestion
{
    public partial class BRIDATOEnrAdresse
    {
        public string s1 { get; set; }
        public string s2 { get; set; }
        public string s3 { get; set; }
        public string sCabCompta { get; set; }
        public string sCabPaie { get; set; }
        public bool bLienCompta { get; set; }
        public bool bLienPaie { get; set; }
        public bool bDecadReg { get; set; }
        public bool bFinmoisReg { get; set; }
        public bool bMorale { get; set; }
        public bool bSortieTvaGroupe { get; set; }
        public bool bSsf { get; set; }
        public string dDateCreat { get; set; }
        public string dDateEntree { get; set; }
        public string dDateModif { get; set; }
        public string dDateSortie { get; set; }
        public string dDatenaiss { get; set; }
        public string dOga { get; set; }
        public string dhDateheureModif { get; set; }
        public int iArretActivite { get; set; }
        public int iAvac { get; set; }
        public int iDelareg { get; set; }
        public int iNbechReg { get; set; }
        public int iPeriodeReg { get; set; }
        public int iTvaGroupe { get; set; }
        public int iTypeintFisc { get; set; }
        public long idAssujettiTvaGroupe { get; set; }
        public long idConseil { get; set; }
        public long idFact { get; set; }
        public long idId { get; set; }
        public long idOga { get; set; }
        public long idPresc { get; set; }
        public long idSie { get; set; }
        public long idTypeint { get; set; }
        public BRIDATOEnrGenre oGenre { get; set; }
        public BRIDATOEnrSociete oSociete { get; set; }
        public BRIDATOEnrTitre oTitre { get; set; }
        public string sActCode { get; set; }
        public string sAd1fact { get; set; }
        public string sAd2fact { get; set; }
        public string sAd3fact { get; set; }
        public string sAdr1 { get; set; }
        public string sAdr2 { get; set; }
        public string sAdr3 { get; set; }
        public string sCdi { get; set; }
        public string sClicodeGescom { get; set; }
        public string sCode { get; set; }
        public string sCodePaysfact { get; set; }
        public string sCodeTitrefact { get; set; }
        public string sColCodeCreat { get; set; }
        public string sColCodeModif { get; set; }
        public string sCollectif { get; set; }
        public string sCommunenaiss { get; set; }
        public string sCpostalfact { get; set; }
        public string sDeptnaiss { get; set; }
        public string sDosscpta { get; set; }
        public string sDosspaie { get; set; }
        public string sEmail { get; set; }
        public string sFax { get; set; }
        public string sFrp { get; set; }
        public string sGrpCode { get; set; }
        public string sImposition { get; set; }
        public string sInseeCommune { get; set; }
        public string sInseeCommunenaiss { get; set; }
        public string sInsp { get; set; }
        public string sIntFiscale { get; set; }
        public string sJFactauto { get; set; }
        public string sJoursReg { get; set; }
        public string sJurCode { get; set; }
        public string sJurCodeInsee { get; set; }
        public string sMotifSortie { get; set; }
        public string sNafCode { get; set; }
        public string sNif { get; set; }
        public string sNom { get; set; }
        public string sNomMarital { get; set; }
        public string sNomfact { get; set; }
        public string sNomphon { get; set; }
        public string sNumTvaGroupe { get; set; }
        public string sNumcompte { get; set; }
        public string sNumrc { get; set; }
        public string sNumtva { get; set; }
        public string sNumtvaFact { get; set; }
        public string sOgaAnnee { get; set; }
        public string sOgaNumadhr { get; set; }
        public string sOgaNumagrement { get; set; }
        public string sPaysCode { get; set; }
        public string sPaysnaiss { get; set; }
        public string sPostalCode { get; set; }
        public string sPrenom { get; set; }
        public string sProfession { get; set; }
        public string sQualite { get; set; }
        public string sRegCode { get; set; }
        public string sRegFiscal { get; set; }
        public string sRegionCode { get; set; }
        public string sSiret { get; set; }
        public string sTarifCode { get; set; }
        public string sTel1 { get; set; }
        public string sTel2 { get; set; }
        public string sTenue { get; set; }
        public string sTresorerie { get; set; }
        public string sTvaReg { get; set; }
        public string sTvacliCode { get; set; }
        public string sTypReg { get; set; }
        public string sVentcliCode { get; set; }
        public string sVille { get; set; }
        public string sVillefact { get; set; }
        public string sWeb { get; set; }
        public double rMNbpart { get; set; }
    }

    public partial class BRIDATOEnrSociete
    {
        public string s { get; set; }
        public string sCode { get; set; }
        public string sNom { get; set; }
        public BRIDATOEnrTitre oTitre { get; set; }
        public string sAdr1 { get; set; }
        public string sAdr2 { get; set; }
        public string sAdr3 { get; set; }
        public string sPostalCode { get; set; }
        public string sVille { get; set; }
        public string sEmail { get; set; }
        public string sFax { get; set; }
        public string sTel1 { get; set; }
        public string sTel2 { get; set; }
        public string sWeb { get; set; }
        public string sJurCode { get; set; }
        public string sNaf { get; set; }
        public string sNumrc { get; set; }
        public string sNumtva { get; set; }
        public string sSiret { get; set; }
        public string sResponsabl { get; set; }
        public string sEnvProdcpta { get; set; }
        public string sEnvProdpaie { get; set; }
        public string sPrefixeCpta { get; set; }
        public string sPrefixeGi { get; set; }
        public string sPrefixePaie { get; set; }
        public int iProdcpta { get; set; }
        public int iProdpaie { get; set; }
        public long idAdrProduction { get; set; }
        public int iAvac { get; set; }
    }

    public partial class BRIDATOEnrCollab
    {
        public string sCode { get; set; }
        public string sNom { get; set; }
        public string sPrenom { get; set; }
        public BRIDATOEnrTitre oTitre { get; set; }
        public BRIDATOEnrFonction oFonction { get; set; }
        public BRIDATOEnrSociete oSociete { get; set; }
        public string sEmail { get; set; }
        public string sFax { get; set; }
        public string sTel1 { get; set; }
        public string sTel2 { get; set; }
        public string sPoste { get; set; }
        public string sServCode { get; set; }
        public string sMotpasseCrypte { get; set; }
        public string sSecuCompta { get; set; }
        public string sSecuGescom { get; set; }
        public string sSecuPaie { get; set; }
        public string sCodeGi { get; set; }
        public int iNiveau { get; set; }
        public bool bActif { get; set; }
    }

    public partial class BRIDATOEnrCorresp
    {
        public string s { get; set; }
        public long idId { get; set; }
        public string sCode { get; set; }
        public BRIDATOEnrTitre oTitre { get; set; }
        public string sNom { get; set; }
        public string sPrenom { get; set; }
        public string sNomMarital { get; set; }
        public string sAdr1 { get; set; }
        public string sAdr2 { get; set; }
        public string sAdr3 { get; set; }
        public string sPostalCode { get; set; }
        public string sVille { get; set; }
        public string sPaysCode { get; set; }
        public string sEmail { get; set; }
        public string sFax { get; set; }
        public string sGsm { get; set; }
        public string sTel1 { get; set; }
        public string sTel2 { get; set; }
        public string sWeb { get; set; }
        public string sNif { get; set; }
        public string dDateNaissance { get; set; }
        public string sDeptnaiss { get; set; }
        public string sCommunenaiss { get; set; }
        public string sInseeCommunenaiss { get; set; }
        public string sPaysCodeNaissance { get; set; }
        public string sListe1 { get; set; }
        public string sListe2 { get; set; }
        public string sListe3 { get; set; }
        public string sListe4 { get; set; }
        public string sTexte1 { get; set; }
        public string sTexte2 { get; set; }
        public string sTexte3 { get; set; }
        public string sTexte4 { get; set; }
        public decimal rChiffre1 { get; set; }
        public decimal rChiffre2 { get; set; }
        public string dDate1 { get; set; }
        public string dDate2 { get; set; }
    }

    public partial class BRIDATOEnrExercice
    {
        public long idId { get; set; }
        public string sCode { get; set; }
        public long idAdr { get; set; }
        public string dDateDeb { get; set; }
        public string dDateFin { get; set; }
        public string dDateCloture { get; set; }
        public bool bCloture { get; set; }
        public bool bCourant { get; set; }
        public string sCodePrecedent { get; set; }
    }

    public partial class BRIDATOEnrActivite
    {
        public string sCode { get; set; }
        public string sLibelle { get; set; }
    }

    public partial class BRIDATOEnrService
    {
        public string sCode { get; set; }
        public string sLibelle { get; set; }
    }

    public partial class BRIDATOEnrTitre
    {
        public string sCode { get; set; }
        public string sCourt { get; set; }
        public string sLong { get; set; }
    }

    public partial class BRIDATOEnrGenre
    {
        public string sCode { get; set; }
        public string sLibelle { get; set; }
    }

    public partial class BRIDATOEnrFonction
    {
        public string sCode { get; set; }
        public string sLibelle { get; set; }
    }

    public partial class BRIDATOEnrPays
    {
        public string sCode { get; set; }
        public string sCodea2 { get; set; }
        public string sLibelle { get; set; }
    }

    public partial class BRIDATOEnrRegion
    {
        public string sCode { get; set; }
        public string sLibelle { get; set; }
    }

    public partial class BRIDATOEnrProfilfct_arbo
    {
        public string sCode { get; set; }
        public string sLibelle { get; set; }
    }

    public partial class BRIDATOEnrProfilfct_collab
    {
        public long idId { get; set; }
        public string sColCode { get; set; }
        public BRIDATOEnrProfilfct_arbo oProfilfct_arbo { get; set; }
    }

    public partial class BRIDATOEnrRelation
    {
        public long idId { get; set; }
        public long idAdr { get; set; }
        public BRIDATOEnrCorresp oCorrespID { get; set; }
        public BRIDATOEnrAdresse oAdresseID { get; set; }
        public double rMNbpart { get; set; }
    }

    public partial class BRIDATOEnrEnvironnement
    {
        public string sCode { get; set; }
        public string sLibelle { get; set; }
        public string sSrvdata { get; set; }
        public string sSrvcommun { get; set; }
        public string sSrvdataAcdpaie { get; set; }
        public string sSrvcommunAcdpaie { get; set; }
        public string sJsnSup { get; set; }
    }

    public partial class BRIDATOEnrLiaison_externe
    {
        public long idId { get; set; }
        public int iTypeTable { get; set; }
        public int iTypeLiaison { get; set; }
        public string sRubriqueExterne { get; set; }
        public string sValeur { get; set; }
    }

    public partial class BRIDATOModeleBanqueClient
    {
        public long idId { get; set; }
        public long idAdr { get; set; }
        public long Rel_ID { get; set; }
        public string Libelle { get; set; }
        public string Domiciliation { get; set; }
        public string RIB { get; set; }
        public string IBAN { get; set; }
        public string BIC { get; set; }
        public string RUM { get; set; }
        public string dDateRum { get; set; }
        public string dDateFrst { get; set; }
        public string Adresse1 { get; set; }
        public string Adresse2 { get; set; }
        public string Adresse3 { get; set; }
        public string CodePostal { get; set; }
        public string Ville { get; set; }
        public string Pays { get; set; }
        public string RelTypeCode { get; set; }
        public string RelTypeLibelle { get; set; }
        public bool isBanqueClient { get; set; }
        public bool isDefaut { get; set; }
    }
}

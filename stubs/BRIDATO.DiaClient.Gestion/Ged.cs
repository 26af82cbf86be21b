// Replacement for the vendor's GED records, filters and enums (BRIDATO.DiaClient.Gestion and its GED namespaces):
// plain classes; the records are mapped to their tables by BRIDATOTable<T>.
using System.Collections.Generic;

namespace BRIDATO.DiaClient.Gestion
{
    /// <summary>A document placed in a dossier's classification plan (table doc_arbo_adr).</summary>
    public partial class BRIDATOEnrDoc_arbo_adr
    {
        public long idId { get; set; }
        public long idAdr { get; set; }
        public long idArboged { get; set; }
        /// <summary>Id of the newer version of this document, 0 for the last one.</summary>
        public long idVersionning { get; set; }
        public string sExoCode { get; set; }
        public BRIDATOEnrDocument oDocument { get; set; }
        /// <summary>Criteria of the document (table doc_crit), loaded when the filter asks for them.</summary>
        public BRIDATOEnrDoc_crit[] criteres;
    }

    /// <summary>The document's metadata (table document); its file is in doc_fichier.</summary>
    public partial class BRIDATOEnrDocument
    {
        public long idId { get; set; }
        public string sNom { get; set; }
        public string sOrigine { get; set; }
        public string sSujet { get; set; }
        public string sComment { get; set; }
        public string sMotsclef { get; set; }
        /// <summary>Creation date and time, JJMMAAAAHHMM.</summary>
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
        public string sValeur { get; set; }
    }

    /// <summary>A node of the classification plan (table arboged); idParent 0 for a top node.</summary>
    public partial class BRIDATOEnrArboged
    {
        public long idId { get; set; }
        public long idParent { get; set; }
        public string sLibelle { get; set; }
        public BRIDATOEnrArboged[] fils;
    }

    public partial class BRIDATOGedFiltre
    {
        /// <summary>Load the documents' criteria.</summary>
        public bool Criteres { get; set; }
        public BRIDATOGedFiltreAvance filtreAvance { get; set; }
        public GED.Filtre.BRIDATOGedFiltreSpecifique filtreSpecifique { get; set; }
        public GED.Filtre.BRIDATOGedFiltrePlanDeClassement filtrePDC { get; set; }
        public string sExoCode { get; set; }
    }

    public partial class BRIDATOGedFiltreAvance
    {
        public BRIDATOGedFiltreCritere filtreCritere { get; set; }
    }

    /// <summary>A document matches when, for every condition, it holds that criterion with one of the values.</summary>
    public partial class BRIDATOGedFiltreCritere
    {
        public class BRIDATOGedConditionCritere
        {
            public BRIDATOGedConditionCritere(string codeCritere, string[] valeurs)
            {
                this.codeCritere = codeCritere;
                this.valeurs = valeurs;
            }

            public string codeCritere { get; set; }
            public string[] valeurs { get; set; }
        }

        public BRIDATOGedConditionCritere[] criteres { get; set; }
    }
}

namespace BRIDATO.DiaClient.Gestion.GED.Filtre
{
    public partial class BRIDATOGedFiltreSpecifique
    {
        public long[] arbogedIds { get; set; }
    }

    public partial class BRIDATOGedFiltrePlanDeClassement
    {
        /// <summary>Node ids, each with whether its sub-nodes are included.</summary>
        public List<KeyValuePair<long, bool>> arbogedIds { get; } = new List<KeyValuePair<long, bool>>();

        public void ajouteArbogedId(long id, bool avecSousNiveaux) => arbogedIds.Add(new KeyValuePair<long, bool>(id, avecSousNiveaux));
    }
}

namespace BRIDATO.DiaClient.Gestion.GED.Modele
{
    public partial class BRIDATOGedParamPlanDeClassement
    {
        /// <summary>Show the nodes that hold no document of the dossier.</summary>
        public bool bAffichePlanDeClassementVide { get; set; }
        public bool CachePlanDeClassementDocumentsPerdus { get; set; }
    }
}

namespace BRIDATO.DiaClient.Gestion.GED.Enum
{
    public enum BRIDATOEnumModeAjout { Normal, aAjoutNew }
}

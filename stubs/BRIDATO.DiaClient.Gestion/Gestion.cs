// Replacement for the vendor's DiaClient filters, enums, record helpers and licence (BRIDATO.DiaClient.Gestion).
using System;
using System.Collections.Generic;
using System.Linq;
using BRIDATO.DiaClient.Metier;

namespace BRIDATO.DiaClient.GestionConstantes
{
    public enum BRIDATOEnumCabinetTypeProduction { ComptaExpert = 1, SalaireExpert, DiaPaie, BridatoPaie }
    public enum BRIDATOEnumLiaisonExtTable { Adresse = 1 }
    public enum BRIDATOEnumLiaisonExtType { LienJFE = 1, LienNetEntreprise, LienJeDeclare }
}

namespace BRIDATO.DiaClient.Gestion
{
    using BRIDATO.DiaClient.GestionConstantes;

    public enum BRIDATOEnumTypeCorrespondant { AUCUN = 0, DIRIGEANT, ASSOCIE, COMPTABLE, FISCALISTE, JURISTE, AUTRE }

    public partial class BRIDATOEnrAdresse
    {
        /// <summary>Collaborators assigned to the dossier, by level (table affectation_collab), loaded with the dossier.</summary>
        public Dictionary<int, string> CollaborateursParNiveau = new Dictionary<int, string>();
        /// <summary>Contacts, loaded only when asked for (getDossier(id, true)).</summary>
        public List<BRIDATOModeleCorrespondant> Corresps;

        public string RecupererCollaborateurAffecteParNiveau(int niveau) => CollaborateursParNiveau.TryGetValue(niveau, out string c) ? c : null;

        public bool hasCorresps() => Corresps != null;

        public IEnumerable<BRIDATOModeleCorrespondant> getCorresps(BRIDATOEnumTypeCorrespondant type) => (Corresps ?? new List<BRIDATOModeleCorrespondant>()).Where(c => c.iType == (int)type);

        public IEnumerable<BRIDATOModeleCorrespondant> getCorresps(string type) =>
            (Corresps ?? new List<BRIDATOModeleCorrespondant>()).Where(c => type == null || c.iType.ToString() == type);
    }

    public partial class BRIDATOEnrSociete
    {
        public string getLibelle() => sNom;
    }

    public class BRIDATOModeleCorrespondant
    {
        public BRIDATOEnrCorresp Correspondant { get; set; }
        public int iType { get; set; }
    }

    public partial class BRIDATODossierFiltre
    {
        public string CabCompta { get; set; }
        public string CabPaie { get; set; }
        public string DossCompta { get; set; }
        public string DossPaie { get; set; }
        public string Siret { get; set; }
        public string SocCode { get; set; }
        public string CabinetComptabiliteGI { get; set; }
        public string GenreCode { get; set; }
        public string CodeGroupe { get; set; }
        public bool LienComptabilite { get; set; }
        public bool LienPaie { get; set; }
        public bool AvacActif { get; set; }
        public string[] TabSocCode { get; set; }
        public string[] CodesMissions { get; set; }
        public DateTime DateSortieLimite { get; set; }
        public List<string> CollaborateursLies { get; set; }
        public long? AdrId { get; set; }
    }

    public class BRIDATOFiltreCorresp
    {
        public string sNom { get; set; }
        public string sPrenom { get; set; }
        public string sNomMarital { get; set; }
        public string sDateNaissance { get; set; }
    }

    public class BRIDATOLiaisonExterneFiltre
    {
        public BRIDATOEnumLiaisonExtTable typeTable { get; set; }
        public BRIDATOEnumLiaisonExtType typeLiaison { get; set; }
        public string rubriqueExterne { get; set; }
        public string valeur { get; set; }
    }

    public class BRIDATOTerminologie
    {
        public string Singulier { get; set; }
        public string Pluriel { get; set; }
    }

    /// <summary>Licence check: no licence data is ever held here, so every option answers "not licensed".</summary>
    public partial class BRIDATOLicenceDia
    {
        public BRIDATOLicenceDia(BRIDATOBddDiaClientCnx cnx) { }

        public List<int> OptionsWeb { get; } = new List<int>();

        public IDictionary<int, string> RecupererOptionsWebDossier(BRIDATOEnrAdresse adresse) => new Dictionary<int, string>();
    }
}

namespace BRIDATO.DiaClient.Gestion.BridatoPaie
{
    public partial class BRIDATOEnrPp_tbord
    {
        public long idId { get; set; }
        public int iOrigine { get; set; }
        public long idAdr { get; set; }
    }
}

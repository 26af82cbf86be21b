// Replacement for the data of the vendor's payroll-accounting link (BRIDATO.PaieExpert.Metier.LienCompta.Donnees),
// the account length of the accounting dossier (`compta_dossier`).
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BRIDATO.DiaClient.Gestion;
using BRIDATO.DiaClient.Metier;

namespace BRIDATO.PaieExpert.Metier.LienCompta.Donnees
{
    public enum TypeOperationDiverses { Salaire = 1, Charge = 2 }

    public partial class BRIDATOPaieCompte
    {
        public string Code { get; set; }
        public string Libelle { get; set; }
    }

    public partial class BRIDATOPaieLigneEcriture
    {
        public BRIDATOPaieCompte Compte { get; set; }
        public double Credit { get; set; }
        public double Debit { get; set; }
        public int Jour { get; set; }
        public string Libelle { get; set; }
    }

    public partial class BRIDATOPaieEcriture
    {
        public string Libelle { get; set; }
        public int EtablissementId { get; set; }
        public string EtablissementMatricule { get; set; }
        public int Annee { get; set; }
        public int Mois { get; set; }
        public string Journal { get; set; }
        public IEnumerable<BRIDATOPaieLigneEcriture> Lignes { get; set; }
    }

    public partial class RetourCreationEcriture
    {
        public int EtablissementId { get; set; }
        public IEnumerable<string> MessagesErreurs { get; set; }
        public IEnumerable<BRIDATOPaieEcriture> EcrituresCrees { get; set; }
    }

    public partial class BRIDATOPaieVirementDonnees
    {
        public int SalarieId { get; }
        public double Montant { get; }
        public BRIDATOPaieVirementDonnees(int salarieId, double montant) { SalarieId = salarieId; Montant = montant; }
    }

    /// <summary>The transfers of one establishment on one date.</summary>
    public partial class BRIDATOPaieVirement
    {
        public int EtablissementId { get; }
        public DateTime Date { get; }
        public IEnumerable<BRIDATOPaieVirementDonnees> Donnees { get; }

        public BRIDATOPaieVirement(int etablissementId, DateTime date, IEnumerable<BRIDATOPaieVirementDonnees> donnees)
        {
            EtablissementId = etablissementId; Date = date; Donnees = donnees;
        }
    }
}

namespace BRIDATO.PaieExpert.Metier.LienCompta
{
    public partial class BRIDATOMetierPaieLienCompta
    {
        private readonly BRIDATOBddDiaClientCnx cnx;
        public BRIDATOMetierPaieLienCompta(BRIDATOBddDiaClientCnx cnx) { this.cnx = cnx; }

        /// <summary>The account-number length of the current dossier's accounting; fails when it has none.</summary>
        public Task<int> RecupererLongueurDeCompteComptaAsync(CancellationToken annulation)
        {
            long adrId = cnx.adresseEnCours.idId;
            return Task.Run(() => Convert.ToInt32(cnx.Scalar("SELECT iLongueurCompte FROM compta_dossier WHERE idAdr=@p0", adrId)
                ?? throw new Exception("Le dossier n'a pas de comptabilité")), annulation);
        }
    }
}

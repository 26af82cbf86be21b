/*
 * Copies a payroll accounting entry and its lines into read-only objects whose properties have
 * private setters. Each constructor reads its source with null checks, so a null entry, line or
 * account gives null texts and zero numbers. Callers read the header properties, then fetch lines
 * by position with NombreDeLignes as the upper bound.
 */
using BRIDATO.PaieExpert.Metier.LienCompta.Donnees;
using System.Linq;

namespace NordaVex.BRIDATOPaie.LienCompta
{
    public class BRIDATOPaieEcritureCT
    {
        private readonly BRIDATOPaieLigneEcritureCT[] lignes;

        public string Libelle { get; private set; }

        public int EtablissementId { get; private set; }

        public string EtablissementMatricule { get; private set; }

        public int Annee { get; private set; }

        public int Mois { get; private set; }

        public string Journal { get; private set; }

        public int NombreDeLignes => lignes?.Length ?? 0;

        internal BRIDATOPaieEcritureCT(BRIDATOPaieEcriture ecriture)
        {
            Libelle = ecriture?.Libelle;
            EtablissementId = ecriture?.EtablissementId ?? 0;
            EtablissementMatricule = ecriture?.EtablissementMatricule;
            Annee = ecriture?.Annee ?? 0;
            Mois = ecriture?.Mois ?? 0;
            Journal = ecriture?.Journal;

            // Converts each source line in order; if the entry or its Lignes is null, the array is
            // empty, so NombreDeLignes is 0 rather than failing.
            lignes = ecriture?.Lignes?.Select(l => new BRIDATOPaieLigneEcritureCT(l))?.ToArray() ?? new BRIDATOPaieLigneEcritureCT[0];
        }

        public BRIDATOPaieLigneEcritureCT LireLigne(int index)
        {
            // Valid indexes run from 0 to NombreDeLignes - 1; any other index makes the array
            // access throw IndexOutOfRangeException.
            return lignes[index];
        }
    }

    public class BRIDATOPaieLigneEcritureCT
    {
        public string CompteCode { get; private set; }

        public string CompteLibelle { get; private set; }

        public double Credit { get; private set; }

        public double Debit { get; private set; }

        public int Jour { get; private set; }

        public string Libelle { get; private set; }

        internal BRIDATOPaieLigneEcritureCT(BRIDATOPaieLigneEcriture bridaToPaieLigneEcriture)
        {
            // A line without a Compte leaves both CompteCode and CompteLibelle null while the
            // amounts are still copied.
            CompteCode = bridaToPaieLigneEcriture?.Compte?.Code;
            CompteLibelle = bridaToPaieLigneEcriture?.Compte?.Libelle;
            Credit = bridaToPaieLigneEcriture?.Credit ?? 0;
            Debit = bridaToPaieLigneEcriture?.Debit ?? 0;
            Jour = bridaToPaieLigneEcriture?.Jour ?? 0;
            Libelle = bridaToPaieLigneEcriture?.Libelle;
        }
    }
}

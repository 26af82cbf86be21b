/*
 * Copies one line of an accounting entry from the business layer into an object exposed through
 * IACDLigneEcriture: the account and auxiliary account, the account and entry labels, the amount
 * with its debit flag, and the date.
 */
using System;
using System.Runtime.InteropServices;
using BRIDATO.Util;
using NordaVex.Connexion;
namespace NordaVex.Meg
{
    [ClassInterface(ClassInterfaceType.None)]
    public class BRIDATOLigneEcriture : IACDLigneEcriture
    {
        public BRIDATOLigneEcriture()
        {
        }

        public BRIDATOLigneEcriture(BRIDATO.DiaClient.Metier.BRIDATOMetierMeg.BRIDATOLigneEcriture lignemetier)
        {
            libelleCompteComptable = lignemetier.libelleCompteComptable;
            compteComptable = lignemetier.compteComptable;
            compteComptableAuxiliaire = lignemetier.compteComptableAuxiliaire;
            montant = lignemetier.montant;
            // The side of the amount is carried by this flag, not by the montant value.
            isDebit = lignemetier.isDebit;
            libelleEcriture = lignemetier.libelleEcriture;
            datetime = lignemetier.date;
        }
        public string libelleCompteComptable { get; internal set; }
        public string compteComptable { get; internal set; }
        public string compteComptableAuxiliaire { get; internal set; }
        public double montant { get; internal set; }
        public bool isDebit { get; internal set; }
        public string libelleEcriture { get; internal set; }
        /// <summary>
        /// Same pattern as the entry date: it is formatted from datetime on each read, and the
        /// setter is empty, so assigning date has no effect.
        /// </summary>
        public string date { get => BRIDATODate.DateTimeVersDateChaine(datetime); set { } }
        public DateTime datetime { get; internal set; }
    }
}

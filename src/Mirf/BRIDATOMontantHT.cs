namespace NordaVex.Mirf;

using System.Runtime.InteropServices;
using MIRF;
using static MIRF.BRIDATOMirf;

/// <summary>
/// Ccotient les éléments de l'BRIDATO ajoutés par l'utilisateur utile pour récupérer le résultat de MIRF
/// </summary>
[ClassInterface(ClassInterfaceType.None)]
public class BRIDATOMontantHT : IACDMontantHT
{
    private MontantHT montantht;

    /// <summary>
    /// Construit l'objet d'BRIDATO montantHT
    /// </summary>
    /// <param name="montHt">résultat envoyé par MIRF</param>
    public BRIDATOMontantHT(MIRF.BRIDATOMirf.MontantHT montHt)
    {
        // Missing HT or TVA amounts are filled in on the passed object, so the HT and TVA getters
        // always have a Montant to read.
        this.montantht = montHt;
        if (this.montantht == null)
        {
            this.montantht = new MontantHT();
        }
        if (this.montantht.HT == null)
        {
            this.montantht.HT = new Montant();
        }
        if (this.montantht.TVA == null)
        {
            this.montantht.TVA = new Montant();
        }
    }

    /// <summary>
    /// Taux de TVA en cours
    /// </summary>
    public int taux
    {
        get
        {
            return this.montantht.taux;
        }
    }

    /// <summary>
    /// Position du montant HT taux de TVA en cours
    /// </summary>
    public BRIDATOPosition HT
    { get { return new BRIDATOPosition(this.montantht.HT.position); }
    }


    /// <summary>
    /// Position du montant TVA taux de TVA en cours
    /// </summary>
    public BRIDATOPosition TVA
    {
        get
        {
            // Only the position is exposed; text comes from the position's own word, not from the
            // TVA amount's value.
            return new BRIDATOPosition(this.montantht.TVA.position);
        }
    }
}

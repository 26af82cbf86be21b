namespace NordaVex.Mirf;

using System.Linq;
using System.Runtime.InteropServices;
using MIRF;
using static MIRF.BRIDATOMirf;

/// <summary>
/// Ccotient les éléments de l'BRIDATO ajoutés par l'utilisateur utile pour récupérer le résultat de MIRF
/// </summary>
[ClassInterface(ClassInterfaceType.None)]
public class BRIDATOMontant : IACDMontant
{
    /// <summary>
    /// The constructor makes sure montant, montant.TTC and montant.HT are all non-null, and the
    /// getters rely on that.
    /// </summary>
    private MontantFacture montant;

    /// <summary>
    /// Construit l'objet d'BRIDATO montant
    /// </summary>
    /// <param name="montant">résultat envoyé par MIRF</param>
    public BRIDATOMontant(MIRF.BRIDATOMirf.MontantFacture montant)
    {
        this.montant = montant;
        if (this.montant == null)
        {
            this.montant = new MontantFacture();
        }
        // The missing parts are created on the object that was passed in, so the caller's
        // MontantFacture is changed too.
        if (this.montant.TTC == null)
        {
            this.montant.TTC = new MIRF.BRIDATOMirf.Montant();
        }
        if (this.montant.HT == null)
        {
            this.montant.HT = new MontantHT[0];
        }
    }

    /// <summary>
    /// Position du TTC
    /// </summary>
    public BRIDATOPosition TTC
    {
        get
        {
            // text carries the amount itself, converted with the current culture, in place of the
            // word read at that position.
            return new BRIDATOPosition(this.montant.TTC.position){_text= this.montant.TTC.value.ToString()};
        }
    }

    /// <summary>
    /// Postion des différents montants HT
    /// </summary>
    public BRIDATOMontantHT[] HT
    {

        get
        {
            // This returns a new array of new wrappers on every read, built from the HT array,
            // which is never null.
            return (from T in montant.HT select new BRIDATOMontantHT(T)).ToArray();
        }
    }
    /// <summary>
    /// Détermine si on déclenche des traitements particuliers ou non pour un montant diagnostic positif 
    /// </summary>
    public bool bdiagnostic
    {
        get
        { return montant.bdiagnostic; }
    }
}

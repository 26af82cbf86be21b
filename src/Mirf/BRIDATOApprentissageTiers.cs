namespace NordaVex.Mirf;

using System.Linq;
using System.Runtime.InteropServices;
using MIRF;

/// <summary>
/// Élément de la position retournée par MIRF
/// </summary>
[ClassInterface(ClassInterfaceType.None)]
public class BRIDATOApprentissageTiers : IACDApprentissageTiers
{
    internal MIRF.BRIDATOMirf.Tiers tiers;
    /// <summary>
    /// creation retour MIRF
    /// </summary>
    public BRIDATOApprentissageTiers(MIRF.BRIDATOMirf.Tiers tier)
    {
        // A null tier is replaced by an empty one so every getter below can dereference tiers
        // without a null check.
        if (tier != null)
            this.tiers = tier;
        else
            this.tiers = new MIRF.BRIDATOMirf.Tiers();
    }
    /// <summary>
    /// Position Date
    /// </summary>
    public BRIDATOPositionApprentissage Date
    {
        get
        {
            return new BRIDATOPositionApprentissage(this.tiers.Date);
        }
    }
    /// <summary>
    /// Position Piece
    /// </summary>
    public BRIDATOPositionApprentissage Piece
    {
        get
        {
            return new BRIDATOPositionApprentissage(this.tiers.Piece);
        }
    }
    /// <summary>
    /// Position TTC
    /// </summary>
    public BRIDATOPositionApprentissage TTC
    {
        get
        {
            return new BRIDATOPositionApprentissage(this.tiers.TTC);
        }
    }
    /// <summary>
    /// Position HT
    /// </summary>
    public BRIDATOPositionApprentissageHTTVA[] HT
    {
        get
        {
            // This throws if tiers.HT is null, because the constructor only guards the tier itself
            // and not its collections.
            return (from T in tiers.HT select new BRIDATOPositionApprentissageHTTVA(T)).ToArray();
        }
    }
    /// <summary>
    /// Position TVA
    /// </summary>
    public BRIDATOPositionApprentissageHTTVA[] TVA
    {
        get
        {
            return (from T in tiers.TVA select new BRIDATOPositionApprentissageHTTVA(T)).ToArray();
        }
    }
}

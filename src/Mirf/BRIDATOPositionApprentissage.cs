namespace NordaVex.Mirf;

using System.Runtime.InteropServices;
using MIRF;

/// <summary>
/// Élément de la position retournée par MIRF
/// </summary>
[ClassInterface(ClassInterfaceType.None)]
public class BRIDATOPositionApprentissage : IACDPositionApprentissage
{
    /// <summary>
    /// This is never null after construction, so the getters below read it directly.
    /// </summary>
    private MIRF.BRIDATOMirf.Tiers.positionApprentissage positionApprentissage;
    /// <summary>
    /// Construit un élement BRIDATO en fonction du retourn de MIRF
    /// </summary>
    /// <param name="posAppr">Position retournée</param>
    public BRIDATOPositionApprentissage(MIRF.BRIDATOMirf.Tiers.positionApprentissage posAppr)
    {

        // A null position is replaced by an empty one, so a missing element reads as default
        // coordinates and page rather than failing on the COM side.
        if (posAppr == null)
        {
            this.positionApprentissage = new MIRF.BRIDATOMirf.Tiers.positionApprentissage();
        }
        else
            this.positionApprentissage = posAppr;
    }


    /// <summary>
    /// Borne gauche de l'BRIDATO
    /// </summary>
    public double left
    {
        // Coordinates are doubles here, unlike BRIDATOPosition where they are ints; the two types
        // are not interchangeable.
        get
        {
            return this.positionApprentissage.left;
        }
    }

    /// <summary>
    /// Borne droite de la'BRIDATO
    /// </summary>
    public double right
    {
        get
        {
            return this.positionApprentissage.right;
        }
    }

    /// <summary>
    /// Borne Haute de l'BRIDATO
    /// </summary>
    public double top
    {
        get
        {
            return this.positionApprentissage.top;
        }
    }

    /// <summary>
    /// Borne Basse de l'BRIDATO
    /// </summary>
    public double bottom
    {
        get
        {
            return this.positionApprentissage.bottom;
        }
    }

    /// <summary>
    /// Id de la page sur laquelle se trouve l'BRIDATO
    /// </summary>
    public int idPage
    {
        get
        {
            return this.positionApprentissage.idPage;
        }
    }
}

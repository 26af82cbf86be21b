namespace NordaVex.Mirf;

using System.Runtime.InteropServices;
using MIRF;
using static MIRF.BRIDATOMirf;

// Cette interface est automatiquement générée à partir de BRIDATOPosition
[InterfaceType(ComInterfaceType.InterfaceIsDual)]
public interface IACDPosition
{
    /// <summary>
    /// Borne gauche de l'BRIDATO
    /// </summary>
    int left { get; }


    /// <summary>
    /// Borne droite de la'BRIDATO
    /// </summary>
    int right { get; }


    /// <summary>
    /// Borne Haute de l'BRIDATO
    /// </summary>
    int top { get; }


    /// <summary>
    /// Borne Basse de l'BRIDATO
    /// </summary>
    int bottom { get; }


    /// <summary>
    /// Valeur retournée par MIRF
    /// </summary>
    string text { get; }


    /// <summary>
    /// Id de la page sur laquelle se trouve l'BRIDATO
    /// </summary>
    int idPage { get; }

}


/// <summary>
/// Élément de la position retournée par MIRF
/// </summary>
[ClassInterface(ClassInterfaceType.None)]
public class BRIDATOPosition : IACDPosition
{
    /// <summary>
    /// This starts as an empty string, so text is never null unless a source value itself is null.
    /// </summary>
    internal string _text = "";
    /// <summary>
    /// The field is typed positionMot, and the date constructor stores a positionMotDate in it, so
    /// both constructors share the same coordinate getters.
    /// </summary>
    positionMot mot;
    /// <summary>
    /// Construit un élement BRIDATO en fonction du retourn de MIRF
    /// </summary>
    /// <param name="mot">Position retournée</param>
    public BRIDATOPosition(positionMotDate mot)
    {
        // When the date is null, the coordinates come from an empty positionMot and text stays
        // empty.
        if (mot == null)
        {
            this.mot = new positionMot();
        }
        else
        {
            this.mot = mot;
            // text is left empty when the date has no value, rather than showing a formatted
            // default.
            if (mot.value != default)
            {
                // This gives a fixed day/month/year layout, for example 05/03/2021.
                this._text = mot.value.ToString("dd/MM/yyyy");
           }
        }
    }

    /// <summary>
    /// Construit un élement BRIDATO en fonction du retourn de MIRF
    /// </summary>
    /// <param name="mot">Position retournée</param>
    public BRIDATOPosition(positionMot mot)
    {
        if (mot == null)
        {
            // This assigns the parameter, not the field, so the line below can read text without a
            // null check.
            mot = new positionMot();
        }
        this.mot = mot;
        // This copies mot.text, which may be null, so text can be null here even though _text
        // starts empty.
        this._text = mot.text;
    }

    /// <summary>
    /// Borne gauche de l'BRIDATO
    /// </summary>
    public int left
    {
        get
        {
            return this.mot.left;
        }
    }

    /// <summary>
    /// Borne droite de la'BRIDATO
    /// </summary>
    public int right
    {
        get
        {
            return this.mot.right;
        }
    }

    /// <summary>
    /// Borne Haute de l'BRIDATO
    /// </summary>
    public int top
    {
        get
        {
            return this.mot.top;
        }
    }

    /// <summary>
    /// Borne Basse de l'BRIDATO
    /// </summary>
    public int bottom
    {
        get
        {
            return this.mot.bottom;
        }
    }

    /// <summary>
    /// Valeur retournée par MIRF
    /// </summary>
    public string text
    {
        get
        {
            return this._text;
        }
    }

    /// <summary>
    /// Id de la page sur laquelle se trouve l'BRIDATO
    /// </summary>
    public int idPage
    {
        get
        {
            return this.mot.idPage;
        }
    }
}

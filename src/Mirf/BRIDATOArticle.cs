/*
 * Exposes one invoice line from a MIRF result to COM clients through a dual read-only interface.
 * BRIDATOArticle keeps a reference to the Article it wraps. Each property reads the matching
 * member of that Article on every call, with no conversion or caching.
 */
namespace NordaVex.Mirf;

using System;

using static MIRF.BRIDATOMirf;
using System.Runtime.InteropServices;

#nullable disable
// Cette interface est automatiquement générée à partir de BRIDATOArticle
[ComVisible(true)]
[Guid("2BD33E96-B870-450B-8E7A-F1B989A3D9E8")]
[InterfaceType(ComInterfaceType.InterfaceIsDual)]
public interface IACDArticle
{
    string LigneFact { get; }
    string LigneBC { get; }
    string Nom { get; }
    string Description { get; }
    double Prix { get; }
    double Quantite { get; }
    double TVA { get; }
    string DateDebut { get; }
    string DateFin { get; }
    string Unite { get; }
    string CategTva { get; }
}

/// <summary>
/// Ccotient les éléments de l'BRIDATO ajoutés par l'utilisateur utile pour récupérer le résultat de MIRF
/// </summary>
[ClassInterface(ClassInterfaceType.None)]
public class BRIDATOArticle : IACDArticle
{
    internal Article article;
    /// <summary>
    /// The article is stored without a null check, so a null argument only fails later, when a
    /// property is read.
    /// </summary>
    public BRIDATOArticle(Article article)
    {
        this.article = article;
    }

    public string LigneFact => this.article.LigneFact;

    public string LigneBC => article.LigneBC;

    public string Nom => article.Nom;

    public string Description => article.Description;

    /// <summary>
    /// Prix, Quantite and TVA are returned as the raw doubles held by the Article, with no
    /// rounding.
    /// </summary>
    public double Prix => article.Prix;

    public double Quantite => article.Quantite;

    public double TVA => article.TVA;

    public string DateDebut => article.DateDebut;

    public string DateFin => article.DateFin;

    public string Unite => article.Unite;

    public string CategTva => article.CategTva;
}

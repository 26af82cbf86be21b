namespace NordaVex.Mirf;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using MIRF;
using static MIRF.BRIDATOMirf;
using BRIDATO.Util;

#nullable disable
// Cette interface est automatiquement générée à partir de BRIDATOFacture
[ComVisible(true)]
[Guid("F692627D-F53C-49E4-BC67-525E9B218118")]
[InterfaceType(ComInterfaceType.InterfaceIsDual)]
public interface IACDFacture
{
    /// <summary>
    /// Position des informations date de la facture
    /// </summary>
    BRIDATOPosition Date { get; }


    /// <summary>
    /// Position du numero de compte tiers
    /// </summary>
    BRIDATOPosition Compte { get; }


    /// <summary>
    /// Position du numero de piece de la facture
    /// </summary>
    BRIDATOPosition Piece { get; }


    /// <summary>
    /// Tableaux contenants les sirens
    /// </summary>
    BRIDATOPosition[] Sirens { get; }

    /// <summary>
    /// Renvoi le nombre de Sirens
    /// </summary>
    int getNbSirens();


    /// <summary>
    /// Renvoi le siren présent en position "position"
    /// </summary>
    BRIDATOPosition Siren(int position);


    /// <summary>
    /// Tableaux contenants les sirets
    /// </summary>
    BRIDATOPosition[] Sirets { get; }


    /// <summary>
    /// Renvoi le nombre de Sirets
    /// </summary>
    int GetNbSirets();


    /// <summary>
    /// Renvoi le siret présent en position "position"
    /// </summary>
    BRIDATOPosition Siret(int position);


    /// <summary>
    /// Tableaux contenants les numeros de tva Intracomms
    /// </summary>
    BRIDATOPosition[] TVAIntracomms { get; }


    /// <summary>
    /// Renvoi le nombre de TVA intracomms
    /// </summary>
    int GetNbTVAIntracomms();


    /// <summary>
    /// Renvoi le numero de tva intracomm présent en position "position"
    /// </summary>
    BRIDATOPosition TVAIntracomm(int position);


    /// <summary>
    /// Le montant de la facture
    /// </summary>
    BRIDATOMontant Montant { get; }


    /// <summary>
    /// Renvoi l'ensemble des montants de chaque taux de TVA
    /// </summary>
    BRIDATOMontantHT getMontantHT(int position);


    /// <summary>
    /// Renvoi le nombre de montants ht différents
    /// </summary>
    int nbHT { get; }


    /// <summary>
    /// Tableaux contenants les emails
    /// </summary>
    BRIDATOPosition[] emails { get; }


    /// <summary>
    /// Renvoi le nombre d'emails
    /// </summary>
    int getNbEmails();


    /// <summary>
    /// Renvoi l'email présent en position "position"
    /// </summary>
    BRIDATOPosition email(int position);


    /// <summary>
    /// Tableaux contenants les telephones
    /// </summary>
    BRIDATOPosition[] telephones { get; }


    /// <summary>
    /// Renvoi le nombre de telephones
    /// </summary>
    int getNbTelephones();


    /// <summary>
    /// Renvoi le telephone présent en position "position"
    /// </summary>
    BRIDATOPosition telephone(int position);


    /// <summary>
    /// A voir ou non
    /// </summary>
    bool bavoir { get; }


    /// <summary>
    /// Date d'echeance de paiement
    /// </summary>
    string dateEcheance { get; }


    /// <summary>
    /// montantEcheance
    /// </summary>
    double montantEcheance { get; }


    /// <summary>
    /// Type de paiement "espece", "cheque",... 
    /// </summary>
    string typePaiement { get; }


    /// <summary>
    /// Type de la facture "Facture" "Avoir" "Proforma" "Commande"
    /// </summary>
    string typeFacture { get; }

    /// <summary>
    /// Devise source du taux de conversion
    /// </summary>
    string deviseSource { get; }

    /// <summary>
    /// Devise cible du taux de conversion
    /// </summary>
    string deviseCible { get; }


    /// <summary>
    /// Taux de conversion devise source/devise cible
    /// </summary>
    double tauxConversion { get; }


    /// <summary>
    /// Durée de validité de l'escompte
    /// </summary>
    int periodeEscompte { get; }

    /// <summary>
    /// Pourcentage  d'escompte
    /// </summary>
    double pourcentageEscompte { get; }

    /// <summary>
    /// Montant de la facture à partir duquel l'escompte peut être appliqué
    /// </summary>
    double montantApplicationEscompte { get; }

    /// <summary>
    /// Montant de l'escompte
    /// </summary>
    double montantEscompte { get; }

    /// <summary>
    /// Adresse postale du tiers
    /// </summary>
    string tiersAdressePostal { get; }

    /// <summary>
    /// Code postal du tiers
    /// </summary>
    string tiersCodePostal { get; }

    /// <summary>
    /// Ville du tiers
    /// </summary>
    string tiersVille { get; }

    List<BRIDATOArticle> listArticles { get; }
    int getNbArticles();
    BRIDATOArticle article(int position);
}

/// <summary>
/// Ccotient les éléments de l'BRIDATO ajoutés par l'utilisateur utile pour récupérer le résultat de MIRF
/// </summary>
[ClassInterface(ClassInterfaceType.None)]
public class BRIDATOFacture : IACDFacture
{
    /// <summary>
    /// facture must not be null: the constructor dereferences it at once.
    /// </summary>
    internal Facture facture;
    /// <summary>
    /// Construit un objet BRIDATO
    /// </summary>
    /// <param name="fact">Resultat de MIRF</param>
    public BRIDATOFacture(MIRF.BRIDATOMirf.Facture fact)
    {
        facture = fact;
        // A missing tiers is replaced here, which changes the Facture object itself, so Compte and
        // the tiers address getters never dereference null.
        if (facture.tiers == null)
            facture.tiers = new MIRF.BRIDATOMirf.Tiers();
    }

    /// <summary>
    /// Position des informations date de la facture
    /// </summary>
    public BRIDATOPosition Date
    {
        get
        {
            return new BRIDATOPosition(facture.date);
        }
    }

    /// <summary>
    /// Position du numero de compte tiers
    /// </summary>
    public BRIDATOPosition Compte
    {
        get
        {
            // The position comes from the tiers, but text is replaced by the account number.
            return new BRIDATOPosition(facture.tiers.position){_text = facture.tiers.compte};
        }
    }

    /// <summary>
    /// Position du numero de piece de la facture
    /// </summary>
    public BRIDATOPosition Piece
    {
        get
        {
            return new BRIDATOPosition(facture.Piece);
        }
    }
    /// <summary>
    /// The Sirens array is built once on first read and cached, so later changes to facture.Sirens
    /// are not seen.
    /// </summary>
    BRIDATOPosition[] _sirens;
    /// <summary>
    /// Tableaux contenants les sirens
    /// </summary>
    public BRIDATOPosition[] Sirens
    {
        get
        {
            if (_sirens == null)
            {
                _sirens = (from T in facture.Sirens select new BRIDATOPosition(T)).ToArray();
            }
            return _sirens;
        }
    }

    /// <summary>
    /// Renvoi le nombre de Sirens
    /// </summary>
    public int getNbSirens()
    {
        // This goes through the property, so calling it also fills the cache that Siren(position)
        // relies on.
        return Sirens.Count();
    }

    /// <summary>
    /// Renvoi le siren présent en position "position"
    /// </summary>
    public BRIDATOPosition Siren(int position)
    {
        // Reading the property fills the cache on the first call. A negative position is not
        // guarded and throws.
        if (Sirens != null && position < _sirens.Length)
            return _sirens[position];
        else
            return null;
    }

    BRIDATOPosition[] _sirets;
    /// <summary>
    /// Tableaux contenants les sirets
    /// </summary>
    public BRIDATOPosition[] Sirets
    {
        get
        {
            if (_sirets == null)
            {
                _sirets = (from T in facture.Sirets select new BRIDATOPosition(T)).ToArray();
            }
            return _sirets;
        }
    }

    /// <summary>
    /// Renvoi le nombre de Sirets
    /// </summary>
    public int GetNbSirets()
    {
        return Sirets.Count();
    }

    /// <summary>
    /// Renvoi le siret présent en position "position"
    /// </summary>
    public BRIDATOPosition Siret(int position)
    {
        // Reading the property fills the cache on the first call; a negative position throws.
        if (Sirets != null && position < _sirets.Length)
            return _sirets[position];
        else
            return null;
    }

    BRIDATOPosition[] _tvaIntracomms;
    /// <summary>
    /// Tableaux contenants les numeros de tva Intracomms
    /// </summary>
    public BRIDATOPosition[] TVAIntracomms
    {
        get
        {
            if (_tvaIntracomms == null)
            {
                _tvaIntracomms = (from T in facture.TVAIntracomms select new BRIDATOPosition(T)).ToArray();
            }
            return _tvaIntracomms;
        }
    }

    /// <summary>
    /// Renvoi le nombre de TVA intracomms
    /// </summary>
    public int GetNbTVAIntracomms()
    {
        return TVAIntracomms.Count();
    }

    /// <summary>
    /// Renvoi le numero de tva intracomm présent en position "position"
    /// </summary>
    public BRIDATOPosition TVAIntracomm(int position)
    {
        // Like Siren and Siret, this touches the property, so the cache is filled on the first
        // call.
        if (TVAIntracomms != null && position < _tvaIntracomms.Length)
            return _tvaIntracomms[position];
        else
            return null;
    }

    /// <summary>
    /// Le montant de la facture
    /// </summary>
    public BRIDATOMontant Montant
    {
        get
        {
            // Each read builds a new wrapper, which also fills in missing TTC and HT on
            // facture.Montant.
            return new BRIDATOMontant(facture.Montant);
        }
    }

    /// <summary>
    /// Renvoi l'ensemble des montants de chaque taux de TVA
    /// </summary>
    public BRIDATOMontantHT getMontantHT(int position)
    {
        // When position is past the end, this returns an empty amount instead of null; a negative
        // position still throws.
        if (nbHT <= position)
        { return new BRIDATOMontantHT(new MontantHT()); }
        else
        { return Montant.HT[position]; }

    }

    /// <summary>
    /// Renvoi le nombre de montants ht différents
    /// </summary>
    public int nbHT
    { get { return Montant.HT.Length; } }

    /// <summary>
    /// The field is public, so COM or .NET callers can replace the cache and change what
    /// email(position) returns.
    /// </summary>
    public BRIDATOPosition[] _postionEmails;
    /// <summary>
    /// Tableaux contenants les emails
    /// </summary>
    public BRIDATOPosition[] emails
    {
        get
        {
            if (_postionEmails == null)
            {
                _postionEmails = (from T in facture.Emails select new BRIDATOPosition(T)).ToArray();
            }
            return _postionEmails;
        }
    }

    /// <summary>
    /// Renvoi le nombre d'emails
    /// </summary>
    public int getNbEmails()
    {
        return emails.Count();
    }

    /// <summary>
    /// Renvoi l'email présent en position "position"
    /// </summary>
    public BRIDATOPosition email(int position)
    {
        // Reading the property fills the cache on the first call.
        if (emails != null && position < _postionEmails.Length)
            return _postionEmails[position];
        else
            return null;
    }

    BRIDATOPosition[] _telephones;
    /// <summary>
    /// Tableaux contenants les telephones
    /// </summary>
    public BRIDATOPosition[] telephones
    {
        get
        {
            if (_telephones == null)
            {
                _telephones = (from T in facture.Telephones select new BRIDATOPosition(T)).ToArray();
            }
            return _telephones;
        }
    }

    /// <summary>
    /// Renvoi le nombre de telephones
    /// </summary>
    public int getNbTelephones()
    {
        return telephones.Count();
    }

    /// <summary>
    /// Renvoi le telephone présent en position "position"
    /// </summary>
    public BRIDATOPosition telephone(int position)
    {
        // Reading the property fills the cache on the first call.
        if (telephones != null && position < _telephones.Length)
            return _telephones[position];
        else
            return null;
    }

    /// <summary>
    /// A voir ou non
    /// </summary>
    public bool bavoir
    {
        get { return facture.bavoir; }
    }

    /// <summary>
    /// Date d'echeance de paiement
    /// </summary>
    public string dateEcheance
    { get { return facture.DateEcheance; } }

    /// <summary>
    /// montantEcheance
    /// </summary>
    public double montantEcheance
    { get { return facture.MontantEcheance; } }

    /// <summary>
    /// Type de paiement "espece", "cheque",... 
    /// </summary>
    public string typePaiement
    { get { return facture.MethodePaiement; } }

    /// <summary>
    /// Type de la facture "Facture" "Avoir" "Proforma" "Commande"
    /// </summary>
    public string typeFacture
    { get { return facture.typeFacture; } }

    /// <summary>
    /// Devise source du taux de conversion
    /// </summary>
    public string deviseSource { get { return facture.CodeDeviseSource; } }

    /// <summary>
    /// Devise cible du taux de conversion
    /// </summary>
    public string deviseCible
    { get { return facture.CodeDeviseCible;}  }

    /// <summary>
    /// Taux de conversion devise source/devise cible
    /// </summary>
    public double tauxConversion
    { get { return facture.TauxConversion; } }

    /// <summary>
    /// Durée de validité de l'escompte
    /// </summary>
    public int periodeEscompte
    { get { return facture.PeriodeEscompte; } }

    /// <summary>
    /// Pourcentage  d'escompte
    /// </summary>
    public double pourcentageEscompte
    {get { return facture.PourcentageEscompte; } }

    /// <summary>
    /// Montant de la facture à partir duquel l'escompte peut être appliqué
    /// </summary>
    public double montantApplicationEscompte
    { get { return facture.MontantApplicationEscompte; } }

    /// <summary>
    /// Montant de l'escompte
    /// </summary>
    public double montantEscompte
    { get { return facture.MontantEscompte; } }

    /// <summary>
    /// Adresse postale du tiers
    /// </summary>
    public string tiersAdressePostal
    { get { return facture.tiers.AdressePostal; } }

    /// <summary>
    /// Code postal du tiers
    /// </summary>
    public string tiersCodePostal
    { get { return facture.tiers.CodePostal; } }

    /// <summary>
    /// Ville du tiers
    /// </summary>
    public string tiersVille
    { get { return facture.tiers.Ville; } }

    /// <summary>
    /// The list is cached on first read of listArticles, and the same List instance is handed out,
    /// so changes a caller makes to it stick.
    /// </summary>
    List<BRIDATOArticle> _ListeArticles;
    public List<BRIDATOArticle> listArticles { 
        get
        {
            if (_ListeArticles == null)
            {
                _ListeArticles = new List<BRIDATOArticle>();
                // This throws if facture.ListArticle is null.
                foreach (Article article in facture.ListArticle)
                {
                    _ListeArticles.Add(new BRIDATOArticle(article));
                }
            }
            return _ListeArticles;
        }
    }
    public int getNbArticles()
    {
        return listArticles.Count();
    }
    public BRIDATOArticle article(int position)
    {
        // Reading the property fills the cache on the first call.
        if (listArticles != null && position <_ListeArticles.Count())
            return _ListeArticles[position];
        else
            return null;
    }
}

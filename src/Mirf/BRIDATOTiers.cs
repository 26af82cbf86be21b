namespace NordaVex.Mirf;

using System;
using System.Linq;
using System.Runtime.InteropServices;
using MIRF;
using static MIRF.BRIDATOMirf;
using BRIDATO.Util;

// Cette interface est automatiquement générée à partir de BRIDATOTiers
#nullable disable
[ComVisible(true)]
[Guid("6E2649CA-F988-4902-B99C-B49A00523366")]
[InterfaceType(ComInterfaceType.InterfaceIsDual)]
public interface IACDTiers : IACDCommon
{
    /// <summary>
    /// Compte tiers associé
    /// </summary>

    string compte { set; get; }


    /// <summary>
    /// Libellé du tiers
    /// </summary>
    string libelle { set; }


    /// <summary>
    /// Numéro SIREN du tiers
    /// </summary>
    string siren { set; }


    /// <summary>
    /// Numero de SIRET du tiers
    /// </summary>
    string siret { set; }


    /// <summary>
    /// Numéro de TVA intracommunautaire du tiers
    /// </summary>
    string tvaIntracomm { set; }


    /// <summary>
    /// Numéro de téléphone du tiers
    /// </summary>
    string telephone { set; }


    /// <summary>
    /// Numéros SIREN supplémentaires du tiers
    /// </summary>
    string libre { set; }


    /// <summary>
    /// Adresse courriel du tiers
    /// </summary>
    string email { set; }


    /// <summary>
    /// This can only be written, so a COM client cannot read the value back.
    /// </summary>
    int diagnostic { set; }

    /// <summary>
    /// Permet de donner des informations complémentaires au tiers pour les pièces sur facture fine
    /// </summary>
    void configureIntelligence(BRIDATOIntelligenceTiers intelligence);


    /// <summary>
    /// Donne la position de la DATE de facture sur la page
    /// Position exprimée en pixels avec dpi
    /// </summary>
    void ajouteRecoDate(double left, double top, double right, double bottom);


    /// <summary>
    /// Donne la position de la PIECE de facture sur la page
    /// Position exprimée en pixels avec dpi
    /// </summary>
    void ajouteRecoPiece(double left, double top, double right, double bottom);


    /// <summary>
    /// Donne la position du TTC de facture sur la page
    /// Position exprimée en pixels avec un dpi
    /// </summary>
    void ajouteRecoTTC(double left, double top, double right, double bottom);


    /// <summary>
    /// Donne la position du HT pour le taux taux sur la page
    /// Position exprimée en pixels avec un dpi
    /// </summary>
    void ajouteRecoHT(int taux, double left, double top, double right, double bottom);


    /// <summary>
    ///  Donne la position de la TVA pour le taux taux sur la  page
    /// Position exprimée en pixels avec un dpi
    /// </summary>
    void ajouteRecoTVA(int taux, double left, double top, double right, double bottom);


    /// <summary>
    /// Ajoute la correspondance entre une date et un ensemble de taux de TVA
    /// </summary>
    void ajouteTauxTVA(string dateDebValide, string dateFinValide, int taux);

    bool setLog(string sfile, bool reinitLog = false);
}

/// <summary>
/// Ccotient les éléments de l'BRIDATO ajoutés par l'utilisateur utile pour récupérer le résultat de MIRF
/// </summary>
[ClassInterface(ClassInterfaceType.None)]
public class Tiers : BRIDATOCommon, IACDTiers
{
    /// <summary>
    /// This is set in every constructor, so the setters below can dereference it.
    /// </summary>
    internal MIRF.BRIDATOMirf.Tiers tiers;

    /// <summary>
    /// Construit un nouvel objet de tiers
    /// </summary>
    public Tiers()
    {
        // tiers is always null at this point, so an empty MIRF tiers is always created.
        if (tiers == null)
        {
            tiers = new MIRF.BRIDATOMirf.Tiers();
        }
    }

    /// <summary>
    /// Construit un objet tiers à partir de la classe MIRF.BRIDATOMirf.Tiers
    /// </summary>
    /// <param name="tier">Objet de tiers MIRF dont les attributs sont pour tout ou partie déjà renseignés</param>
    public Tiers(MIRF.BRIDATOMirf.Tiers tier)
    {
        if (tier == null)
        {
            tiers = new MIRF.BRIDATOMirf.Tiers();
        }
        else
        {
            tiers = tier;
        }
    }

    /// <summary>
    /// Compte tiers associé
    /// </summary>
    public string compte
    { set { this.tiers.compte = value; } get { return this.tiers.compte; } }

    /// <summary>
    /// Libellé du tiers
    /// </summary>
    public string libelle
    { set { this.tiers.libelle = value; } }

    /// <summary>
    /// Numéro SIREN du tiers
    /// </summary>
    public string siren
    {
        set
        {
            this.tiers.siren = value;
            // Setting the siren clears a siret that does not begin with it and a VAT number that
            // does not end with it, so the three stay consistent. This throws if siret or
            // tvaIntracomm is null.
            if (!this.tiers.siret.StartsWith(this.tiers.siren))
            {
                this.tiers.siret = string.Empty;
            }
            if (!this.tiers.tvaIntracomm.EndsWith(this.tiers.siren))
            {
                this.tiers.tvaIntracomm = string.Empty;
            }
        }
    }

    /// <summary>
    /// Numero de SIRET du tiers
    /// </summary>
    public string siret
    {
        set
        {
            this.tiers.siret = value;
            // The siren is taken from the first nine characters of the siret, for example
            // 12345678900012 gives 123456789. A shorter value is used whole.
            this.tiers.siren = this.tiers.siret.Substring(0, Math.Min(9, this.tiers.siret.Length));
            if (!this.tiers.tvaIntracomm.EndsWith(this.tiers.siren))
            {
                this.tiers.tvaIntracomm = string.Empty;
            }
        }
    }

    /// <summary>
    /// Numéro de TVA intracommunautaire du tiers
    /// </summary>
    public string tvaIntracomm
    {
        set
        {
            this.tiers.tvaIntracomm = value;
            // The siren is everything after the first four characters, for example FR12123456789
            // gives 123456789. With four or fewer characters the siren keeps its previous value.
            if (this.tiers.tvaIntracomm.Length > 4)
            {
                this.tiers.siren = this.tiers.tvaIntracomm.Substring(4);
            }
            // A siret that no longer begins with the siren is cleared. Setting a VAT number after
            // a siret can therefore drop the siret.
            if (!this.tiers.siret.StartsWith(this.tiers.siren))
            {
                this.tiers.siret = string.Empty;
            }
        }
    }

    /// <summary>
    /// Numéro de téléphone du tiers
    /// </summary>
    public string telephone
    { set { this.tiers.telephone = value; } }

    /// <summary>
    /// Numéros SIREN supplémentaires du tiers
    /// </summary>
    public string libre
    { set { this.tiers.libre = value; } }

    /// <summary>
    /// Adresse courriel du tiers
    /// </summary>
    public string email
    { set { this.tiers.email = value; } }

    public int diagnostic
    { set { this.tiers.diagnostic = value; } }

    /// <summary>
    /// Permet de donner des informations complémentaires au tiers pour les pièces sur facture fine
    /// </summary>
    public void configureIntelligence(BRIDATOIntelligenceTiers intelligence)
    {
        // Any failure, including a null intelligence argument, is caught and only stored in the
        // error fields.
        try
        {
            ecritLog("ACDMIRF : Ajoute intelligence tiers");
            this.tiers.intelligence.motClefPiece = intelligence.motClefPiece;
            this.tiers.intelligence.ModeleNumeroPiece = intelligence.ModeleNumeroPiece;
            // The direction values are cast straight to the MIRF enum, so both enums must keep the
            // same numeric values.
            this.tiers.intelligence.directionPiece = (MIRF.BRIDATOMirf.directionRecherche)intelligence.directionPiece;
            this.tiers.intelligence.motClefTTC = intelligence.motClefTTC;
            this.tiers.intelligence.directionTTC = (MIRF.BRIDATOMirf.directionRecherche)intelligence.directionTTC;
            this.tiers.intelligence.motClefHT = intelligence.motClefHT;
            this.tiers.intelligence.directionHT = (MIRF.BRIDATOMirf.directionRecherche)intelligence.directionHT;
            this.tiers.intelligence.motClefTVA = intelligence.motClefTVA;
            this.tiers.intelligence.directionTVA = (MIRF.BRIDATOMirf.directionRecherche)intelligence.directionTVA;
        }
        catch (Exception ex)
        {
            this._errmsgcomplet = ex.ToString();
            this._errmsg = "Erreur lors de la configuration de l'intelligence du tiers";
        }
    }

    /// <summary>
    /// Donne la position de la DATE de facture sur la page
    /// Position exprimée en pixels avec dpi
    /// </summary>
    public void ajouteRecoDate(double left, double top, double right, double bottom)
    {
        try
        {
            ecritLog("BRIDATOMirf : Ajoute Reconnaisance date tier: "+this.tiers.libelle + " left: " + left.ToString() + " top: " + top.ToString() + " right: "
                        + right.ToString() + " bottom:" + bottom.ToString());
            // Every position added through this wrapper is passed with the last argument fixed at
            // 1.
            this.tiers.ajouteRecoDate(left, top, right, bottom, 1);
        }
        catch (Exception ex)
        {
            this._errmsgcomplet = ex.ToString();
            this._errmsg = "Erreur lors de l'ajout de la reco Date ";
        }
    }

    /// <summary>
    /// Donne la position de la PIECE de facture sur la page
    /// Position exprimée en pixels avec dpi
    /// </summary>
    public void ajouteRecoPiece(double left, double top, double right, double bottom)
    {
        try
        {
            ecritLog("BRIDATOMirf : Ajoute Reconnaisance piece tier: " + this.tiers.libelle + " left: " + left.ToString() + " top: " + top.ToString() + " right: "
                        + right.ToString() + " bottom:" + bottom.ToString());
            this.tiers.ajouteRecoPiece(left, top, right, bottom, 1);
        }
        catch (Exception ex)
        {
            this._errmsgcomplet = ex.ToString();
            this._errmsg = "Erreur lors de l'ajout de la reco Piece ";
        }
    }

    /// <summary>
    /// Donne la position du TTC de facture sur la page
    /// Position exprimée en pixels avec un dpi
    /// </summary>
    public void ajouteRecoTTC(double left, double top, double right, double bottom)
    {
        try
        {
            ecritLog("BRIDATOMirf : Ajoute Reconnaisance TTC tier: " + this.tiers.libelle + " left: " + left.ToString() + " top: " + top.ToString() + " right: "
                        + right.ToString() + " bottom:" + bottom.ToString());
            this.tiers.ajouteRecoTTC(left, top, right, bottom, 1);
        }
        catch (Exception ex)
        {
            this._errmsgcomplet = ex.ToString();
            this._errmsg = "Erreur lors de l'ajout de la reco TTC ";
        }
    }

    /// <summary>
    /// Donne la position du HT pour le taux taux sur la page
    /// Position exprimée en pixels avec un dpi
    /// </summary>
    public void ajouteRecoHT(int taux, double left, double top, double right, double bottom)
    {
        try
        {
            ecritLog("BRIDATOMirf : Ajoute Reconnaisance HT tier: " + this.tiers.libelle +" taux:"+ taux.ToString() + " left: " + left.ToString() + " top: " + top.ToString() + " right: "
                        + right.ToString() + " bottom:" + bottom.ToString());
            this.tiers.ajouteRecoHT(taux, left, top, right, bottom, 1);
        }
        catch (Exception ex)
        {
            this._errmsgcomplet = ex.ToString();
            this._errmsg = "Erreur lors de l'ajout de la reco ht ";
        }
    }

    /// <summary>
    ///  Donne la position de la TVA pour le taux taux sur la  page
    /// Position exprimée en pixels avec un dpi
    /// </summary>
    public void ajouteRecoTVA(int taux, double left, double top, double right, double bottom)
    {
        try
        {
            ecritLog("BRIDATOMirf : Ajoute Reconnaisance TVA tier: " + this.tiers.libelle+ " taux:"+taux.ToString() + " left: " + left.ToString() + " top: " + top.ToString() + " right: "
                        + right.ToString() + " bottom:" + bottom.ToString());
            this.tiers.ajouteRecoTVA(taux, left, top, right, bottom, 1);
        }
        catch (Exception ex)
        {
            this._errmsgcomplet = ex.ToString();
            this._errmsg = "Erreur lors de l'ajout de la reco tva ";
        }
    }

    /// <summary>
    /// Ajoute la correspondance entre une date et un ensemble de taux de TVA
    /// </summary>
    public void ajouteTauxTVA(string dateDebValide, string dateFinValide, int taux)
    {
        try
        {
            // A missing or "0" end date becomes an open end in 2099, and a missing or "0" start
            // date becomes the end of 1999. Both are written in JJMMAAAA form so the parser can
            // read them.
            if (string.IsNullOrEmpty(dateFinValide) || dateFinValide == "0")
            {
                dateFinValide = "31122099";
            }
            if (string.IsNullOrEmpty(dateDebValide) || dateDebValide == "0")
            {
                dateDebValide = "31121999";
            }
            ecritLog("BRIDATOMirf : Ajoute taux : " + this.tiers.libelle +" date de debut de validité:" + dateDebValide+ " date de fin de validité:" + 
                dateFinValide+ " taux: " +taux.ToString());
            // A date string that does not parse lands in the catch, so the rate is skipped and
            // only the error fields record it.
            this.tiers.AjouteTauxTVA(BRIDATODate.DateChaineVersDateTime(dateDebValide, BRIDATODate.Format.JJMMAAAA), BRIDATODate.DateChaineVersDateTime(dateFinValide, BRIDATODate.Format.JJMMAAAA), taux);
        }
        catch (Exception ex)
        {
            this._errmsgcomplet = ex.ToString();
            this._errmsg = "Erreur lors de l'ajout du taux de tva";
        }
    }
}

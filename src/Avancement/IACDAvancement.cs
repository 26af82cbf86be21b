/*
 * Declares the COM contracts around the Avancement types: one main interface whose methods take
 * value, code, family, follow-up and filter objects, plus one small property-only interface for
 * each of those objects. Every interface has a fixed GUID and IDispatch binding, so late-bound
 * clients look members up by name at run time. Changing a GUID or renaming a member breaks clients
 * that are already registered.
 */
using System.Runtime.InteropServices;

namespace NordaVex.Avancement
{
    /// <summary>
    /// The fixed GUID keeps the interface identity the same across builds. With IDispatch binding,
    /// the order of members here does not matter to callers, but their names do.
    /// </summary>
    [GuidAttribute("2D4BDA9E-923B-4487-A53B-BE18C6013753")]
    [ComVisibleAttribute(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDAvancement
    {

        bool SetCodeDossier(string sadrcode);

        bool AjouteCodeFamille(AvancementCodeFamille codeFamille);

        bool AjouteCode(AvancementCode code);

        int AjouteValeur(AvancementValeur valeur);

        bool Applique();

        bool AjouteDestinataire(AvancementValeur avcValeur, BRIDATOAvancementSuivi valeur);

        int setAcs(string idInfent, string destinataire, int etat, string info);

        int setArs(string idInfent, string destinataire, int etat, string info);


     

        int supprimeDestinataire(BRIDATOAvancementFiltreSuivi filtre);

        bool SupprimerValeur(AvancementValeur valeur);

        int SupprimerCode(AvancementCode code);

        int SupprimerCodeFamille(AvancementCodeFamille code);

        int SupprimerValeurs(BRIDATOAvancementFiltre filtre);

        AvancementValeur RecupererValeurNonSupprimeeAvecParcours(int position);

        /// <summary>
        /// Errors are exposed in the same two forms as IACDCommon, short and complete. This
        /// interface does not inherit IACDCommon and declares its own Connect and Deconnect.
        /// </summary>
        string errmsg { get; }
        string errmsgcomplet { get; }

        bool Connect(string psUser, string psPass, string psServeur, string psBase);
        void Deconnect();

        /// <summary>
        /// reinitLog defaults to false and is published as an optional COM parameter, so a
        /// late-bound caller may pass only the file name.
        /// </summary>
        bool setLog(string sfile, bool reinitLog = false);
    }


    /// <summary>
    /// Filter shapes are kept separate from the value shapes, so a caller fills only the criteria
    /// fields.
    /// </summary>
    [GuidAttribute("377DE56E-C09C-4002-9F26-AA3CE288EE7F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisibleAttribute(true)]
    public interface IACDAvancementFiltre
    {
        string CodeFamille { get; set; }
        string CodeProd { get; set; }
        string Debut { get; set; }
        string Fin { get; set; }
    }

    [GuidAttribute("3ED6A352-0532-451f-B3B8-D4D7A8FFF5BF")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisibleAttribute(true)]
    public interface IACDAvancementFiltreSuivi
    {
        string Nic { get; set; }
        string idInfent { get; set; }
        int TypeSuivi { get; set; }
        int EtatSuivi { get; set; }
        string Destinataire { get; set; }


    }

    [GuidAttribute("c959cbaf-f8c8-41c0-abec-7d771e9066ba")]
    [ComVisibleAttribute(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDAvancementCode
    {
        string CodeProd { get; set; }
        string Libelle { get; set; }
        string Description { get; set; }
        bool NicObligatoire { get; set; }
        bool JournalObligatoire { get; set; }
        string CodeFamille { get; set; }
    }

    [GuidAttribute("394ddf77-b987-4794-8ecc-d0a29a9eeea2")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisibleAttribute(true)]
    public interface IACDAvancementCodeFamille
    {
        string Code { get; set; }
        string Libelle { get; set; }
        int Type { get; set; }
        int SousType { get; set; }
    }

    [GuidAttribute("961EC90A-2714-4DF8-9DAC-CE33EEF01BE1")]
    [ComVisibleAttribute(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDAvancementSuivi
    {
        /// <summary>
        /// These are setters only: a COM client can fill these fields but cannot read them back
        /// through this interface.
        /// </summary>
        string idInfent { set; }
        int TypeSuivi { set; }
        int EtatSuivi { set; }
        string Destinataire { set; }
        string Info { set; }
    }

    [GuidAttribute("5ACFB320-FA29-43D5-B126-4662541FC600")]
    [ComVisibleAttribute(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDAvancementValeur
    {
        string CodeProd { get; set; }
        string AAAAMM { get; set; }
        string Nic { get; set; }
        string Journal { get; set; }
        int NbRealise { get; set; }
        string DatePrevue { get; set; }
        string DateRealisation { get; set; }
    }
}

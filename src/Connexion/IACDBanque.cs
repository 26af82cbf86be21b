/*
 * Declares a read-only COM view of one bank relation: identification, address, default and
 * client-bank flags, and mandate fields, with each date exposed as a string. IDispatch binding
 * lets late-bound clients read these fields by name.
 */
using System.Runtime.InteropServices;
using BRIDATO;
using System.Windows.Forms;
using BRIDATO.DiaClient.Metier;

namespace NordaVex.Connexion
{
    /// <summary>
    /// With getters only, a client cannot change bank data through this interface.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDBanque
    {
        long relationId { get; }
        string libelle { get; }
        string domiciliation { get; }
        string RIB { get; }
        string IBAN { get; }
        string BIC { get; }
        string ville { get; }
        bool isDefaut { get; }
        bool isBanqueClient { get; }
        string adresse1 { get; }
        string adresse2 { get; }
        string adresse3 { get; }
        string codePostal { get; }
        string RelTypeLibelle { get; }
        string RelTypeCode { get; }
        string RUM { get; }
        string dDateRum { get; }
        string dDateFrst { get; }
        string pays { get; }
    }
}

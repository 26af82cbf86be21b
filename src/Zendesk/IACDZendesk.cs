/*
 * Declares a COM dispatch interface that connects with database credentials and returns a form URL
 * built from a product number, a version and an optional subject and description.
 */
using System.Runtime.InteropServices;

namespace NordaVex.Zendesk
{
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDZendesk
    {
        string errmsg
        {
            get;
        }

        string errmsgcomplet
        {
            get;
        }

        bool Connect(string psUser, string psPass, string psServeur, string psBase);

        /// <summary>
        /// sujet and description default to empty strings.
        /// </summary>
        string ObtenirUrlFormulaire(int logiciel, string version, string sujet = "", string description = "");
    }
}

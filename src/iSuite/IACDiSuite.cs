/*
 * Declares a COM dispatch interface for session generation. After connecting and choosing a folder
 * code, a caller can generate a session for a collaborator, a folder or a user email. Each of
 * these returns a string. Named variables can be added to the session one by one, and all of them
 * can be removed in a single call.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace NordaVex.iSuite
{
    #region Interface COM+
    [ComVisible(true),
    Guid("E5CEC4F2-D448-4B79-8DAB-0FFA946DCBED"),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDiSuite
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

        bool SetCodeDossier(string sadrcode);

        void Deconnect();


        bool setLog(string sfile, bool reinitLog = false);

        /// <summary>
        /// The three genere methods differ only in the key they take: collaborator code, folder
        /// code or email.
        /// </summary>
        string genereSessionCollab(string colcode);

        string genereSessionDossier(string adrcode);

        string genereSessionUser(string email);

        /// <summary>
        /// Adds one name and value pair per call. supprimeVariablesSession removes them all at once
        /// and takes no name.
        /// </summary>
        bool ajouteVariableSession(string varibale, string valeur);

        bool supprimeVariablesSession();
    }
    #endregion
}

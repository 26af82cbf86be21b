/*
 * Declares the COM dispatch interfaces for payroll access: logging, connecting to a database,
 * choosing a folder code and querying an employee code. A second interface holds read-write
 * address and version strings.
 */
using System;
using System.Runtime.InteropServices;

namespace NordaVex.Paie
{
    #region Interface COM+
    [ComVisible(true),
    Guid("b6e4b181-c5ec-4f07-9cf6-487837914934"),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDPaie
    {
        string errmsg
        {
            get;
        }

        string errmsgcomplet
        {
            get;
        }

        bool setLog(string sfile, bool reinitLog = false);

        /// <summary>
        /// Takes a database name as well as the user, password and server.
        /// </summary>
        bool Connect(string psUser, string psPass, string psServeur, string psBase);

        void Deconnect();

        bool SetCodeDossier(string sadrcode);

        /// <summary>
        /// Takes an employee payroll code and answers with a bool.
        /// </summary>
        bool isWebUser(string empCodePaie);
    }

    [ComVisible(true),
    Guid("555ad0c1-b53a-4956-abb0-17350ab552b6"),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDPaieParametres
    {
        /// <summary>
        /// Every parameter is a read-write string. This interface applies no format to them.
        /// </summary>
        string AdresseServeurDossiers
        {
            get;
            set;
        }

        string AdresseServiceCalcul
        {
            get;
            set;
        }

        string VersionService
        {
            get;
            set;
        }

        string VersionParametrage
        {
            get;
            set;
        }
    }
    #endregion
}

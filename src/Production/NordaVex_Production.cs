/*
 * Declares the COM dispatch interfaces for production connections and named environments. A caller
 * connects with user credentials or with service credentials, then reads an environment by code or
 * writes one back. Each environment has a code, a label and two server strings.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;

namespace NordaVex.Production
{
    #region Interface COM+

    [ComVisible(true),
    Guid("4A910FD9-26BA-4808-B7FE-AC10B7FBE2C2"),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDProduction
    {
        bool Connect(string psUser, string psPass, string psServeur, string psBase);

        /// <summary>
        /// A second connect path with its own credential pair. Both connect paths take the same
        /// server and database arguments.
        /// </summary>
        bool ConnectService(string psUserBridatoSys, string psPassBridatoSys, string psServeur, string psBase);

        /// <summary>
        /// Read-only. This interface gives no way to set it.
        /// </summary>
        bool isConnexionNomade
        {
            get;
        }

        string errmsg
        {
            get;
        }

        string errmsgcomplet
        {
            get;
        }

        bool setLog(string sfile, bool reinitLog = false);

        void Deconnect();

        /// <summary>
        /// Looks up by code string and returns the object. setEnvironnement takes the whole object
        /// back.
        /// </summary>
        BRIDATOEnvironnement getEnvironnement(string code);

        bool setEnvironnement(BRIDATOEnvironnement env);
    }

    [ComVisible(true),
    Guid("CE142E2A-7C58-47AA-8E05-267931D86E98"),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDEnvironnement
    {
        string code { get; set; }
        string libelle { get; set; }
        string srvCommun { get; set; }
        /// <summary>
        /// srvCommun and srvData are separate strings, so an environment can name two servers.
        /// </summary>
        string srvData { get; set; }
    }
    #endregion
}

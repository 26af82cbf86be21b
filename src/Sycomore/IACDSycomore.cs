/*
 * Declares a COM dispatch interface for connecting to a service by URL, user and password and
 * fetching statements into a directory. Results come back as a bool or a count, and errors through
 * read-only text properties.
 */
using System;
using System.Runtime.InteropServices;
using System.Text.Json;

namespace NordaVex.Sycomore
{
    #region Interface COM+
    [ComVisible(true),
    Guid("D2D97015-ECE3-49BC-BB31-4C3472E3F956"),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDSycomore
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

        bool Connect(string url, string user, string passWord);

        /// <summary>
        /// Returns an Int32 rather than a bool.
        /// </summary>
        Int32 RecupReleve(string repertoire, string refAbonnement);         
    }
    #endregion
}

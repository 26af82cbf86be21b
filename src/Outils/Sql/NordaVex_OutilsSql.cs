/*
 * Declares the COM dispatch interfaces for SQL maintenance: connecting with server credentials,
 * backing up, restoring, checking and removing a named database. Backup and restore each take a
 * small filter object holding the database name and file details. Operations report a bool, and
 * the error text is available through read-only properties.
 */
using System;
using System.Runtime.InteropServices;
using BRIDATO.SQL;

namespace NordaVex.Outils.Sql
{
    #region Interface COM+

    [ComVisible(true),
    Guid("2BB04631-53EA-44DF-9E36-168E23EEF9CF"),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDOutilsSql
    {
        string errmsg
        {
            get;
        }

        string errmsgcomplet
        {
            get;
        }

        /// <summary>
        /// Takes no database name, unlike the Connect methods elsewhere. The database is named per
        /// call through the filters or nomBase.
        /// </summary>
        bool ConnectMaintenance(string psUser, string psPass, string psServeur);

        void DeconnectMaintenanceOutils();

        bool Sauvegarde(BRIDATOFiltreSauvegarde filtre);

        /// <summary>
        /// Restore uses its own filter type, which has no repertoire property.
        /// </summary>
        bool Restaure(BRIDATOFiltreRestauration filtre);

        bool isBaseExiste(string nomBase);

        bool supprime(string nomBase);

        bool setLog(string sfile, bool reinitLog = false);
    }

    [ComVisible(true),
    Guid("9C887B37-CBC0-4148-9602-268546465FD1"),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDFiltreSauvegarde
    {
        /// <summary>
        /// All three properties are read-write strings.
        /// </summary>
        string nomBase { get; set; }

        string repertoire { get; set; }

        string fichier { get; set; }
    }

    [ComVisible(true),
    Guid("B7E463CD-5EB2-4258-8FC0-D958CEDB55F1"),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDFiltreRestauration
    {
        string nomBase { get; set; }

        string fichier { get; set; }
    }
    #endregion
}

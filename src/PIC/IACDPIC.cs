/*
 * Exposes a status update and a folder selection, and with no InterfaceType attribute COM sees
 * this interface as dual.
 */
using System;
using System.Runtime.InteropServices;

namespace NordaVex.PIC
{
    [ComVisible(true),
    Guid("3325D532-A09F-4066-8266-7893F8E52600")]
    public interface IACDPIC
    {

        /// <summary>
        /// Returns a string rather than a bool.
        /// </summary>
        string EnvoyerStatutFacture(string uuidFacturePic, int statut, DateTime dateStatut, int daaId,string commentaire);

        bool SetCodeDossier(string codeAdresse);
    }
}

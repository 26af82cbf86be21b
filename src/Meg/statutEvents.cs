using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;

namespace NordaVex.Meg
{
    /// <summary>
    /// Suivi de statut des Exports
    /// </summary>
    [Guid("C765425A-C1E7-46E8-9F6A-E6D15B256C49")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface statutEvents
    {
        /// <summary>
        /// Renvoi du statut d'export
        /// </summary>
        /// <param name="e"></param>
        [DispId(1)]
        void EventStatutExport(object sender, statutExport e);
    }
    /// <summary>
    /// gestions des évènements SOAP.
    /// </summary>
    /// <param name="e">paramètres dans la class ForEvent</param>
    public delegate void MyEventWithArgsHandler(object sender, statutExport e);
}

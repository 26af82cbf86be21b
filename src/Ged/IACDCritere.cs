using System;
using System.Runtime.InteropServices;

namespace NordaVex.Ged
{
    /// <summary>
    /// Interface du critère GED
    /// </summary>
    [Guid("E4CF4BCC-860A-4026-85F0-7381E0C92EB3")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDCritere
    {
        /// <summary>
        ///  Code du critère GED
        /// </summary>
        string Code { get; set; }
        /// <summary>
        /// Libellé du statut du Stockage
        /// </summary>
        string Libelle { get; set; }
        /// <summary>
        /// valeurs de chaque critère GED
        /// </summary>
        string Valeur { get; set; }


    }
}

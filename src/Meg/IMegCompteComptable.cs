using System;
using System.Runtime.InteropServices;

namespace NordaVex.Meg
{
    /// <summary>
    /// Interface de compte comptable
    /// </summary>
    [Guid("C134A5D5-AE5C-45B8-98BB-E0835AA17A30")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IMegCompteComptable
    {
        /// <summary>
        /// Code du compte comptable
        /// </summary>
        string compteComptable
        { get; set;  }
        
        /// <summary>
        /// Libellé du compte comptable
        /// </summary>
        string libelle
        { get; set; }
    }
}

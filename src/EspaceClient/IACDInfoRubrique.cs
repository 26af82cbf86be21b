using System;
using System.Runtime.InteropServices;

namespace NordaVex.EspaceClient
{
    /// <summary>
    /// structure de rubrique et de valeur d'un tableau
    /// </summary>
    [Guid("D99151FE-8287-447C-9E63-CF897F9C361F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDInfoRubrique
    {
        /// <summary>
        /// Nom de la rubrique
        /// </summary>
        string rubrique
        {
            // Name of the field.
            get; set;
        }

        /// <summary>
        /// Valeur de la rubrique
        /// </summary>
        string valeur
        {
            // Value paired with the rubrique.
            get; set;
        }
    }
}

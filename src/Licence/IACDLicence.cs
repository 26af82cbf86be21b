using System;
using System.Runtime.InteropServices;

namespace NordaVex.Licence
{
    /// <summary>
    /// interface licence ASSISTANTE
    /// </summary>
    [Guid("DD7F3917-55DD-45A6-8914-E76EBC8F3FA0")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDLicence
    {
        /// <summary>
        /// Méthode de comparaison des licences
        /// </summary>
        string[] RecupererLicence(BRIDATOLicence.BRIDATOEnumLicence licence);
    }
}

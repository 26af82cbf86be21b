/*
 * Identifies one program and its version for compatibility tests and version answers.
 */
using BRIDATO.DiaClient.Metier.EspaceClient.Model;
using System;
using System.Runtime.InteropServices;

namespace NordaVex.EspaceClient
{
    [ClassInterface(ClassInterfaceType.None)]
    public class BRIDATOVersionProgramme : IACDVersionProgramme
    {
        /// <summary>
        /// Kept as text but parsed with long.Parse by TesterCompatibilite, so it must hold a whole
        /// number.
        /// </summary>
        public string IdProgramme { get; set; }

        public string Version { get; set; } = "";

        public BRIDATOVersionProgramme() { }

        public BRIDATOVersionProgramme(VersionProgramme versionProgramme)
        {
            this.Version = versionProgramme.Version;
            this.IdProgramme = versionProgramme.IdProgramme.ToString();
        }
    }
}

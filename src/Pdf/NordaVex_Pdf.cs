/*
 * Declares the COM dispatch interfaces for PDF splitting and page counting. A caller builds a cut
 * list by adding int arrays through ajouteDecoupe, then passes it to DecoupeMultiple, which
 * returns an array of strings. Both PDF calls take an optional password that defaults to an empty
 * string.
 */
using System;
using System.Runtime.InteropServices;
using BRIDATO.PdfTools;

namespace NordaVex.Pdf
{
    #region Interface COM+

    [ComVisible(true),
    Guid("349E31A9-196C-4EAE-A9A6-5FF90C6E7400"),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDGestionPdf
    {
        /// <summary>
        /// One input PDF gives several outputs, which come back as a string array.
        /// </summary>
        string[] DecoupeMultiple(string pdfPath, BRIDATOPagesDecoupe pagesDecoupe, string password = "");

        Int32 getNbPagesDocument(string pdfPath, string password = "");
    }

    [ComVisible(true),
    Guid("800D1CB1-7D66-4D0C-A6B3-5CE9C3F8BA21"),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDPagesDecoupe
    {
        /// <summary>
        /// Also settable as a whole array, as an alternative to repeated ajouteDecoupe calls.
        /// </summary>
        BRIDATODecoupe[] listeDeDecoupes { get; set; }

        /// <summary>
        /// Each call appends one cut, given as an int array.
        /// </summary>
        void ajouteDecoupe(int[] uneDecoupe);
    }

    [ComVisible(true),
    Guid("FC2C01AA-9CBA-49EA-A81A-7C975F8A285F"),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDDecoupe
    {
        int[] decoupe { get; set; }
    }
    #endregion
}

/*
 * Declares the COM dispatch interfaces for zip archives: naming the archive file, listing and
 * extracting entries by index, adding files, and building the archive with an optional comment and
 * password. IACDZipFile exposes only an entry's name. Several calls take a flag for showing a
 * progress gauge, and setHwndParent supplies an owner window and its rectangle.
 */
using System;
using System.Runtime.InteropServices;


namespace NordaVex.Zip
{
    #region INTERFACES
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDZip
    {
        string errmsg
        {
            get;
        }

        string errmsgcomplet
        {
            get;
        }

        void setZipFile(string zipfile);

        /// <summary>
        /// Takes an Int32 index. getnbFichiers gives the count to iterate against.
        /// </summary>
        BRIDATOZipFile getFichier(Int32 indice);

        Int32 getnbFichiers();

        /// <summary>
        /// conserveChemin defaults to true here, but to false in ajouteFichier.
        /// </summary>
        bool extraitFichier(Int32 iposition, string repertoire, bool conserveChemin = true, bool bavecjauge = false);

        bool extraitTout(string repertoire, bool bavecjauge = false);

        bool ajouteFichier(string fichier, bool conserveChemin = false);

        bool creeZip(bool bavecjauge = false);

        bool addCommentaire(string commentaire);

        bool addPasssword(string password);

        /// <summary>
        /// The window handle is passed as an int together with its position and size.
        /// </summary>
        void setHwndParent(int hwnd, int top, int left, int largeur, int hauteur);

        string getCommentaire();

        bool isPassworded();
    }

    /// <summary>
    /// Unlike IACDZip, this interface carries ComVisible and a fixed Guid.
    /// </summary>
    [ComVisible(true)]
    [Guid("66482BFC-8B79-42d8-9D0E-6EC6BACA59EE")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDZipFile
    {    
        string name { get; }
    }
    #endregion
}

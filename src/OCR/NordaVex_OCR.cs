/*
 * Declares the COM dispatch interfaces for OCR output: a document made of pages, and each page
 * made of positioned characters plus page-level text and classification. IACDOCRUtil builds
 * documents from a PDF and a directory, joins two documents or loads a single page from a file.
 * The document, page and character interfaces expose read-write properties, so callers can edit
 * the structure in place. documentModifie is a settable flag stored next to the pages.
 */
using System;
using System.Runtime.InteropServices;

namespace NordaVex.OCR
{
    #region Interfaces
    #region OCRUtil
    [ComVisible(true),
    Guid("9FF2F894-7BA9-4D05-B204-AA695368AC04"),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDOCRUtil
    {
        ACDOCRDocument GetACDOCRDocument(string filePdf, string dirPath);

        /// <summary>
        /// Takes two documents and returns a document.
        /// </summary>
        ACDOCRDocument ConcateneDocument(ACDOCRDocument doc1, ACDOCRDocument doc2);

        ACDOCRPage ChargePageFromMIR(string filePath);
    }
    #endregion

    #region OCRDocument
    [ComVisible(true),
    Guid("310DA319-8E29-4999-9E59-403DC6234266"),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDOCRDocument
    {
        /// <summary>
        /// Settable as a whole array, in addition to the per-page deletePage, ajoutePage and
        /// deplacePage methods.
        /// </summary>
        ACDOCRPage[] pages
        {
            get;
            set;
        }

        string file
        {
            get;
            set;
        }

        bool documentModifie
        {
            get;
            set;
        }

        void deletePage(Int32 page);

        void ajoutePage(ACDOCRPage newPage);

        /// <summary>
        /// Takes two page numbers. How the pages are numbered is set by the implementing class.
        /// </summary>
        void deplacePage(Int32 page1, Int32 page2);

        /// <summary>
        /// loadFromXML reads from a file path, while genereXml writes into a directory.
        /// </summary>
        void loadFromXML(string xmlPath);

        void genereXml(string dirPath);
    }
    #endregion

    #region ocrPage
    [ComVisible(true),
    Guid("418F934B-FDA7-424A-AAE6-83F4B281BE2F"),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDOCRPage
    {
        ACDOCRClassification informationsFacture
        {
            get;
            set;
        }

        int height
        {
            get;
            set;
        }

        int width
        {
            get;
            set;
        }

        int numeroPage
        {
            get;
            set;
        }

        string text
        {
            get;
            set;
        }

        /// <summary>
        /// Each element is one character with its own box, so the text property and this array are
        /// two views of the same page.
        /// </summary>
        ACDOCRCaractere[] caracteres
        {
            get;
            set;
        }

        void writeMirFile(string filePath);

        void writeTextFile(string filePath);

        /// <summary>
        /// Returns Int64, so a size above Int32.MaxValue still fits.
        /// </summary>
        Int64 calculeTailleMemoirePage();
    }
    #endregion

    #region ocrCaractere
    [ComVisible(true),
    Guid("BAFFE370-6314-44A4-9450-82F00BB5D7D1"),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDOCRCaractere
    {
        Int32 nbocr
        {
            get;
            set;
        }

        Int32 left
        {
            get;
            set;
        }

        Int32 right
        {
            get;
            set;
        }

        Int32 top
        {
            get;
            set;
        }

        Int32 bottom
        {
            get;
            set;
        }

        /// <summary>
        /// A single char per object, not a string.
        /// </summary>
        char text
        {
            get;
            set;
        }

        bool isSuspicious
        {
            get;
            set;
        }

        /// <summary>
        /// Declaring ToString here makes it callable through IDispatch. An override of
        /// Object.ToString in the implementing class satisfies it.
        /// </summary>
        string ToString();

    }
    #endregion

    #region OCRClassification

    [ComVisible(true),
    Guid("C334A529-BF24-423D-AF5C-55606E16172C"),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IACDOCRClassification
    {
        string siren
        {
            get;
            set;
        }

        Int32 page
        {
            get;
            set;
        }

        /// <summary>
        /// An Int32 confidence stored next to the siren text. This interface places no range on it.
        /// </summary>
        Int32 confidenceSiren
        {
            get;
            set;
        }

    }
    #endregion
    #endregion
}

/*
 * Exposes a COM dual interface whose three settable strings BDC keeps in private fields. Its
 * update call builds a FileInfo from the given path and hands it, with the URL and siren, to
 * ACDOCR.UpdateBDC.
 */
namespace NordaVex.Mirf;

using System;
using System.Runtime.InteropServices;
using System.IO;
using BRIDATO.Util;

// Cette interface est automatiquement générée à partir de ACDBDC
#nullable disable
[ComVisible(true)]
[Guid("0804190E-EF82-4277-B99D-5322D539E2D8")]
[InterfaceType(ComInterfaceType.InterfaceIsDual)]
public interface IACDBDC
{
    string URL { get; set; }
    string siren { get; set; }
    string filePath { get; set; }
    void update(string URL, string siren, string filePath);
}

/// <summary>
/// Set des informations mises a jour sur le siren, storage url
/// </summary>
[ClassInterface(ClassInterfaceType.None)]
public class BDC : IACDBDC
{
    /// <summary>
    /// Backing fields for the URL, siren and filePath properties; update does not read them.
    /// </summary>
    private string urlWebService;
    private string sirenFacture;
    private string filePathPdf;

    public string URL
    {
        set
        {
            this.urlWebService = value;
        }
        get
        {
            return this.urlWebService;
        }
    }

    public string siren
    {
        set
        {
            this.sirenFacture = value;
        }
        get
        {
            return this.sirenFacture;
        }
    }

    public string filePath
    {
        set
        {
            this.filePathPdf = value;
        }
        get
        {
            return this.filePathPdf;
        }
    }

    public void update(string URL, string siren, string filePath)
    {
        // update uses only its own arguments, so values set through the properties are not passed
        // on. A null or empty filePath makes the FileInfo constructor throw before UpdateBDC runs.
        FileInfo file = new FileInfo(filePath);
        ACDOCR.UpdateBDC(URL, siren, file);
    }
}

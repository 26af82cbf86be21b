/*
 * Copies one accounting entry from the business layer into an object exposed through IACDEcriture,
 * and wraps each of its lines as a BRIDATOLigneEcriture. Errors from attached pieces are gathered
 * into a single string, and the text date is always derived from datetime.
 */
using BRIDATO.Util;
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace NordaVex.Meg
{
    [ClassInterface(ClassInterfaceType.None)]
    public class BRIDATOEcriture : IACDEcriture
    {
        public BRIDATOEcriture()
        {
        }

        public BRIDATOEcriture(BRIDATO.DiaClient.Metier.BRIDATOMetierMeg.BRIDATOEcriture ecrituremetier)
        {
            id = ecrituremetier.id;
            datetime = ecrituremetier.date;
            numPiece = ecrituremetier.numPiece;
            // True as soon as the source attachment list has at least one element; it also decides
            // whether the error scan below runs.
            piecesJointes = ecrituremetier.piecesJointes.Count() > 0;
            lignes = ecrituremetier.lignes.Select(T => { return new BRIDATOLigneEcriture(T); }).ToArray();
            if (piecesJointes)
            {
                // Each non-empty errPiece is appended with a CRLF, so two failing pieces give
                // "e1\r\ne2\r\n"; when none has an error, errPieces stays null.
                foreach (BRIDATO.DiaClient.Metier.BRIDATOMetierMeg.BRIDATOPiece p in ecrituremetier.pieces)
                {
                    if (!string.IsNullOrEmpty(p.errPiece))
                        errPieces += p.errPiece + "\r\n";
                }
            }
        }

        public string id { get; internal set; }
        /// <summary>
        /// Computed from datetime on each read; the setter discards whatever it is given.
        /// </summary>
        public string date { get => BRIDATODate.DateTimeVersDateChaine(datetime); set { } }
        public DateTime datetime { get; internal set; }
        public string numPiece { get; internal set; }
        public BRIDATOLigneEcriture[] lignes { get; internal set; }
        public bool piecesJointes { get; internal set; }
        public string errPieces { get; internal set; }
    }
}

/*
 * Provides a borderless connection window with rounded corners, plus helpers that build lists of
 * servers and databases from an INI file and a database query. Derived forms get a custom title
 * bar that can be dragged to move the form, showing a logo and a shortened title that are
 * re-centred on each resize, and a desktop-composition frame set up in WndProc. The static helpers
 * all take one INI object: RecupererBRIDATOFichierIni returns it or null, and every reader and
 * reinitialiser accepts that null. Numbered keys are read from 1 upward and stop at the first
 * blank value, so the writer keeps them contiguous. BRIDATOBoutonImage is the close button and
 * paints its state frames from a sprite strip.
 */
using BRIDATO.DiaClient.Gestion;
using BRIDATO.Outlook;
using BRIDATO.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Resources;

namespace NordaVex.Connexion
{
    /// <summary>
    /// Subclasses place their controls in the protected panelFond, which fills the form and also
    /// holds the side strip and the title bar.
    /// </summary>
    public class BaseFConnexion : Form
    {

        /// <summary>
        /// Passed by reference to DwmExtendFrameIntoClientArea, so the field order must stay left,
        /// right, top, bottom as in the native structure.
        /// </summary>
        public struct MARGINS
        {
            public int leftWidth;
            public int rightWidth;
            public int topHeight;
            public int bottomHeight;
        }

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        [System.Runtime.InteropServices.DllImport("Gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        [System.Runtime.InteropServices.DllImport("Gdi32.dll")]
        private static extern IntPtr CreateRoundRectRgn(int nLeftRect, int nTopRect, int nRightRect, int nBottomRect, int nWidthEllipse, int nHeightEllipse);

        [System.Runtime.InteropServices.DllImport("dwmapi.dll")]
        public static extern int DwmExtendFrameIntoClientArea(IntPtr hWnd, ref MARGINS pMarInset);

        [System.Runtime.InteropServices.DllImport("dwmapi.dll")]
        public static extern int DwmSetWindowAttribute(IntPtr hwnd, int attr, ref int attrValue, int attrSize);

        [System.Runtime.InteropServices.DllImport("dwmapi.dll")]
        public static extern int DwmIsCompositionEnabled(ref int pfEnabled);

        [System.ComponentModel.Category("Barre de titre")]
        [System.ComponentModel.Description("Logo affiché dans la barre de titre.")]
        public Image ImageTitre
        {
            get
            {
                return pictureBoxLogo.BackgroundImage;
            }

            set
            {
                // The icon is built before the picture is replaced; a null image throws here
                // because a Bitmap cannot be created from it.
                Icon = ConvertImageToIcon(value);
                pictureBoxLogo.BackgroundImage = value;
            }
        }

        private static Icon ConvertImageToIcon(Image image)
        {
            // GetHicon makes a separate icon handle, so the icon stays usable after the temporary
            // bitmap is disposed.
            using (Bitmap bitmap = new Bitmap(image))
            {
                return Icon.FromHandle(bitmap.GetHicon());
            }
        }

        [System.ComponentModel.Category("Barre de titre")]
        [System.ComponentModel.Description("Titre de la barre de titre.")]
        public String Titre
        {
            get
            {
                return labelTitre.Text;
            }
            set
            {
                base.Text = value;
                // A title over 35 characters becomes its first 32 plus three dots, so a
                // 40-character title shows as 35; base.Text keeps the full string, while the
                // getter returns the shortened label.
                labelTitre.Text = (value.Length > 35) ? value.Substring(0, 32) + "..." : value;
                CentrerTitre();
            }
        }

        public override string Text
        {
            get
            {
                return base.Text;
            }

            set
            {
                // Matches Titre, so setting Text from code or from the designer also updates and
                // re-centres the label.
                base.Text = value;
                labelTitre.Text = (value.Length > 35) ? value.Substring(0, 32) + "..." : value;
                CentrerTitre();
            }
        }

        public BaseFConnexion() : base()
        {
            InitializeComponent();
            if (pictureBoxLogo.BackgroundImage != null)
            {
                Icon = ConvertImageToIcon(pictureBoxLogo.BackgroundImage);
            }
            // base.Text bypasses the override, so the label's designer text is copied to the form
            // without being shortened or re-centred again.
            base.Text = labelTitre.Text;
        }

        private void OnMouseDownBarreDeTitre(object sender, MouseEventArgs e)
        {
            // Also wired to labelTitre. After mouse capture is released, 0xA1 with 0x2 sends
            // WM_NCLBUTTONDOWN on the caption, so the window manager moves the form as if its
            // title bar were dragged.
            if (e.Button == MouseButtons.Left && Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                ReleaseCapture();
                SendMessage(Handle, 0xA1, 0x2, 0);
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // The rounded region is rebuilt from the new Width and Height first, then both
            // centring helpers work from the final size.
            SetRegion();
            base.OnSizeChanged(e);
            CentrerLogoBRIDATO();
            CentrerTitre();
        }

        private void SetRegion()
        {
            // Corners use a 20 by 20 ellipse; on a non-NT platform no region is made and the panel
            // stays rectangular.
            IntPtr ptr = Environment.OSVersion.Platform == PlatformID.Win32NT ? CreateRoundRectRgn(0, 0, Width, Height, 20, 20) : IntPtr.Zero;

            if (ptr != IntPtr.Zero)
            {
                panelFond.Region = Region.FromHrgn(ptr);
                // Region.FromHrgn builds its own region from the handle, so the GDI handle can be
                // released right away.
                DeleteObject(ptr);
            }
        }

        private void CentrerLogoBRIDATO()
        {
            // With the designer sizes the strip is 90 wide and the picture 58 by 36, so on a form
            // 260 high the picture lands at (16, 112).
            pictureBoxBRIDATO.Location = new Point((int)((panelBandeau.Width - pictureBoxBRIDATO.Width) * 0.5), (int)((Height - pictureBoxBRIDATO.Height) * 0.5));
        }

        private void CentrerTitre()
        {
            // Centres the logo, a 6-pixel gap and the label in the span between the side strip's
            // right edge and the bar's right edge. Example: (470 + 90 - 32 - 93 - 6) * 0.5 gives x
            // 214, the label goes at 252, and the vertical offsets are 7 and 13 in a bar 46 high.
            int x = (int)((panelBarreTitre.Width + panelBandeau.Width - pictureBoxLogo.Width - labelTitre.Width - 6) * 0.5);
            pictureBoxLogo.Location = new Point(x, (int)((panelBarreTitre.Height - pictureBoxLogo.Height) * 0.5));
            labelTitre.Location = new Point(x + pictureBoxLogo.Width + 6, (int)((panelBarreTitre.Height - labelTitre.Height) * 0.5));
        }

        protected override void WndProc(ref Message m)
        {
            int WM_NCPAINT = 0x85;
            // Runs on every non-client paint. Setting attribute 2 to 2 enables non-client
            // rendering, and the one-pixel margins extend the DWM frame into the client area so
            // the borderless window keeps its composition frame effects.
            if (m.Msg == WM_NCPAINT && Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                int val = 2;
                DwmSetWindowAttribute(Handle, 2, ref val, 4);

                MARGINS margins = new MARGINS()
                {
                    bottomHeight = 1,
                    leftWidth = 1,
                    rightWidth = 1,
                    topHeight = 1
                };

                DwmExtendFrameIntoClientArea(Handle, ref margins);
            }
            // The message is always passed on, so normal non-client handling still happens.
            base.WndProc(ref m);
        }

        /// <summary>
        /// Derived forms may override this to replace or extend closing.
        /// </summary>
        protected virtual void OnClickButtonFermer(object sender, EventArgs e)
        {
            Close();
        }

        protected static BRIDATOFichierIni RecupererBRIDATOFichierIni()
        {
            // The file sits in a fixed subfolder of the user's roaming application data; a missing
            // file gives null.
            FileInfo ficIni = new FileInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"SUITEEXPERT\awlazur.ini"));
            return ficIni.Exists ? new BRIDATOFichierIni(ficIni.FullName) : null;
        }

        /// <summary>
        /// Builds the list of server choices and may fill in psServeur. Example: SERVEUR1=srv1;x
        /// and DernierEnv=srv2;y with psServeur empty give {srv1, SRV2}, and psServeur becomes
        /// srv2.
        /// </summary>
        protected static HashSet<string> RecupererListeServeurs(BRIDATOFichierIni fichierIni, ref String psServeur)
        {
            HashSet<string> liste = new HashSet<string>();
            if (fichierIni != null)
            {
                int i = 0;
                String s;
                // Keys SERVEUR1, SERVEUR2 and so on are read until the first missing or blank
                // value; only the part before the first semicolon is kept, as typed.
                while (!String.IsNullOrWhiteSpace(s = fichierIni.GetSetting("AWCLIENTSQL", "SERVEUR" + (++i), null)))
                {
                    liste.Add(s.Split(';')[0]);
                }
                i = 0;
                // LASTCNX entries follow the same numbering and stop rule.
                while (!String.IsNullOrWhiteSpace(s = fichierIni.GetSetting("AWCLIENTSQL", "LASTCNX" + (++i), null)))
                {
                    liste.Add(s.Split(';')[0]);
                }
                s = fichierIni.GetSetting("AWCLIENTSQL", "DernierEnv", null);
                if (!String.IsNullOrWhiteSpace(s))
                {
                    s = s.Split(';')[0];
                    // Only this value and psServeur are upper-cased; the set uses the default
                    // case-sensitive comparer.
                    liste.Add(s.ToUpper());
                    // A server supplied by the caller wins; the last environment only fills an
                    // empty one, and keeps its original case.
                    if (String.IsNullOrEmpty(psServeur))
                    {
                        psServeur = s;
                    }
                }
            }
            if (!String.IsNullOrWhiteSpace(psServeur))
            {
                liste.Add(psServeur.ToUpper());
            }
            if (liste.Count == 0)
            {
                // Fallback when neither the file nor the caller supplied any server.
                liste.Add("LOCALHOST");
            }
            return liste;
        }

        /// <summary>
        /// Deletes the same numbered keys the reader walks, stopping at the first gap, then removes
        /// the last-environment key.
        /// </summary>
        protected static void ReinitialiserListeServeurs(BRIDATOFichierIni fichierIni)
        {
            int i = 0;
            if (fichierIni != null)
            {
                while (!String.IsNullOrWhiteSpace(fichierIni.GetSetting("AWCLIENTSQL", "SERVEUR" + (++i), null)))
                {
                    fichierIni.DeleteSetting("AWCLIENTSQL", "SERVEUR" + i);
                }
                i = 0;
                while (!String.IsNullOrWhiteSpace(fichierIni.GetSetting("AWCLIENTSQL", "LASTCNX" + (++i), null)))
                {
                    fichierIni.DeleteSetting("AWCLIENTSQL", "LASTCNX" + i);
                }
                fichierIni.DeleteSetting("AWCLIENTSQL", "DernierEnv");
            }
        }

        /// <summary>
        /// Returns, lower-cased, the databases on the server that hold a DOCBLOB table. The INI
        /// section named SERVEUR_ plus the server caches them, and a non-empty cache is returned
        /// unless forceRequete is set. An exception in the outer block puts the connection's last
        /// message in lastError.
        /// </summary>
        protected static HashSet<string> RecupererListeBases(String serveur, String utilisateur, String motDePasse, BRIDATOFichierIni fichierIni, out String lastError, bool forceRequete = false)
        {
            HashSet<string> liste = new HashSet<string>();
            BRIDATO.SQL.BRIDATOBddMySQLCnx bdd = new BRIDATO.SQL.BRIDATOBddMySQLCnx();
            lastError = "";
            try
            {
                // The connection comes first even when the cache will answer, so if Connect
                // throws, the catch runs and an empty set is returned.
                bdd.Connect(utilisateur, motDePasse, serveur);
                //charger la liste depuis le fichier .ini
                if (fichierIni != null)
                {
                    int i = 0;
                    String s;
                    while (!String.IsNullOrWhiteSpace(s = fichierIni.GetSetting("SERVEUR_" + serveur, "BASE" + (++i), null)))
                    {
                        liste.Add(s.ToLower());
                    }
                }
                if (liste.Count > 0 && !forceRequete)
                {
                    // The finally block still disconnects on this early return.
                    return liste;
                }
                // A query replaces the cached list and its keys.
                liste.Clear();
                // The old BASE keys are removed before rewriting, so no stale numbered entry
                // survives a new list that is shorter.
                ReinitialiserListeBases(fichierIni, serveur);
                using (BRIDATO.SQL.ACDSQL sQLReq = new BRIDATO.SQL.ACDSQL(bdd))
                {
                    HashSet<string> listeTmp = new HashSet<string>();
                    if (sQLReq.Exec("SHOW DATABASES;"))
                    {
                        while (sQLReq.Suivant())
                        {
                            listeTmp.Add(sQLReq.Col(0));
                        }
                    }
                    int i = 0;
                    foreach (String s in listeTmp)
                    {
                        try
                        {
                            // Probes each database once; backticks in the name are doubled so it
                            // stays a single quoted identifier. A database without a readable
                            // DOCBLOB table throws, and the empty catch skips it.
                            sQLReq.ExecClose("SELECT 1 FROM `" + s.Replace("`", "``") + "`.DOCBLOB LIMIT 1");
                            liste.Add(s.ToLower());
                            // The counter advances only on success, so the written keys stay
                            // BASE1, BASE2 and so on with no gap, which the stop-at-blank reading
                            // loop needs. Names are cached as returned and lower-cased when read
                            // back.
                            fichierIni?.AddSetting("SERVEUR_" + serveur, "BASE" + (++i), s);

                        }
                        catch { }
                    }
                }


            }
            catch
            {
                // The set keeps any names that were added before the failure.
                lastError = bdd.err_DernierMsgErreur;
            }
            finally
            {
                bdd.Deconnect();
            }
            return liste;
        }

        /// <summary>
        /// Walks BASE1 upward in the server's section, deleting keys until the first blank value.
        /// </summary>
        protected static void ReinitialiserListeBases(BRIDATOFichierIni fichierIni, String serveur)
        {
            int i = 0;
            if (fichierIni != null)
            {
                while (!String.IsNullOrWhiteSpace(fichierIni.GetSetting("SERVEUR_" + serveur, "BASE" + (++i), null)))
                {
                    fichierIni.DeleteSetting("SERVEUR_" + serveur, "BASE" + i);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.panelFond = new System.Windows.Forms.Panel();
            this.panelBandeau = new System.Windows.Forms.Panel();
            this.pictureBoxBRIDATO = new System.Windows.Forms.PictureBox();
            this.panelBarreTitre = new System.Windows.Forms.Panel();
            this.buttonFermer = new BRIDATOBoutonImage();
            this.labelTitre = new System.Windows.Forms.Label();
            this.pictureBoxLogo = new System.Windows.Forms.PictureBox();
            this.panelFond.SuspendLayout();
            this.panelBandeau.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBRIDATO)).BeginInit();
            this.panelBarreTitre.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // panelFond
            // 
            this.panelFond.BackColor = System.Drawing.SystemColors.Control;
            this.panelFond.Controls.Add(this.panelBandeau);
            this.panelFond.Controls.Add(this.panelBarreTitre);
            this.panelFond.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelFond.Location = new System.Drawing.Point(0, 0);
            this.panelFond.Name = "panelFond";
            this.panelFond.Size = new System.Drawing.Size(470, 260);
            this.panelFond.TabIndex = 4;
            // 
            // panelBandeau
            // 
            this.panelBandeau.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.panelBandeau.BackgroundImage = global::NordaVex.Properties.Resources.IMG_bandeau_grand;
            this.panelBandeau.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panelBandeau.Controls.Add(this.pictureBoxBRIDATO);
            this.panelBandeau.Enabled = false;
            this.panelBandeau.Location = new System.Drawing.Point(0, 0);
            this.panelBandeau.Name = "panelBandeau";
            this.panelBandeau.Size = new System.Drawing.Size(90, 260);
            this.panelBandeau.TabIndex = 25;
            // 
            // pictureBoxBRIDATO
            // 
            this.pictureBoxBRIDATO.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxBRIDATO.BackgroundImage = global::NordaVex.Properties.Resources.IMG_BRIDATO_logo_blanc;
            this.pictureBoxBRIDATO.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pictureBoxBRIDATO.Enabled = false;
            this.pictureBoxBRIDATO.Location = new System.Drawing.Point(16, 112);
            this.pictureBoxBRIDATO.Name = "pictureBoxBRIDATO";
            this.pictureBoxBRIDATO.Size = new System.Drawing.Size(58, 36);
            this.pictureBoxBRIDATO.TabIndex = 23;
            this.pictureBoxBRIDATO.TabStop = false;
            // 
            // panelBarreTitre
            // 
            this.panelBarreTitre.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.panelBarreTitre.BackColor = System.Drawing.Color.White;
            this.panelBarreTitre.Controls.Add(this.buttonFermer);
            this.panelBarreTitre.Controls.Add(this.labelTitre);
            this.panelBarreTitre.Controls.Add(this.pictureBoxLogo);
            this.panelBarreTitre.Location = new System.Drawing.Point(0, 0);
            this.panelBarreTitre.Name = "panelBarreTitre";
            this.panelBarreTitre.Size = new System.Drawing.Size(470, 46);
            this.panelBarreTitre.TabIndex = 24;
            this.panelBarreTitre.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDownBarreDeTitre);
            // 
            // buttonFermer
            // 
            this.buttonFermer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonFermer.BackgroundImage = global::NordaVex.Properties.Resources.BDT_close_bleuBRIDATO;
            this.buttonFermer.BackgroundImageStates = ((uint)(5u));
            this.buttonFermer.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonFermer.ImagePadding = 3;
            this.buttonFermer.Location = new System.Drawing.Point(428, 0);
            this.buttonFermer.Name = "buttonFermer";
            this.buttonFermer.Size = new System.Drawing.Size(42, 46);
            this.buttonFermer.TabIndex = 2;
            this.buttonFermer.Text = "cBoutonImage1";
            this.buttonFermer.UseVisualStyleBackColor = true;
            this.buttonFermer.Click += new System.EventHandler(this.OnClickButtonFermer);
            // 
            // labelTitre
            // 
            this.labelTitre.AutoSize = true;
            this.labelTitre.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTitre.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelTitre.Location = new System.Drawing.Point(257, 13);
            this.labelTitre.Name = "labelTitre";
            this.labelTitre.Size = new System.Drawing.Size(93, 20);
            this.labelTitre.TabIndex = 1;
            this.labelTitre.Text = "Suite Expert";
            this.labelTitre.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDownBarreDeTitre);
            // 
            // pictureBoxLogo
            // 
            this.pictureBoxLogo.BackgroundImage = global::NordaVex.Properties.Resources.IMG_Suite_Expert;
            this.pictureBoxLogo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pictureBoxLogo.Enabled = false;
            this.pictureBoxLogo.Location = new System.Drawing.Point(219, 7);
            this.pictureBoxLogo.Name = "pictureBoxLogo";
            this.pictureBoxLogo.Size = new System.Drawing.Size(32, 32);
            this.pictureBoxLogo.TabIndex = 0;
            this.pictureBoxLogo.TabStop = false;
            // 
            // BaseFConnexion
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.DimGray;
            this.ClientSize = new System.Drawing.Size(470, 260);
            this.Controls.Add(this.panelFond);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "BaseFConnexion";
            this.Text = "Suite Expert";
            this.panelFond.ResumeLayout(false);
            this.panelBandeau.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBRIDATO)).EndInit();
            this.panelBarreTitre.ResumeLayout(false);
            this.panelBarreTitre.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel panelBandeau;
        private System.Windows.Forms.PictureBox pictureBoxBRIDATO;
        private System.Windows.Forms.Panel panelBarreTitre;
        private BRIDATOBoutonImage buttonFermer;
        private System.Windows.Forms.PictureBox pictureBoxLogo;
        private System.Windows.Forms.Label labelTitre;
        /// <summary>
        /// Protected so subclasses can add their controls to the background panel that the rounded
        /// region clips.
        /// </summary>
        protected System.Windows.Forms.Panel panelFond;

        #endregion Code généré par le Concepteur Windows Form

    }

    /// <summary>
    /// A button that paints itself: a frame cut from a background strip of equal-width state
    /// frames, then an optional image, with text beside it if Text is set.
    /// </summary>
    public class BRIDATOBoutonImage : Button
    {

        private int _imagePadding = 3;

        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("Marge intérieur de l'image.")]
        public int ImagePadding
        {
            get
            {
                return _imagePadding;
            }
            set
            {
                _imagePadding = value;
            }
        }

        /// <summary>
        /// Number of equal-width frames laid side by side in BackgroundImage; it must be at least
        /// 1, and the close button uses 5.
        /// </summary>
        private uint _backgroundImageStates = 1;

        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("Nombre d'état de l'image de fond.")]
        public uint BackgroundImageStates
        {
            get
            {
                return _backgroundImageStates;
            }
            set
            {
                _backgroundImageStates = value;
            }
        }



        /// <summary>
        /// Set by the mouse handlers below and read only in OnPaint; pressed takes priority over
        /// hover.
        /// </summary>
        private bool _hover = false;
        private bool _down = false;

        public BRIDATOBoutonImage() : base()
        {
            InitializeComponent();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            _hover = true;
            base.OnMouseMove(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            _down = true;
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            _down = false;
            base.OnMouseUp(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            _hover = false;
            base.OnMouseLeave(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // A transparent BackColor is imitated by drawing the parent's background behind the
            // button.
            if (BackColor == Color.Transparent)
            {
                ButtonRenderer.DrawParentBackground(e.Graphics, ClientRectangle, this);
            }
            else
            {
                using (var backgroundBrush = new SolidBrush(BackColor))
                {
                    e.Graphics.FillRectangle(backgroundBrush, ClientRectangle);
                }
            }
            if (BackgroundImage != null)
            {
                // Integer division: a 210-pixel strip with 5 states gives 42-pixel frames. Frame 0
                // is normal, frame 1 pressed and frame 4 hovered, so hover needs at least five
                // frames.
                float widthState = BackgroundImage.Width / _backgroundImageStates;
                float xState = 0;
                if (_down)
                {
                    xState = widthState;
                }
                else if (_hover)
                {
                    xState = widthState * 4;
                }

                // The source width stops a quarter pixel short so sampling does not reach the next
                // frame; the chosen frame is stretched over the whole client area.
                e.Graphics.DrawImage(BackgroundImage, ClientRectangle,xState, 0, widthState - 0.25f, BackgroundImage.Height, GraphicsUnit.Pixel);
            }
            if (Image != null)
            {
                if (String.IsNullOrEmpty(Text))
                {
                    // Without text, the image is stretched to fill the client area minus the
                    // padding on every side.
                    e.Graphics.DrawImage(Image, ClientRectangle.X + _imagePadding, ClientRectangle.Y + _imagePadding, ClientRectangle.Width - (_imagePadding * 2), ClientRectangle.Height - (_imagePadding * 2));
                }
                else
                {
                    SizeF textSize = e.Graphics.MeasureString(Text, Font);
                    // The button resizes itself to fit the image and the text: padding 3, a
                    // 16-pixel image and text 50 pixels wide give a width of 75; the height is
                    // twice the padding plus the taller of the text and the image.
                    Width = (int) (_imagePadding * 3 + Image.Width + textSize.Width);
                    Height = (int) (_imagePadding * 2 + Math.Max(textSize.Height, Image.Height));
                    e.Graphics.DrawImage(Image, ClientRectangle.X + _imagePadding, ClientRectangle.Y + _imagePadding, Image.Width, Image.Height);
                    using (var foreBrush = new SolidBrush(ForeColor))
                    {
                        e.Graphics.DrawString(Text, Font, foreBrush, ClientRectangle.X + (_imagePadding * 2) + Image.Width, ClientRectangle.Y + _imagePadding);
                    }
                    if (BackgroundImage == null && _hover)
                    {
                        Rectangle r = ClientRectangle;
                        // Shrinking by one pixel keeps the pen's right and bottom edges inside the
                        // drawable area.
                        r.Width -= 1;
                        r.Height -= 1;
                        using (Pen pen = new Pen(ForeColor))
                        {
                            pen.DashStyle = DashStyle.Dash;
                            DrawRoundedRectangle(e.Graphics, pen, r, 4);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Traces the four corner arcs clockwise from the top-left by moving one arcReact square
        /// whose side is twice the radius, so a radius of 4 uses 8-pixel squares. Successive arcs
        /// are joined by straight lines, and CloseFigure adds the left edge.
        /// </summary>
        public static void DrawRoundedRectangle(Graphics graphics, Pen pen, Rectangle bounds, int cornerRadius)
        {
            int diameter = (int) (cornerRadius * 2);
            var arcReact = new Rectangle(bounds.Location, new Size(diameter, diameter));

            using (GraphicsPath path = new GraphicsPath())
            {
                // A zero radius draws a plain rectangle instead of zero-sized arcs.
                if (cornerRadius == 0)
                {
                    path.AddRectangle(bounds);
                }
                else
                {
                    path.AddArc(arcReact, 180, 90);

                    arcReact.X = bounds.Right - diameter;
                    path.AddArc(arcReact, 270, 90);

                    arcReact.Y = bounds.Bottom - diameter;
                    path.AddArc(arcReact, 0, 90);

                    arcReact.X = bounds.Left;
                    path.AddArc(arcReact, 90, 90);

                    path.CloseFigure();
                }

                graphics.DrawPath(pen, path);
            }
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only creates the container that Dispose releases.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #endregion Code généré par le Concepteur Windows Form

    }
}

using System.Drawing;
using System.Windows.Forms;
using BRIDATO.SQL;
using BRIDATO.Util;

namespace NordaVex.Connexion
{
    partial class FConnexionMaintenance
    {
        private System.ComponentModel.IContainer components;
        protected Panel panelInput;
        private BRIDATOBoutonImage buttonOptions;
        private TableLayoutPanel tableLayoutPanelOptions;
        private Label label4;
        private ComboBox comboServeur;
        private BRIDATOBoutonImage buttonActualiseServeur;
        private TableLayoutPanel tableLayoutPanelMain;
        private TextBox textBoxLogin;
        private TextBox textBoxPassword;
        private Label label3;
        private Label label8;
        private TableLayoutPanel tableLayoutPanelButtons;
        private Button buttonAnnuler;
        private Button buttonConnexion;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panelInput = new Panel();
            this.buttonOptions = new BRIDATOBoutonImage();
            this.tableLayoutPanelOptions = new TableLayoutPanel();
            this.label4 = new Label();
            this.comboServeur = new ComboBox();
            this.buttonActualiseServeur = new BRIDATOBoutonImage();
            this.tableLayoutPanelMain = new TableLayoutPanel();
            this.textBoxLogin = new TextBox();
            this.textBoxPassword = new TextBox();
            this.label3 = new Label();
            this.label8 = new Label();
            this.tableLayoutPanelButtons = new TableLayoutPanel();
            this.buttonAnnuler = new Button();
            this.buttonConnexion = new Button();
            this.panelFond.SuspendLayout();
            this.panelInput.SuspendLayout();
            this.tableLayoutPanelOptions.SuspendLayout();
            this.tableLayoutPanelMain.SuspendLayout();
            this.tableLayoutPanelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelFond
            // 
            this.panelFond.Controls.Add(this.panelInput);
            this.panelFond.Size = new Size(470, 230);
            this.panelFond.Controls.SetChildIndex(this.panelInput, 0);
            // 
            // panelInput
            // 
            this.panelInput.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panelInput.BackColor = SystemColors.Control;
            this.panelInput.Controls.Add(this.buttonOptions);
            this.panelInput.Controls.Add(this.tableLayoutPanelOptions);
            this.panelInput.Controls.Add(this.tableLayoutPanelMain);
            this.panelInput.Controls.Add(this.tableLayoutPanelButtons);
            this.panelInput.Location = new Point(90, 46);
            this.panelInput.Name = "panelInput";
            this.panelInput.Size = new Size(380, 184);
            this.panelInput.TabIndex = 26;
            // 
            // buttonOptions
            // 
            this.buttonOptions.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOptions.BackColor = Color.Transparent;
            this.buttonOptions.BackgroundImageStates = 5U;
            this.buttonOptions.FlatAppearance.BorderSize = 0;
            this.buttonOptions.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.buttonOptions.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.buttonOptions.FlatStyle = FlatStyle.Flat;
            this.buttonOptions.Font = new Font("Microsoft Sans Serif", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.buttonOptions.Image = Properties.Resources.IMG_Fermer_arborescence_12x12;
            this.buttonOptions.ImageAlign = ContentAlignment.MiddleLeft;
            this.buttonOptions.ImagePadding = 3;
            this.buttonOptions.Location = new Point(212, 112);
            this.buttonOptions.Margin = new Padding(0);
            this.buttonOptions.Name = "buttonOptions";
            this.buttonOptions.Size = new Size(122, 18);
            this.buttonOptions.TabIndex = 30;
            this.buttonOptions.TabStop = false;
            this.buttonOptions.Text = "Afficher moins d'options";
            this.buttonOptions.TextAlign = ContentAlignment.MiddleRight;
            this.buttonOptions.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.buttonOptions.UseVisualStyleBackColor = false;
            this.buttonOptions.Click += new System.EventHandler(this.ButtonOptions_Click);
            // 
            // tableLayoutPanelOptions
            // 
            this.tableLayoutPanelOptions.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tableLayoutPanelOptions.ColumnCount = 3;
            this.tableLayoutPanelOptions.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40F));
            this.tableLayoutPanelOptions.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60F));
            this.tableLayoutPanelOptions.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 35F));
            this.tableLayoutPanelOptions.Controls.Add(this.label4, 0, 0);
            this.tableLayoutPanelOptions.Controls.Add(this.comboServeur, 1, 0);
            this.tableLayoutPanelOptions.Controls.Add(this.buttonActualiseServeur, 2, 0);
            this.tableLayoutPanelOptions.Location = new Point(33, 79);
            this.tableLayoutPanelOptions.Margin = new Padding(2);
            this.tableLayoutPanelOptions.Name = "tableLayoutPanelOptions";
            this.tableLayoutPanelOptions.RowCount = 1;
            this.tableLayoutPanelOptions.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            this.tableLayoutPanelOptions.Size = new Size(315, 32);
            this.tableLayoutPanelOptions.TabIndex = 29;
            // 
            // label4
            // 
            this.label4.Anchor = AnchorStyles.Left;
            this.label4.AutoSize = true;
            this.label4.Font = new Font("Segoe UI", 7F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new Point(3, 10);
            this.label4.Margin = new Padding(3);
            this.label4.Name = "label4";
            this.label4.Size = new Size(40, 12);
            this.label4.TabIndex = 0;
            this.label4.Text = "Serveur";
            // 
            // comboServeur
            // 
            this.comboServeur.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.comboServeur.BackColor = SystemColors.ControlLightLight;
            this.comboServeur.DropDownHeight = 141;
            this.comboServeur.IntegralHeight = false;
            this.comboServeur.Location = new Point(115, 5);
            this.comboServeur.Margin = new Padding(3, 3, 1, 3);
            this.comboServeur.Name = "comboServeur";
            this.comboServeur.Size = new Size(164, 21);
            this.comboServeur.TabIndex = 1;
            // 
            // buttonActualiseServeur
            // 
            this.buttonActualiseServeur.Anchor = AnchorStyles.Left;
            this.buttonActualiseServeur.BackColor = Color.Transparent;
            this.buttonActualiseServeur.BackgroundImage = Properties.Resources.BRIDATO_BTN_Fond;
            this.buttonActualiseServeur.BackgroundImageStates = 5U;
            this.buttonActualiseServeur.FlatAppearance.BorderColor = SystemColors.Control;
            this.buttonActualiseServeur.FlatAppearance.MouseDownBackColor = Color.DarkGray;
            this.buttonActualiseServeur.FlatAppearance.MouseOverBackColor = Color.Silver;
            this.buttonActualiseServeur.FlatStyle = FlatStyle.Flat;
            this.buttonActualiseServeur.ForeColor = Color.Black;
            this.buttonActualiseServeur.Image = Properties.Resources.IMG_Actualiser;
            this.buttonActualiseServeur.ImagePadding = 3;
            this.buttonActualiseServeur.Location = new Point(283, 6);
            this.buttonActualiseServeur.Name = "buttonActualiseServeur";
            this.buttonActualiseServeur.Size = new Size(20, 20);
            this.buttonActualiseServeur.TabIndex = 5;
            this.buttonActualiseServeur.UseVisualStyleBackColor = false;
            this.buttonActualiseServeur.Click += new System.EventHandler(this.ButtonActualiseServeur_Click);
            // 
            // tableLayoutPanelMain
            // 
            this.tableLayoutPanelMain.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tableLayoutPanelMain.ColumnCount = 3;
            this.tableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40F));
            this.tableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60F));
            this.tableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 35F));
            this.tableLayoutPanelMain.Controls.Add(this.textBoxLogin, 1, 0);
            this.tableLayoutPanelMain.Controls.Add(this.textBoxPassword, 1, 1);
            this.tableLayoutPanelMain.Controls.Add(this.label3, 0, 0);
            this.tableLayoutPanelMain.Controls.Add(this.label8, 0, 1);
            this.tableLayoutPanelMain.Location = new Point(33, 14);
            this.tableLayoutPanelMain.Margin = new Padding(2);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.tableLayoutPanelMain.RowCount = 2;
            this.tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            this.tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            this.tableLayoutPanelMain.Size = new Size(315, 65);
            this.tableLayoutPanelMain.TabIndex = 28;
            // 
            // textBoxLogin
            // 
            this.textBoxLogin.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.textBoxLogin.BackColor = SystemColors.ControlLightLight;
            this.textBoxLogin.CharacterCasing = CharacterCasing.Upper;
            this.textBoxLogin.Location = new Point(115, 6);
            this.textBoxLogin.Margin = new Padding(3, 3, 1, 3);
            this.textBoxLogin.Name = "textBoxLogin";
            this.textBoxLogin.Size = new Size(164, 20);
            this.textBoxLogin.TabIndex = 1;
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.textBoxPassword.BackColor = SystemColors.ControlLightLight;
            this.textBoxPassword.Location = new Point(115, 38);
            this.textBoxPassword.Margin = new Padding(3, 3, 1, 3);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.PasswordChar = '●';
            this.textBoxPassword.Size = new Size(164, 20);
            this.textBoxPassword.TabIndex = 3;
            this.textBoxPassword.UseSystemPasswordChar = true;
            this.textBoxPassword.KeyDown += new KeyEventHandler(this.TextBoxPassword_KeyDown);
            // 
            // label3
            // 
            this.label3.Anchor = AnchorStyles.Left;
            this.label3.AutoSize = true;
            this.label3.Font = new Font("Segoe UI", 7F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new Point(3, 10);
            this.label3.Margin = new Padding(3);
            this.label3.Name = "label3";
            this.label3.Size = new Size(94, 12);
            this.label3.TabIndex = 0;
            this.label3.Text = "Code Collaborateur";
            // 
            // label8
            // 
            this.label8.Anchor = AnchorStyles.Left;
            this.label8.AutoSize = true;
            this.label8.Font = new Font("Segoe UI", 7F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label8.Location = new Point(3, 42);
            this.label8.Margin = new Padding(3);
            this.label8.Name = "label8";
            this.label8.Size = new Size(66, 12);
            this.label8.TabIndex = 2;
            this.label8.Text = "Mot de passe";
            // 
            // tableLayoutPanelButtons
            // 
            this.tableLayoutPanelButtons.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tableLayoutPanelButtons.ColumnCount = 2;
            this.tableLayoutPanelButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanelButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanelButtons.Controls.Add(this.buttonAnnuler, 1, 0);
            this.tableLayoutPanelButtons.Controls.Add(this.buttonConnexion, 0, 0);
            this.tableLayoutPanelButtons.Location = new Point(0, 138);
            this.tableLayoutPanelButtons.Name = "tableLayoutPanelButtons";
            this.tableLayoutPanelButtons.RowCount = 1;
            this.tableLayoutPanelButtons.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanelButtons.Size = new Size(380, 30);
            this.tableLayoutPanelButtons.TabIndex = 27;
            // 
            // buttonAnnuler
            // 
            this.buttonAnnuler.Anchor = AnchorStyles.Left;
            this.buttonAnnuler.BackColor = SystemColors.ControlLightLight;
            this.buttonAnnuler.Location = new Point(193, 2);
            this.buttonAnnuler.Margin = new Padding(3, 1, 1, 1);
            this.buttonAnnuler.Name = "buttonAnnuler";
            this.buttonAnnuler.Size = new Size(78, 26);
            this.buttonAnnuler.TabIndex = 1;
            this.buttonAnnuler.Text = "Annuler";
            this.buttonAnnuler.UseVisualStyleBackColor = false;
            this.buttonAnnuler.Click += new System.EventHandler(this.ButtonAnnuler_Click);
            // 
            // buttonConnexion
            // 
            this.buttonConnexion.Anchor = AnchorStyles.Right;
            this.buttonConnexion.BackColor = SystemColors.ControlLightLight;
            this.buttonConnexion.Location = new Point(109, 2);
            this.buttonConnexion.Margin = new Padding(1, 1, 3, 1);
            this.buttonConnexion.Name = "buttonConnexion";
            this.buttonConnexion.Size = new Size(78, 26);
            this.buttonConnexion.TabIndex = 0;
            this.buttonConnexion.Text = "Connexion";
            this.buttonConnexion.UseVisualStyleBackColor = false;
            this.buttonConnexion.Click += new System.EventHandler(this.ButtonConnexion_Click);
            // 
            // FConnexionMaintenance
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(470, 230);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FConnexionMaintenance";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.panelFond.ResumeLayout(false);
            this.panelInput.ResumeLayout(false);
            this.tableLayoutPanelOptions.ResumeLayout(false);
            this.tableLayoutPanelOptions.PerformLayout();
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            this.tableLayoutPanelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

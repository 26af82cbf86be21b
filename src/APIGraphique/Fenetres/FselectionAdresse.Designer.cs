namespace NordaVex.APIGraphique.Fenetres
{
    partial class FselectionAdresse
    {
        private System.ComponentModel.IContainer components = null;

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
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn1 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn2 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn3 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn4 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn5 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.TableViewDefinition tableViewDefinition1 = new Telerik.WinControls.UI.TableViewDefinition();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.button3 = new Telerik.WinControls.UI.RadButton();
            this.CodeDossier = new Telerik.WinControls.UI.RadTextBox();
            this.Genre = new Telerik.WinControls.UI.RadDropDownList();
            this.Cabinet = new Telerik.WinControls.UI.RadDropDownList();
            this.Etat = new Telerik.WinControls.UI.RadDropDownList();
            this.dataGridView1 = new Telerik.WinControls.UI.RadGridView();
            this.radButton2 = new Telerik.WinControls.UI.RadButton();
            this.button1 = new Telerik.WinControls.UI.RadButton();
            ((System.ComponentModel.ISupportInitialize)(this.button3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CodeDossier)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Genre)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Cabinet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Etat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1.MasterTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radButton2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.button1)).BeginInit();
            this.SuspendLayout();
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(288, 75);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(26, 13);
            this.label5.TabIndex = 28;
            this.label5.Text = "Etat";
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(288, 44);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(43, 13);
            this.label4.TabIndex = 26;
            this.label4.Text = "Cabinet";
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(288, 14);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(36, 13);
            this.label3.TabIndex = 24;
            this.label3.Text = "Genre";
            // 
            // button3
            // 
            this.button3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.button3.Image = global::NordaVex.Properties.Resources.LOUPE_;
            this.button3.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.button3.Location = new System.Drawing.Point(251, 11);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(24, 24);
            this.button3.TabIndex = 32;
            this.button3.ThemeName = "FluentGrey";
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // CodeDossier
            // 
            this.CodeDossier.Location = new System.Drawing.Point(13, 11);
            this.CodeDossier.Name = "CodeDossier";
            this.CodeDossier.NullText = "Rechercher ici...";
            this.CodeDossier.Size = new System.Drawing.Size(232, 24);
            this.CodeDossier.TabIndex = 33;
            this.CodeDossier.ThemeName = "FluentGrey";
            this.CodeDossier.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CodeDossier_KeyDown);
            // 
            // Genre
            // 
            this.Genre.Location = new System.Drawing.Point(354, 9);
            this.Genre.Name = "Genre";
            this.Genre.Size = new System.Drawing.Size(132, 24);
            this.Genre.TabIndex = 34;
            this.Genre.ThemeName = "FluentGrey";
            this.Genre.SelectedValueChanged += new System.EventHandler(this.button3_Click);
            this.Genre.SelectedIndexChanged += new System.EventHandler(this.Genre_SelectedIndexChanged);
            // 
            // Cabinet
            // 
            this.Cabinet.Location = new System.Drawing.Point(354, 39);
            this.Cabinet.Name = "Cabinet";
            this.Cabinet.Size = new System.Drawing.Size(132, 24);
            this.Cabinet.TabIndex = 35;
            this.Cabinet.ThemeName = "FluentGrey";
            this.Cabinet.SelectedValueChanged += new System.EventHandler(this.button3_Click);
            this.Cabinet.SelectedIndexChanged += new System.EventHandler(this.Cabinet_SelectedIndexChanged);
            // 
            // Etat
            // 
            this.Etat.Location = new System.Drawing.Point(354, 69);
            this.Etat.Name = "Etat";
            this.Etat.Size = new System.Drawing.Size(132, 24);
            this.Etat.TabIndex = 36;
            this.Etat.ThemeName = "FluentGrey";
            this.Etat.SelectedValueChanged += new System.EventHandler(this.button3_Click);
            this.Etat.SelectedIndexChanged += new System.EventHandler(this.Etat_SelectedIndexChanged);
            // 
            // dataGridView1
            // 
            this.dataGridView1.BackColor = System.Drawing.SystemColors.Control;
            this.dataGridView1.Cursor = System.Windows.Forms.Cursors.Default;
            this.dataGridView1.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.dataGridView1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridView1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.dataGridView1.Location = new System.Drawing.Point(13, 104);
            // 
            // 
            // 
            gridViewTextBoxColumn1.EnableExpressionEditor = false;
            gridViewTextBoxColumn1.HeaderText = "Code";
            gridViewTextBoxColumn1.Name = "Code";
            gridViewTextBoxColumn1.ReadOnly = true;
            gridViewTextBoxColumn1.Width = 82;
            gridViewTextBoxColumn2.EnableExpressionEditor = false;
            gridViewTextBoxColumn2.HeaderText = "Nom";
            gridViewTextBoxColumn2.Name = "Nom";
            gridViewTextBoxColumn2.ReadOnly = true;
            gridViewTextBoxColumn2.Width = 157;
            gridViewTextBoxColumn3.EnableExpressionEditor = false;
            gridViewTextBoxColumn3.HeaderText = "Ville";
            gridViewTextBoxColumn3.Name = "Ville";
            gridViewTextBoxColumn3.ReadOnly = true;
            gridViewTextBoxColumn3.Width = 107;
            gridViewTextBoxColumn4.EnableExpressionEditor = false;
            gridViewTextBoxColumn4.HeaderText = "Responsable";
            gridViewTextBoxColumn4.Name = "Responsable";
            gridViewTextBoxColumn4.ReadOnly = true;
            gridViewTextBoxColumn4.Width = 158;
            gridViewTextBoxColumn5.EnableExpressionEditor = false;
            gridViewTextBoxColumn5.HeaderText = "Siret";
            gridViewTextBoxColumn5.Name = "Siret";
            gridViewTextBoxColumn5.ReadOnly = true;
            gridViewTextBoxColumn5.Width = 121;
            this.dataGridView1.MasterTemplate.Columns.AddRange(new Telerik.WinControls.UI.GridViewDataColumn[] {
            gridViewTextBoxColumn1,
            gridViewTextBoxColumn2,
            gridViewTextBoxColumn3,
            gridViewTextBoxColumn4,
            gridViewTextBoxColumn5});
            this.dataGridView1.MasterTemplate.EnableGrouping = false;
            this.dataGridView1.MasterTemplate.ViewDefinition = tableViewDefinition1;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.dataGridView1.Size = new System.Drawing.Size(473, 422);
            this.dataGridView1.TabIndex = 37;
            this.dataGridView1.ThemeName = "FluentGrey";
            this.dataGridView1.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellDoubleClick);
            // 
            // radButton2
            // 
            this.radButton2.Location = new System.Drawing.Point(403, 532);
            this.radButton2.Name = "radButton2";
            this.radButton2.Size = new System.Drawing.Size(84, 24);
            this.radButton2.TabIndex = 11;
            this.radButton2.Text = "Fermer";
            this.radButton2.ThemeName = "FluentGrey";
            this.radButton2.Click += new System.EventHandler(this.radButton2_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(313, 532);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(84, 24);
            this.button1.TabIndex = 10;
            this.button1.Text = "Valider";
            this.button1.ThemeName = "FluentGrey";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // FselectionAdresse
            // 
            this.AcceptButton = this.button3;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(498, 567);
            this.Controls.Add(this.radButton2);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.Etat);
            this.Controls.Add(this.Cabinet);
            this.Controls.Add(this.Genre);
            this.Controls.Add(this.CodeDossier);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FselectionAdresse";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Selection Dossier";
            this.Load += new System.EventHandler(this.FselectionAdresse_Load);
            ((System.ComponentModel.ISupportInitialize)(this.button3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CodeDossier)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Genre)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Cabinet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Etat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radButton2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.button1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private Telerik.WinControls.UI.RadButton button3;
        internal Telerik.WinControls.UI.RadTextBox CodeDossier;
        private Telerik.WinControls.UI.RadDropDownList Genre;
        private Telerik.WinControls.UI.RadDropDownList Cabinet;
        private Telerik.WinControls.UI.RadDropDownList Etat;
        private Telerik.WinControls.UI.RadGridView dataGridView1;
        private Telerik.WinControls.UI.RadButton radButton2;
        private Telerik.WinControls.UI.RadButton button1;
    }
}

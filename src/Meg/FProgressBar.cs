/*
 * Small window that shows a caption above a BRIDATOProgressBar and lets a caller set the bar's
 * fill as a percentage of a count.
 */
using NordaVex.Zip;
using System;
using System.Windows.Forms;

namespace NordaVex.Meg
{
    public class FProgressBar : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label;
        private BRIDATOProgressBar bridatoProgressBar1;

        public FProgressBar(string label)
        {
            InitializeComponent();
            // A null or blank caption keeps the default text set in InitializeComponent.
            if (!String.IsNullOrWhiteSpace(label))
                this.label.Text = label;
        }
        public void updateValueBridatoBar(int value,int max)
        {
            // The percentage is rounded up: value 1 of max 3 gives 100/3 = 33.3, which is shown as
            // 34.
            this.bridatoProgressBar1.Value = (int)Math.Ceiling((double)(value*100)/(double)max);
        }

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
            this.label = new System.Windows.Forms.Label();
            this.bridatoProgressBar1 = new BRIDATOProgressBar();
            this.SuspendLayout();
            // label
            this.label.Dock = System.Windows.Forms.DockStyle.Top;
            this.label.Location = new System.Drawing.Point(0, 0);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(436, 15);
            this.label.TabIndex = 1;
            this.label.Text = "Récupération des écritures...";
            this.label.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // bridatoProgressBar1
            this.bridatoProgressBar1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.bridatoProgressBar1.ForeColor = System.Drawing.SystemColors.Highlight;
            this.bridatoProgressBar1.Location = new System.Drawing.Point(12, 18);
            this.bridatoProgressBar1.Name = "bridatoProgressBar1";
            this.bridatoProgressBar1.Size = new System.Drawing.Size(412, 44);
            this.bridatoProgressBar1.TabIndex = 3;
            this.bridatoProgressBar1.Value = 0F;
            // FProgressBar
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(436, 77);
            this.Controls.Add(this.bridatoProgressBar1);
            this.Controls.Add(this.label);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FProgressBar";
            this.ShowIcon = false;
            this.ResumeLayout(false);
        }
    }
}

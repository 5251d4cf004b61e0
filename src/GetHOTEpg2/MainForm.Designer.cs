namespace GetHOTEpg2
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Timer statusTimer;
        private System.Windows.Forms.Button grabButton;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.DataGridView channelsGrid;
        private System.Windows.Forms.DataGrid statusGrid;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.PropertyGrid grabProperties;
        private System.Windows.Forms.Label statusLabel;
        private System.Windows.Forms.ProgressBar currentActionProgress;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.currentActionProgress = new System.Windows.Forms.ProgressBar();
            this.statusLabel = new System.Windows.Forms.Label();
            this.grabProperties = new System.Windows.Forms.PropertyGrid();
            this.grabButton = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.statusGrid = new System.Windows.Forms.DataGrid();
            this.channelsGrid = new System.Windows.Forms.DataGridView();
            this.label4 = new System.Windows.Forms.Label();
            this.statusTimer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.statusGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.channelsGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World);
            this.label1.Location = new System.Drawing.Point(12, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(648, 26);
            this.label1.TabIndex = 0;
            this.label1.Text = "Get EPG V2";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(12, 32);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(648, 18);
            this.label2.TabIndex = 1;
            this.label2.Text = "by Dana Porter ©2006";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // currentActionProgress
            // 
            this.currentActionProgress.Location = new System.Drawing.Point(12, 541);
            this.currentActionProgress.Name = "currentActionProgress";
            this.currentActionProgress.Size = new System.Drawing.Size(646, 20);
            this.currentActionProgress.TabIndex = 2;
            // 
            // statusLabel
            // 
            this.statusLabel.Location = new System.Drawing.Point(12, 520);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(648, 21);
            this.statusLabel.TabIndex = 3;
            this.statusLabel.Text = "Ready";
            // 
            // grabProperties
            // 
            this.grabProperties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.grabProperties.Location = new System.Drawing.Point(458, 66);
            this.grabProperties.Name = "grabProperties";
            this.grabProperties.Size = new System.Drawing.Size(202, 158);
            this.grabProperties.TabIndex = 4;
            this.grabProperties.ToolbarVisible = false;
            // 
            // grabButton
            // 
            this.grabButton.Location = new System.Drawing.Point(458, 230);
            this.grabButton.Name = "grabButton";
            this.grabButton.Size = new System.Drawing.Size(202, 23);
            this.grabButton.TabIndex = 5;
            this.grabButton.Text = "Get EPG Now!";
            this.grabButton.UseVisualStyleBackColor = true;
            this.grabButton.Click += new System.EventHandler(this.GrabClick);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(481, 48);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(178, 15);
            this.label3.TabIndex = 6;
            this.label3.Text = "Properties:";
            // 
            // statusGrid
            // 
            this.statusGrid.AllowSorting = false;
            this.statusGrid.AlternatingBackColor = System.Drawing.Color.Lavender;
            this.statusGrid.BackColor = System.Drawing.Color.WhiteSmoke;
            this.statusGrid.BackgroundColor = System.Drawing.Color.LightGray;
            this.statusGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.statusGrid.CaptionBackColor = System.Drawing.Color.LightSteelBlue;
            this.statusGrid.CaptionForeColor = System.Drawing.Color.MidnightBlue;
            this.statusGrid.CaptionText = "Status";
            this.statusGrid.DataMember = "";
            this.statusGrid.FlatMode = true;
            this.statusGrid.Font = new System.Drawing.Font("Tahoma", 8F);
            this.statusGrid.ForeColor = System.Drawing.Color.MidnightBlue;
            this.statusGrid.GridLineColor = System.Drawing.Color.Gainsboro;
            this.statusGrid.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
            this.statusGrid.HeaderBackColor = System.Drawing.Color.MidnightBlue;
            this.statusGrid.HeaderFont = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.statusGrid.HeaderForeColor = System.Drawing.Color.WhiteSmoke;
            this.statusGrid.LinkColor = System.Drawing.Color.Teal;
            this.statusGrid.Location = new System.Drawing.Point(12, 259);
            this.statusGrid.Name = "statusGrid";
            this.statusGrid.ParentRowsBackColor = System.Drawing.Color.Gainsboro;
            this.statusGrid.ParentRowsForeColor = System.Drawing.Color.MidnightBlue;
            this.statusGrid.ReadOnly = true;
            this.statusGrid.SelectionBackColor = System.Drawing.Color.CadetBlue;
            this.statusGrid.SelectionForeColor = System.Drawing.Color.WhiteSmoke;
            this.statusGrid.Size = new System.Drawing.Size(648, 258);
            this.statusGrid.TabIndex = 7;
            // 
            // channelsGrid
            // 
            this.channelsGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.channelsGrid.Location = new System.Drawing.Point(12, 66);
            this.channelsGrid.Name = "channelsGrid";
            this.channelsGrid.Size = new System.Drawing.Size(440, 188);
            this.channelsGrid.TabIndex = 8;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(12, 48);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(73, 15);
            this.label4.TabIndex = 9;
            this.label4.Text = "Channels:";
            // 
            // statusTimer
            // 
            this.statusTimer.Interval = 500;
            this.statusTimer.Tick += new System.EventHandler(this.StatusTimerTick);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(672, 566);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.channelsGrid);
            this.Controls.Add(this.statusGrid);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.grabButton);
            this.Controls.Add(this.grabProperties);
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.currentActionProgress);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "MainForm";
            this.Text = "Get EPG 2";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainFormFormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.statusGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.channelsGrid)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}

namespace AsiExtensionCtrl
{
    partial class SlaveProcessDataControl2
    {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Panel panel_Main;
        private System.Windows.Forms.Panel panel_Analog;
        private System.Windows.Forms.Label label_Analog1;
        private System.Windows.Forms.Label label_Analog4;
        private System.Windows.Forms.Label label_Analog3;
        private System.Windows.Forms.Label label_Analog2;
        private System.Windows.Forms.PictureBox pictureBox_SlaveState;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Panel panel_Custom;
        private System.Windows.Forms.Panel panel_Digital;
        private System.Windows.Forms.Label label_in;
        private System.Windows.Forms.Label label_out;
        private System.Windows.Forms.Label label_custom;
        private System.Windows.Forms.HScrollBar hsbPinSlider;
        private NewProgressBar progressBar_Analog4;
        private NewProgressBar progressBar_Analog3;
        private NewProgressBar progressBar_Analog2;
        private NewProgressBar progressBar_Analog1;
        private System.Windows.Forms.PictureBox pin_output3;
        private System.Windows.Forms.PictureBox pin_output2;
        private System.Windows.Forms.PictureBox pin_output1;
        private System.Windows.Forms.PictureBox pin_output0;
        private System.Windows.Forms.PictureBox pin_Input3;
        private System.Windows.Forms.PictureBox pin_Input2;
        private System.Windows.Forms.PictureBox pin_Input1;
        private System.Windows.Forms.PictureBox pin_Input0;
        private System.Windows.Forms.Label lblPinNr3;
        private System.Windows.Forms.Label lblPinNr2;
        private System.Windows.Forms.Label lblPinNr1;
        private System.Windows.Forms.Label lblPinNr0;
        private cLabel label_SlaveAddress;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SlaveProcessDataControl2));
            this.panel_Main = new System.Windows.Forms.Panel();
            this.hsbPinSlider = new System.Windows.Forms.HScrollBar();
            this.panel_Digital = new System.Windows.Forms.Panel();
            this.pin_output3 = new System.Windows.Forms.PictureBox();
            this.pin_output2 = new System.Windows.Forms.PictureBox();
            this.pin_output1 = new System.Windows.Forms.PictureBox();
            this.pin_output0 = new System.Windows.Forms.PictureBox();
            this.pin_Input3 = new System.Windows.Forms.PictureBox();
            this.pin_Input2 = new System.Windows.Forms.PictureBox();
            this.pin_Input1 = new System.Windows.Forms.PictureBox();
            this.pin_Input0 = new System.Windows.Forms.PictureBox();
            this.lblPinNr3 = new System.Windows.Forms.Label();
            this.lblPinNr2 = new System.Windows.Forms.Label();
            this.lblPinNr1 = new System.Windows.Forms.Label();
            this.lblPinNr0 = new System.Windows.Forms.Label();
            this.label_in = new System.Windows.Forms.Label();
            this.label_out = new System.Windows.Forms.Label();
            this.panel_Custom = new System.Windows.Forms.Panel();
            this.label_custom = new System.Windows.Forms.Label();
            this.panel_Analog = new System.Windows.Forms.Panel();
            this.label_Analog4 = new System.Windows.Forms.Label();
            this.label_Analog3 = new System.Windows.Forms.Label();
            this.label_Analog2 = new System.Windows.Forms.Label();
            this.label_Analog1 = new System.Windows.Forms.Label();
            this.pictureBox_SlaveState = new System.Windows.Forms.PictureBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.label_SlaveAddress = new AsiExtensionCtrl.cLabel();
            this.progressBar_Analog4 = new NewProgressBar();
            this.progressBar_Analog3 = new NewProgressBar();
            this.progressBar_Analog2 = new NewProgressBar();
            this.progressBar_Analog1 = new NewProgressBar();
            this.panel_Main.SuspendLayout();
            this.panel_Digital.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pin_output3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pin_output2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pin_output1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pin_output0)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pin_Input3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pin_Input2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pin_Input1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pin_Input0)).BeginInit();
            this.panel_Custom.SuspendLayout();
            this.panel_Analog.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_SlaveState)).BeginInit();
            this.SuspendLayout();
            // 
            // panel_Main
            // 
            this.panel_Main.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panel_Main.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel_Main.Controls.Add(this.label_SlaveAddress);
            this.panel_Main.Controls.Add(this.hsbPinSlider);
            this.panel_Main.Controls.Add(this.panel_Digital);
            this.panel_Main.Controls.Add(this.panel_Custom);
            this.panel_Main.Controls.Add(this.panel_Analog);
            this.panel_Main.Controls.Add(this.pictureBox_SlaveState);
            this.panel_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_Main.Location = new System.Drawing.Point(0, 0);
            this.panel_Main.Name = "panel_Main";
            this.panel_Main.Size = new System.Drawing.Size(744, 360);
            this.panel_Main.TabIndex = 121;
            this.panel_Main.Tag = "0";
            this.panel_Main.Click += new System.EventHandler(this.SlaveAddress_Click);
            this.panel_Main.Paint += new System.Windows.Forms.PaintEventHandler(this.panel_Main_Paint);
            this.panel_Main.DoubleClick += new System.EventHandler(this.panel_Main_DoubleClick);
            this.panel_Main.MouseClick += new System.Windows.Forms.MouseEventHandler(this.panel_Main_MouseClick);
            this.panel_Main.MouseEnter += new System.EventHandler(this.panel_Main_MouseEnter);
            // 
            // hsbPinSlider
            // 
            this.hsbPinSlider.LargeChange = 2;
            this.hsbPinSlider.Location = new System.Drawing.Point(53, 3);
            this.hsbPinSlider.Maximum = 1;
            this.hsbPinSlider.Minimum = -1;
            this.hsbPinSlider.Name = "hsbPinSlider";
            this.hsbPinSlider.Size = new System.Drawing.Size(31, 19);
            this.hsbPinSlider.TabIndex = 56;
            this.hsbPinSlider.ValueChanged += new System.EventHandler(this.hsbPinSlider_ValueChanged);
            // 
            // panel_Digital
            // 
            this.panel_Digital.Controls.Add(this.pin_output3);
            this.panel_Digital.Controls.Add(this.pin_output2);
            this.panel_Digital.Controls.Add(this.pin_output1);
            this.panel_Digital.Controls.Add(this.pin_output0);
            this.panel_Digital.Controls.Add(this.pin_Input3);
            this.panel_Digital.Controls.Add(this.pin_Input2);
            this.panel_Digital.Controls.Add(this.pin_Input1);
            this.panel_Digital.Controls.Add(this.pin_Input0);
            this.panel_Digital.Controls.Add(this.lblPinNr3);
            this.panel_Digital.Controls.Add(this.lblPinNr2);
            this.panel_Digital.Controls.Add(this.lblPinNr1);
            this.panel_Digital.Controls.Add(this.lblPinNr0);
            this.panel_Digital.Controls.Add(this.label_in);
            this.panel_Digital.Controls.Add(this.label_out);
            this.panel_Digital.Location = new System.Drawing.Point(3, 25);
            this.panel_Digital.Name = "panel_Digital";
            this.panel_Digital.Size = new System.Drawing.Size(86, 44);
            this.panel_Digital.TabIndex = 27;
            this.panel_Digital.Visible = false;
            // 
            // pin_output3
            // 
            this.pin_output3.Location = new System.Drawing.Point(26, 29);
            this.pin_output3.Name = "pin_output3";
            this.pin_output3.Size = new System.Drawing.Size(9, 9);
            this.pin_output3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pin_output3.TabIndex = 67;
            this.pin_output3.TabStop = false;
            // 
            // pin_output2
            // 
            this.pin_output2.Location = new System.Drawing.Point(40, 29);
            this.pin_output2.Name = "pin_output2";
            this.pin_output2.Size = new System.Drawing.Size(9, 9);
            this.pin_output2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pin_output2.TabIndex = 66;
            this.pin_output2.TabStop = false;
            // 
            // pin_output1
            // 
            this.pin_output1.Location = new System.Drawing.Point(55, 29);
            this.pin_output1.Name = "pin_output1";
            this.pin_output1.Size = new System.Drawing.Size(9, 9);
            this.pin_output1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pin_output1.TabIndex = 65;
            this.pin_output1.TabStop = false;
            // 
            // pin_output0
            // 
            this.pin_output0.Location = new System.Drawing.Point(70, 29);
            this.pin_output0.Name = "pin_output0";
            this.pin_output0.Size = new System.Drawing.Size(9, 9);
            this.pin_output0.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pin_output0.TabIndex = 64;
            this.pin_output0.TabStop = false;
            // 
            // pin_Input3
            // 
            this.pin_Input3.Location = new System.Drawing.Point(26, 3);
            this.pin_Input3.Name = "pin_Input3";
            this.pin_Input3.Size = new System.Drawing.Size(9, 9);
            this.pin_Input3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pin_Input3.TabIndex = 63;
            this.pin_Input3.TabStop = false;
            // 
            // pin_Input2
            // 
            this.pin_Input2.Location = new System.Drawing.Point(40, 3);
            this.pin_Input2.Name = "pin_Input2";
            this.pin_Input2.Size = new System.Drawing.Size(9, 9);
            this.pin_Input2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pin_Input2.TabIndex = 62;
            this.pin_Input2.TabStop = false;
            // 
            // pin_Input1
            // 
            this.pin_Input1.Location = new System.Drawing.Point(55, 3);
            this.pin_Input1.Name = "pin_Input1";
            this.pin_Input1.Size = new System.Drawing.Size(9, 9);
            this.pin_Input1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pin_Input1.TabIndex = 61;
            this.pin_Input1.TabStop = false;
            // 
            // pin_Input0
            // 
            this.pin_Input0.Location = new System.Drawing.Point(70, 3);
            this.pin_Input0.Name = "pin_Input0";
            this.pin_Input0.Size = new System.Drawing.Size(9, 9);
            this.pin_Input0.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pin_Input0.TabIndex = 57;
            this.pin_Input0.TabStop = false;
            // 
            // lblPinNr3
            // 
            this.lblPinNr3.AutoSize = true;
            this.lblPinNr3.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPinNr3.Location = new System.Drawing.Point(26, 17);
            this.lblPinNr3.Name = "lblPinNr3";
            this.lblPinNr3.Size = new System.Drawing.Size(9, 9);
            this.lblPinNr3.TabIndex = 60;
            this.lblPinNr3.Text = "0";
            // 
            // lblPinNr2
            // 
            this.lblPinNr2.AutoSize = true;
            this.lblPinNr2.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPinNr2.Location = new System.Drawing.Point(41, 17);
            this.lblPinNr2.Name = "lblPinNr2";
            this.lblPinNr2.Size = new System.Drawing.Size(9, 9);
            this.lblPinNr2.TabIndex = 59;
            this.lblPinNr2.Text = "0";
            // 
            // lblPinNr1
            // 
            this.lblPinNr1.AutoSize = true;
            this.lblPinNr1.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPinNr1.Location = new System.Drawing.Point(56, 17);
            this.lblPinNr1.Name = "lblPinNr1";
            this.lblPinNr1.Size = new System.Drawing.Size(9, 9);
            this.lblPinNr1.TabIndex = 58;
            this.lblPinNr1.Text = "0";
            // 
            // lblPinNr0
            // 
            this.lblPinNr0.AutoSize = true;
            this.lblPinNr0.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPinNr0.Location = new System.Drawing.Point(72, 17);
            this.lblPinNr0.Name = "lblPinNr0";
            this.lblPinNr0.Size = new System.Drawing.Size(9, 9);
            this.lblPinNr0.TabIndex = 57;
            this.lblPinNr0.Text = "0";
            // 
            // label_in
            // 
            this.label_in.AutoSize = true;
            this.label_in.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_in.Location = new System.Drawing.Point(2, 2);
            this.label_in.Name = "label_in";
            this.label_in.Size = new System.Drawing.Size(18, 12);
            this.label_in.TabIndex = 39;
            this.label_in.Text = "IN:";
            // 
            // label_out
            // 
            this.label_out.AutoSize = true;
            this.label_out.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_out.Location = new System.Drawing.Point(0, 31);
            this.label_out.Name = "label_out";
            this.label_out.Size = new System.Drawing.Size(24, 9);
            this.label_out.TabIndex = 2;
            this.label_out.Text = "OUT:";
            // 
            // panel_Custom
            // 
            this.panel_Custom.BackColor = System.Drawing.Color.Transparent;
            this.panel_Custom.Controls.Add(this.label_custom);
            this.panel_Custom.Location = new System.Drawing.Point(217, 25);
            this.panel_Custom.Name = "panel_Custom";
            this.panel_Custom.Size = new System.Drawing.Size(86, 44);
            this.panel_Custom.TabIndex = 7;
            this.panel_Custom.Visible = false;
            // 
            // label_custom
            // 
            this.label_custom.Location = new System.Drawing.Point(15, 14);
            this.label_custom.Name = "label_custom";
            this.label_custom.Size = new System.Drawing.Size(41, 20);
            this.label_custom.TabIndex = 0;
            this.label_custom.Text = "#";
            this.label_custom.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel_Analog
            // 
            this.panel_Analog.Controls.Add(this.progressBar_Analog4);
            this.panel_Analog.Controls.Add(this.progressBar_Analog3);
            this.panel_Analog.Controls.Add(this.progressBar_Analog2);
            this.panel_Analog.Controls.Add(this.progressBar_Analog1);
            this.panel_Analog.Controls.Add(this.label_Analog4);
            this.panel_Analog.Controls.Add(this.label_Analog3);
            this.panel_Analog.Controls.Add(this.label_Analog2);
            this.panel_Analog.Controls.Add(this.label_Analog1);
            this.panel_Analog.Location = new System.Drawing.Point(97, 25);
            this.panel_Analog.Name = "panel_Analog";
            this.panel_Analog.Size = new System.Drawing.Size(86, 43);
            this.panel_Analog.TabIndex = 4;
            this.panel_Analog.Visible = false;
            // 
            // label_Analog4
            // 
            this.label_Analog4.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_Analog4.Location = new System.Drawing.Point(46, 30);
            this.label_Analog4.Name = "label_Analog4";
            this.label_Analog4.Size = new System.Drawing.Size(40, 12);
            this.label_Analog4.TabIndex = 11;
            this.label_Analog4.Text = "0";
            this.label_Analog4.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label_Analog3
            // 
            this.label_Analog3.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F);
            this.label_Analog3.Location = new System.Drawing.Point(46, 20);
            this.label_Analog3.Name = "label_Analog3";
            this.label_Analog3.Size = new System.Drawing.Size(40, 12);
            this.label_Analog3.TabIndex = 10;
            this.label_Analog3.Text = "0";
            this.label_Analog3.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label_Analog2
            // 
            this.label_Analog2.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_Analog2.Location = new System.Drawing.Point(46, 10);
            this.label_Analog2.Name = "label_Analog2";
            this.label_Analog2.Size = new System.Drawing.Size(40, 12);
            this.label_Analog2.TabIndex = 9;
            this.label_Analog2.Text = "0";
            this.label_Analog2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label_Analog1
            // 
            this.label_Analog1.BackColor = System.Drawing.Color.Transparent;
            this.label_Analog1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.label_Analog1.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_Analog1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label_Analog1.Location = new System.Drawing.Point(44, 0);
            this.label_Analog1.Name = "label_Analog1";
            this.label_Analog1.Size = new System.Drawing.Size(42, 12);
            this.label_Analog1.TabIndex = 8;
            this.label_Analog1.Text = "0";
            this.label_Analog1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // pictureBox_SlaveState
            // 
            this.pictureBox_SlaveState.Image = global::AsiExtensionCtrl.Properties.Resources.gray_big;
            this.pictureBox_SlaveState.Location = new System.Drawing.Point(3, 3);
            this.pictureBox_SlaveState.Name = "pictureBox_SlaveState";
            this.pictureBox_SlaveState.Size = new System.Drawing.Size(15, 15);
            this.pictureBox_SlaveState.TabIndex = 5;
            this.pictureBox_SlaveState.TabStop = false;
            this.pictureBox_SlaveState.Click += new System.EventHandler(this.SlaveAddress_Click);
            this.pictureBox_SlaveState.DoubleClick += new System.EventHandler(this.panel_Main_DoubleClick);
            this.pictureBox_SlaveState.MouseClick += new System.Windows.Forms.MouseEventHandler(this.panel_Main_MouseClick);
            this.pictureBox_SlaveState.MouseEnter += new System.EventHandler(this.panel_Main_MouseEnter);
            // 
            // toolTip1
            // 
            this.toolTip1.AutomaticDelay = 0;
            this.toolTip1.AutoPopDelay = 10000;
            this.toolTip1.InitialDelay = 0;
            this.toolTip1.ReshowDelay = 0;
            this.toolTip1.UseAnimation = false;
            this.toolTip1.UseFading = false;
            // 
            // label_SlaveAddress
            // 
            this.label_SlaveAddress.AutoSize = true;
            this.label_SlaveAddress.BackColor = System.Drawing.Color.Transparent;
            this.label_SlaveAddress.CopyTextToClipBoardOnDoubleClick = false;
            this.label_SlaveAddress.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_SlaveAddress.Location = new System.Drawing.Point(23, 3);
            this.label_SlaveAddress.Name = "label_SlaveAddress";
            this.label_SlaveAddress.Size = new System.Drawing.Size(15, 15);
            this.label_SlaveAddress.TabIndex = 58;
            this.label_SlaveAddress.Text = "0";
            this.label_SlaveAddress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label_SlaveAddress.Click += new System.EventHandler(this.cLabel1_Click);
            this.label_SlaveAddress.DoubleClick += new System.EventHandler(this.panel_Main_DoubleClick);
            this.label_SlaveAddress.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.panel_Main_MouseClick);
            this.label_SlaveAddress.MouseEnter += new System.EventHandler(this.panel_Main_MouseEnter);
            // 
            // progressBar_Analog4
            // 
            this.progressBar_Analog4.Location = new System.Drawing.Point(0, 30);
            this.progressBar_Analog4.Name = "progressBar_Analog4";
            this.progressBar_Analog4.Size = new System.Drawing.Size(44, 10);
            this.progressBar_Analog4.TabIndex = 58;
            // 
            // progressBar_Analog3
            // 
            this.progressBar_Analog3.Location = new System.Drawing.Point(0, 20);
            this.progressBar_Analog3.Name = "progressBar_Analog3";
            this.progressBar_Analog3.Size = new System.Drawing.Size(44, 10);
            this.progressBar_Analog3.TabIndex = 58;
            // 
            // progressBar_Analog2
            // 
            this.progressBar_Analog2.Location = new System.Drawing.Point(0, 10);
            this.progressBar_Analog2.Name = "progressBar_Analog2";
            this.progressBar_Analog2.Size = new System.Drawing.Size(44, 10);
            this.progressBar_Analog2.TabIndex = 58;
            // 
            // progressBar_Analog1
            // 
            this.progressBar_Analog1.Location = new System.Drawing.Point(0, 0);
            this.progressBar_Analog1.Name = "progressBar_Analog1";
            this.progressBar_Analog1.Size = new System.Drawing.Size(44, 10);
            this.progressBar_Analog1.TabIndex = 57;
            // 
            // SlaveProcessDataControl2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panel_Main);
            this.DoubleBuffered = true;
            this.Name = "SlaveProcessDataControl2";
            this.Size = new System.Drawing.Size(744, 360);
            this.VisibleChanged += new System.EventHandler(this.SlaveProcessDataControl2_VisibleChanged);
            this.panel_Main.ResumeLayout(false);
            this.panel_Main.PerformLayout();
            this.panel_Digital.ResumeLayout(false);
            this.panel_Digital.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pin_output3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pin_output2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pin_output1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pin_output0)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pin_Input3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pin_Input2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pin_Input1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pin_Input0)).EndInit();
            this.panel_Custom.ResumeLayout(false);
            this.panel_Analog.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_SlaveState)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}

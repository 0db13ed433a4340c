/*
 * Displays one slave as a compact tile: a state image, an address label and one of three panels
 * stacked in the same spot. The panels show digital pin lamps, analog bars, or a text description.
 * Property setters such as IoType, SlaveInfoData, M4Support and the page slider call refreshView,
 * which lays out the tile and uses the ID codes to pick the panel and the slider range. The host
 * pushes live values through the set*Value methods. These only store the value and raise a dirty
 * flag; refreshDigitalData and refreshAnalogData paint it later. Clicks on any child are re-raised
 * as this control's own events, and a double-click also raises OpenSlaveInfo with SlaveTag.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using System.Drawing;
using System.Security;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace AsiExtensionCtrl
{
    public partial class SlaveProcessDataControl2 : UserControl
    {
        //Obtain dpi settings.
        public enum DeviceCap
        {
            /// <summary>
            /// GDI GetDeviceCaps indices: VERTRES is the screen height as the process sees it,
            /// DESKTOPVERTRES the real height in pixels; getScalingFactor divides the second by the
            /// first.
            /// </summary>
            VERTRES = 10,
            DESKTOPVERTRES = 117
        }
        //define the type to send
        public delegate void openSlaveInfoEventHandler(object sender, int slaveTag);
        /// <summary>
        /// Add and remove lock on the instance, so handlers can be attached from other threads
        /// without losing updates to openSlaveInfo.
        /// </summary>
        public event openSlaveInfoEventHandler OpenSlaveInfo
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { openSlaveInfo += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { openSlaveInfo -= value; }
        }
        /// <summary>
        /// Backing delegate for OpenSlaveInfo, invoked from panel_Main_DoubleClick with this
        /// control and SlaveTag.
        /// </summary>
        openSlaveInfoEventHandler openSlaveInfo;
        
        /// <summary>
        /// Picks the big state image in ShowStateColor. DETECTED uses the same gray image as GRAY.
        /// Only the first four values have small pin images in ShowStateColorEx.
        /// </summary>
        public enum StateColors
        {
            GRAY,
            GREEN,
            RED,
            YELLOW,
            YELLOW_HATCHING,
            BLUE,
            GREEN_YELLOW,
            BLUE_YELLOW,
            DETECTED
        }
        StateColors SlaveStateColor;
        StateColors[] InputStateColor;
        StateColors[] OutputStateColor;
        
        /// <summary>
        /// HIDE has value 0, so _ioType starts as HIDE until the constructor sets NOTYPE.
        /// </summary>
        public enum IO_Type
        {
            HIDE,
            NOTYPE,
            DIGITAL,                // Until .5 H is equal to digital
            ANALOG_IN,
            ANALOG_OUT,             // Always have the new analog types here
        }

        /// <summary>
        /// Drives refreshView's layout choice and, for the analog types, which value array
        /// refreshValues shows; changed through IoType.
        /// </summary>
        IO_Type _ioType;

        /// <summary>
        /// Clamp range shared by all four analog bars. MinAnalogValue and MaxAnalogValue keep
        /// minimum below maximum by rejecting values that would cross.
        /// </summary>
        int _AnalogMinimum;
        int _AnalogMaximum;
        /// <summary>
        /// ID codes that select the panel in refreshView, build the label_custom text, and choose
        /// how refreshValues decodes values.
        /// </summary>
        SlaveData.SlaveIDCode mySlaveIDCode;
        /// <summary>
        /// Passed to OpenSlaveInfo handlers and compared with ASiDataExchange.ASI_SLAVE_RANGE_A in
        /// refreshView to choose between digital and analog display.
        /// </summary>
        int _slaveTag;
        bool _hexView = true;
        /// <summary>
        /// Input pin flags, 15 after the constructor. Slider page n shows flags 4n to 4n+3 on the
        /// four input lamps.
        /// </summary>
        bool[] _InputPins;
        /// <summary>
        /// Read by checkM4Support_View: 0 shows "M4-Support inactive", -1 shows "No M4-Support",
        /// and any other value lets the extended views through.
        /// </summary>
        int _M4Support;
        bool[] _OutputPins;

        /// <summary>
        /// Dirty flags set by the value setters and cleared once refreshDigitalData or
        /// refreshAnalogData repaints, so unchanged values cost no repaint.
        /// </summary>
        bool m_NeedDigitalRefresh;
        bool m_NeedAnalogRefresh;
        bool _isPlacebo;

        bool m_EasyMode = true;
        bool m_PeripheralFault;
        bool m_SettingsModified;
        bool m_ProjectedAsStartup;
        bool m_isProjected;
        /// <summary>
        /// Four analog words per direction, indexed 0 to 3 by setAnalogInputValue and
        /// setAnalogOutputValue and read by refreshValues.
        /// </summary>
        int[] _analogInputValues;
        int[] _analogOutputValues;
        bool m_IsAnalogSlave;

        // For reducing DPC
        bool oldVisibleState = false;

        
        //Only converting from 96 to 120 or 150 dpi??
        //Might be a bit buggy for people with not these settings...
        [DllImport("gdi32.dll")]
        static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

        /// <summary>
        /// Returns the real-to-reported screen height ratio. For example, a 1080-line screen
        /// reported to the process as 864 lines gives 1080 / 864 = 1.25.
        /// </summary>
        [System.Security.Permissions.EnvironmentPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Unrestricted = true)]
        private float getScalingFactor()
        {
            // A Graphics from the null window handle gives a device context for the whole screen,
            // which GetDeviceCaps needs.
            Graphics g = System.Drawing.Graphics.FromHwnd(IntPtr.Zero);
            IntPtr desktop = g.GetHdc();
            int LogicalScreenHeight = GetDeviceCaps(desktop, (int)DeviceCap.VERTRES);
            int PhysicalScreenHeight = GetDeviceCaps(desktop, (int)DeviceCap.DESKTOPVERTRES);
            // The DC is handed back before the Graphics is disposed, because GetHdc keeps it
            // locked until ReleaseHdc is called.
            g.ReleaseHdc(desktop);
            g.Dispose();
            return (float)PhysicalScreenHeight / (float)LogicalScreenHeight;
        }

        /// <summary>
        /// Builds the child controls, then stacks the three content panels at the same place and
        /// routes every child's clicks to this control.
        /// </summary>
        public SlaveProcessDataControl2()
        {
            InitializeComponent();

            // _ioType still holds its default HIDE here, so this assignment counts as a change and
            // runs refreshView once. That first pass takes the NOTYPE path, which shows "No slave
            // detected".
            IoType = IO_Type.NOTYPE;

            InputStateColor = new StateColors[4];
            OutputStateColor = new StateColors[4];

   

            // Moves the three panels into one spot at the left of panel_Main, replacing the
            // side-by-side designer positions. selectPanel then shows only one of them at a time.
            panel_Custom.Parent = panel_Main;
            panel_Digital.Parent = panel_Main;
            panel_Analog.Parent = panel_Main;
            panel_Digital.Top = 27;
            panel_Analog.Top = 22;
            panel_Custom.Top = 22;
            panel_Digital.Left = 0;
            panel_Analog.Left = 0;
            panel_Custom.Left = 0;
            label_custom.Parent = panel_Custom;
            label_custom.Dock = DockStyle.Fill;
            //Initialize
            Array.Resize(ref _InputPins, 15);
            // Both pin arrays get 15 flags, covering slider pages 0 to 2 (indices 0 to 11) with
            // room to spare.
            Array.Resize(ref _OutputPins, 15);
            // Analog arrays hold four words, one per bar.
            Array.Resize(ref _analogInputValues, 4);
            Array.Resize(ref _analogOutputValues, 4);

            // Both flags start raised so the first refreshDigitalData or refreshAnalogData call
            // paints even without forcing.
            m_NeedDigitalRefresh = true;
            m_NeedAnalogRefresh = true;
            

            // Child controls would otherwise swallow clicks. Each of them forwards Click and
            // DoubleClick to this control, so the host sees one source.
            panel_Digital.DoubleClick += new System.EventHandler(panel_Main_DoubleClick);
            panel_Analog.DoubleClick += new System.EventHandler(panel_Main_DoubleClick);
            panel_Custom.DoubleClick += new System.EventHandler(panel_Main_DoubleClick);
            label_custom.DoubleClick += new System.EventHandler(panel_Main_DoubleClick);
            label_Analog1.DoubleClick += new System.EventHandler(panel_Main_DoubleClick);
            label_Analog2.DoubleClick += new System.EventHandler(panel_Main_DoubleClick);
            label_Analog3.DoubleClick += new System.EventHandler(panel_Main_DoubleClick);
            label_Analog4.DoubleClick += new System.EventHandler(panel_Main_DoubleClick);
            progressBar_Analog1.DoubleClick += new System.EventHandler(panel_Main_DoubleClick);
            progressBar_Analog2.DoubleClick += new System.EventHandler(panel_Main_DoubleClick);
            progressBar_Analog3.DoubleClick += new System.EventHandler(panel_Main_DoubleClick);
            progressBar_Analog4.DoubleClick += new System.EventHandler(panel_Main_DoubleClick);
            pin_Input0.DoubleClick += new System.EventHandler(panel_Main_DoubleClick);
            pin_Input3.DoubleClick += new System.EventHandler(panel_Main_DoubleClick);
            pin_Input1.DoubleClick += new System.EventHandler(panel_Main_DoubleClick);
            pin_Input2.DoubleClick += new System.EventHandler(panel_Main_DoubleClick);
            pin_output0.DoubleClick += new System.EventHandler(panel_Main_DoubleClick);
            pin_output1.DoubleClick += new System.EventHandler(panel_Main_DoubleClick);
            pin_output2.DoubleClick += new System.EventHandler(panel_Main_DoubleClick);
            pin_output3.DoubleClick += new System.EventHandler(panel_Main_DoubleClick);
            label_in.DoubleClick += new System.EventHandler(panel_Main_DoubleClick);
            label_out.DoubleClick += new System.EventHandler(panel_Main_DoubleClick);
            panel_Digital.Click += new System.EventHandler(this.SlaveAddress_Click);
            panel_Analog.Click += new System.EventHandler(this.SlaveAddress_Click);
            panel_Custom.Click += new System.EventHandler(this.SlaveAddress_Click);
            label_custom.Click += new System.EventHandler(this.SlaveAddress_Click);
            label_Analog1.Click += new System.EventHandler(this.SlaveAddress_Click);
            label_Analog2.Click += new System.EventHandler(this.SlaveAddress_Click);
            label_Analog3.Click += new System.EventHandler(this.SlaveAddress_Click);
            label_Analog4.Click += new System.EventHandler(this.SlaveAddress_Click);
            progressBar_Analog1.Click += new System.EventHandler(this.SlaveAddress_Click);
            progressBar_Analog2.Click += new System.EventHandler(this.SlaveAddress_Click);
            progressBar_Analog3.Click += new System.EventHandler(this.SlaveAddress_Click);
            progressBar_Analog4.Click += new System.EventHandler(this.SlaveAddress_Click);
            pin_Input0.Click += new System.EventHandler(this.SlaveAddress_Click);
            pin_Input3.Click += new System.EventHandler(this.SlaveAddress_Click);
            pin_Input1.Click += new System.EventHandler(this.SlaveAddress_Click);
            pin_Input2.Click += new System.EventHandler(this.SlaveAddress_Click);
            pin_output0.Click += new System.EventHandler(this.SlaveAddress_Click);
            pin_output1.Click += new System.EventHandler(this.SlaveAddress_Click);
            pin_output2.Click += new System.EventHandler(this.SlaveAddress_Click);
            pin_output3.Click += new System.EventHandler(this.SlaveAddress_Click);
            label_in.Click += new System.EventHandler(this.SlaveAddress_Click);
            label_out.Click += new System.EventHandler(this.SlaveAddress_Click);


        }

        protected override void SetVisibleCore(bool value)
        {
            // Setting the same visibility again is skipped, so no VisibleChanged refresh is
            // triggered for it. Under a hidden parent Visible reads false whatever the control's
            // own state, so there the request is always passed on.
            if (this.Visible == value && (Parent == null || Parent.Visible))
                return;

            base.SetVisibleCore(value);
        }

        /// <summary>
        /// Repeats of the same value are ignored; a real change re-runs refreshView.
        /// </summary>
        public bool SettingsModified
        {
            get { return m_SettingsModified; }
            set
            {
                if (m_SettingsModified == value)
                    return;
                m_SettingsModified = value;
                refreshView();
            }
        }

        public bool EasyMode
        {
            get { return m_EasyMode; }
            set
            {
                if (value == m_EasyMode)
                    return;
                m_EasyMode = value;
            }
        }

        /// <summary>
        /// On change, SetSlaveAddrText switches the address font between bold and bold italic.
        /// </summary>
        public bool IsProjected
        {
            get { return m_isProjected; }
            set
            {
                if (m_isProjected == value)
                    return;

                m_isProjected = value;
                SetSlaveAddrText();
            }
        }

        /// <summary>
        /// Clearing this also clears IsProjected, so a slave that is no longer projected at startup
        /// loses the italic address as well.
        /// </summary>
        public bool IsProjectedAsStartup
        {
            get { return m_ProjectedAsStartup; }
            set
            {
                if (m_ProjectedAsStartup == value)
                    return;

                m_ProjectedAsStartup = value;
                if( value == false )
                    IsProjected = false;
            }
        }

        /// <summary>
        /// Assigning the label's own text back to SlaveAddrText only recolors it: that setter sets
        /// the color before its equal-text early return. Note that while IoType is NOTYPE,
        /// refreshView sets this back to false, so a fault set in that state does not stay.
        /// </summary>
        public bool PeripheralFault
        {
            get { return m_PeripheralFault; }
            set
            {
                if (m_PeripheralFault != value)
                {
                    m_PeripheralFault = value;
                    SlaveAddrText = label_SlaveAddress.Text;
                    refreshView();
                }
            }
        }

        /// <summary>
        /// Plain flag with no side effects. refreshView overwrites it on most of its paths.
        /// </summary>
        public bool IsAnalogSlave
        {
            get { return m_IsAnalogSlave; }
            set
            {
                m_IsAnalogSlave = value;
            }
        }

        /// <summary>
        /// Set true by refreshView only for the three ID triples it treats as CTT2, and reset to
        /// false when that else branch starts; other branches leave it unchanged.
        /// </summary>
        public bool isCTT2Slave
        {
            get;
            set;
        }

        /// <summary>
        /// Re-runs refreshView on every assignment, changed or not. When true, refreshView only
        /// moves the state image and label up and stops.
        /// </summary>
        public bool isPlacebo
        {
            get { return _isPlacebo; }
            set
            {
                _isPlacebo = value;
                refreshView();
            }
        }

        public int SlaveTag
        {
            get { return _slaveTag; }
            set
            {
                _slaveTag = value;
            }
        }

        /// <summary>
        /// Maps SlaveStateColor to a shared big bitmap for the state image; DETECTED reuses the
        /// gray image.
        /// </summary>
        void ShowStateColor()
        {
            switch (SlaveStateColor)
            {
                case StateColors.GRAY:
                    pictureBox_SlaveState.Image = SharedImages.getBitmap("gray_big");
                    break;
                case StateColors.GREEN:
                    pictureBox_SlaveState.Image = SharedImages.getBitmap("green_big");
                    break;
                case StateColors.RED:
                    pictureBox_SlaveState.Image = SharedImages.getBitmap("red_big");
                    break;
                case StateColors.YELLOW:
                    pictureBox_SlaveState.Image = SharedImages.getBitmap("yellow_big");
                    break;
                case StateColors.YELLOW_HATCHING:
                    pictureBox_SlaveState.Image = SharedImages.getBitmap("yellow_big_hatching");
                    break;
                case StateColors.BLUE:
                    pictureBox_SlaveState.Image = SharedImages.getBitmap("blue_big4");
                    break;
                case StateColors.GREEN_YELLOW:
                    pictureBox_SlaveState.Image = SharedImages.getBitmap("green_yellow2");
                    break;
                case StateColors.BLUE_YELLOW:
                    pictureBox_SlaveState.Image = SharedImages.getBitmap("blue_yellow2");
                    break;
                case StateColors.DETECTED:
                    pictureBox_SlaveState.Image = SharedImages.getBitmap("gray_big");
                    break;
            }
        }

        /// <summary>
        /// Changes only the style of the address label, never its text. The font is bold italic
        /// when projected and plain bold otherwise, and the color is red on a peripheral fault and
        /// black otherwise.
        /// </summary>
        void SetSlaveAddrText()
        {
            Font NewLabelFont;
            if (IsProjected)
                NewLabelFont = new Font(label_SlaveAddress.Font, FontStyle.Bold | FontStyle.Italic);
            else
                NewLabelFont = new Font(label_SlaveAddress.Font, FontStyle.Bold);

            label_SlaveAddress.Font = NewLabelFont;

            if (PeripheralFault)
                label_SlaveAddress.ForeColor = Color.Red;
            else
                label_SlaveAddress.ForeColor = Color.Black;



        }

        /// <summary>
        /// Same value as the SlaveAddrText getter.
        /// </summary>
        public string getSlaveAddrText()
        {
            return label_SlaveAddress.Text;
        }

        /// <summary>
        /// Sets a small lamp image on the given PictureBox for GRAY, GREEN, RED or YELLOW; any
        /// other color leaves the image as it was.
        /// </summary>
        void ShowStateColorEx(StateColors SColor, ref PictureBox PB)
        {
            switch (SColor)
            {
                case StateColors.GRAY:
                    PB.Image = SharedImages.getBitmap("gray_small");
                    break;
                case StateColors.GREEN:
                    PB.Image = SharedImages.getBitmap("green_small");
                    break;
                case StateColors.RED:
                    PB.Image = SharedImages.getBitmap("red_small");
                    break;
                case StateColors.YELLOW:
                    PB.Image = SharedImages.getBitmap("yellow_small");
                    break;
            }
        }
        
        /// <summary>
        /// Reads from panel_Main because it fills the whole control, and writes to the controls
        /// that would otherwise show a different background.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return this.panel_Main.BackColor;
            }
            set
            {
                // The comparison is with panel_Main rather than the base color, so the two can
                // differ only if something else changes panel_Main.
                if (value == this.panel_Main.BackColor)
                    return;
                base.BackColor = value;
                this.panel_Main.BackColor = value;
                this.label_SlaveAddress.BackColor = value;
                this.panel_Custom.BackColor = value;

                this.Refresh();
            }
        }

        /// <summary>
        /// A change re-runs refreshView, because checkM4Support_View gates the extended slave views
        /// on this value.
        /// </summary>
        public int M4Support
        {
            get { return _M4Support; }
            set
            {
                if (_M4Support != value)
                {
                    _M4Support = value;
                    refreshView();
                }

            }


        }

        /// <summary>
        /// A change updates the big state image and reapplies the address font and color; repeated
        /// equal states do nothing.
        /// </summary>
        public StateColors SlaveState
        {
            get { return SlaveStateColor; }
            set
            {
                if (SlaveStateColor != value)  // avoid lots of the same [online scanning display]
                {
                    SlaveStateColor = value;
                    ShowStateColor();
                    SetSlaveAddrText();
                }
            }
        }

        /// <summary>
        /// The color is reapplied before the equality check, so assigning the current text still
        /// refreshes the fault color.
        /// </summary>
        public string SlaveAddrText
        {
            get
            {
                return label_SlaveAddress.Text;
            }
            set
            {
                if (PeripheralFault)
                    this.label_SlaveAddress.ForeColor = Color.Red;
                else
                    label_SlaveAddress.ForeColor = Color.Black;


                if( label_SlaveAddress.Text == value )
                    return;

                label_SlaveAddress.Text = value;
            }
        }

        /// <summary>
        /// A new ID code set re-lays out the tile inside SuspendLayout/ResumeLayout, so the many
        /// position and visibility changes are applied in one layout pass.
        /// </summary>
        public SlaveData.SlaveIDCode SlaveInfoData
        {
            get { return mySlaveIDCode; }
            set
            {

                if (mySlaveIDCode == value)
                    return;

                mySlaveIDCode = value;
                this.SuspendLayout();
                refreshView();
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Switching the number format forces both refreshes, because the labels keep text in the
        /// old format until they are rewritten.
        /// </summary>
        public bool HexView
        {
            get { return _hexView; }
            set 
            {
                if (value != _hexView)
                {
                    _hexView = value;
                    refreshAnalogData(true);
                    refreshDigitalData(true);
                }
            }
        }
        /// <summary>
        /// Hex output is upper case with a 0x prefix: 255 gives "0xFF", and -1 gives "0xFFFFFFFF"
        /// because negative ints format as two's complement.
        /// </summary>
        void setDecHexText(Control lblControl, int value)
        {
            if (_hexView == true)
            {
                lblControl.Text = "0x" + value.ToString("X");
            }
            else
            {
                lblControl.Text = value.ToString();
            }
        }

        /// <summary>
        /// Hides all three panels and then shows one. The text panel is shown when the slider sits
        /// on page -1, the slider is hidden, or no panel is given; otherwise the given control is
        /// shown.
        /// </summary>
        void selectPanel(Control cPanel)
        {
            panel_Digital.Visible = false;
            panel_Analog.Visible = false;
            panel_Custom.Visible = false;
            // When checkM4Support_View passes label_custom, it has just hidden the slider, so this
            // first branch shows panel_Custom.
            if ((hsbPinSlider.Value < 0) || (hsbPinSlider.Visible == false) || (null == cPanel))
            {
                panel_Custom.Visible = true;
                panel_Custom.Refresh();
            }
            else if (null != cPanel)
            {
                cPanel.Visible = true;
                cPanel.Refresh();
            }
        }

        /// <summary>
        /// Lays out the tile and chooses the visible panel and slider range from _ioType, the ID
        /// codes, SlaveTag, M4Support and the slider value. It is re-entered from many setters and
        /// from the slider handler, so each path must leave a complete view.
        /// </summary>
        void refreshView()
        {

            // Collapsed tile: only the state image and address, at 52 by 22 pixels, with no panel
            // logic.
            if (_ioType == IO_Type.HIDE)
            {
                this.Size = new System.Drawing.Size(52, 22);
                pictureBox_SlaveState.Location = new System.Drawing.Point(3, 3);
                label_SlaveAddress.Location = new System.Drawing.Point(17, 2);
                IsAnalogSlave = false;
                return;
            }
            // Placebo tiles keep their current size and panel; only the image and label shift up.
            if (isPlacebo)
            {
                pictureBox_SlaveState.Top = 1;
                label_SlaveAddress.Top = 0;
                IsAnalogSlave = false;
                return;
            }

            pictureBox_SlaveState.Top = 3;
            label_SlaveAddress.Top = 3;
            // With the image at x 3 and 15 pixels wide, the address label starts at 3 + 15 + 2 =
            // 20.
            label_SlaveAddress.Left = pictureBox_SlaveState.Left + pictureBox_SlaveState.Width + 2;
            // Makes sure the address label sits on panel_Main.
            label_SlaveAddress.Parent = panel_Main;

            // Base description in hex, for example IOConfig 7, ID 10, ext ID2 5 and ext ID1 15
            // gives "S-7.A.5 (F)". Later branches either append lines to it or replace it.
            label_custom.Text = "S-" + mySlaveIDCode.sIOConfig.ToString("X") + "." + mySlaveIDCode.sIdCode.ToString("X") + "." + mySlaveIDCode.sExtIdCode2.ToString("X") + " (" +mySlaveIDCode.sExtIdCode1.ToString("X")+")";
           
            // Page 0 always numbers the pins 0 to 3. Other pages keep their labels unless the ext
            // ID2 10 branch renumbers them.
            if (hsbPinSlider.Value == 0)
            {
                lblPinNr0.Text = "0";
                lblPinNr1.Text = "1";
                lblPinNr2.Text = "2";
                lblPinNr3.Text = "3";
            }
            // Stacks the analog labels 1 pixel apart; with the designer's 12-pixel labels their
            // tops are 0, 13, 26 and 39.
            label_Analog2.Top = label_Analog1.Top + label_Analog1.Height + 1;
            label_Analog3.Top = label_Analog2.Top + label_Analog2.Height + 1;
            label_Analog4.Top = label_Analog3.Top + label_Analog3.Height + 1;

            // Each bar takes its label's height and is stacked the same way, so bar n lines up
            // with label n.
            progressBar_Analog1.Height = label_Analog1.Height;
            progressBar_Analog2.Top = progressBar_Analog1.Top + progressBar_Analog1.Height + 1;
            progressBar_Analog2.Height = label_Analog2.Height;
            progressBar_Analog3.Top = progressBar_Analog2.Top + progressBar_Analog2.Height + 1;
            progressBar_Analog3.Height = label_Analog3.Height;
            progressBar_Analog4.Top = progressBar_Analog3.Top + progressBar_Analog3.Height + 1;
            progressBar_Analog4.Height = label_Analog4.Height;

            // With 12-pixel rows: 39 + 12 + 1 = 52.
            panel_Analog.Height = progressBar_Analog4.Top + progressBar_Analog4.Height + 1;
   
            lblPinNr0.Left = pin_Input0.Left;
            // Centres the number row between the lamp rows: 29 + (3 - 29) / 2 = 29 - 13 = 16 with
            // the designer positions.
            lblPinNr0.Top = pin_output0.Top + ((pin_Input0.Top - pin_output0.Top) / 2);
            lblPinNr1.Left = pin_Input1.Left;
            lblPinNr1.Top = lblPinNr0.Top;
            lblPinNr2.Left = pin_Input2.Left;
            lblPinNr2.Top = lblPinNr0.Top;
            lblPinNr3.Left = pin_Input3.Left;
            lblPinNr3.Top = lblPinNr0.Top;

            

            // Raises each caption by half a lamp height: 3 - 9 / 2 = -1 for IN and 29 - 4 = 25 for
            // OUT with 9-pixel lamps.
            label_in.Top = pin_Input0.Top - (pin_Input0.Height/2);
            label_out.Top = pin_output0.Top - (pin_output0.Height/2);
           
            

            // Width ends 4 pixels past the slider (53 + 31 + 4 = 88) and height ends at the analog
            // panel's bottom (22 + 52 = 74), so all three panels fit in the same tile.
            this.Size = new System.Drawing.Size(hsbPinSlider.Left + hsbPinSlider.Width + 4, panel_Analog.Top + panel_Analog.Height);
            pictureBox_SlaveState.Location = new System.Drawing.Point(3, 3);

            // No slave: only the text panel, with a fixed message replacing the ID description.
            if (_ioType == IO_Type.NOTYPE)
            {
                hsbPinSlider.Maximum = 1;

                if (panel_Custom.Visible == false)
                    selectPanel(panel_Custom);
                label_custom.Visible = true;
                label_custom.Text = "No slave detected";
                // Assigning through the property calls refreshView again when a fault was set.
                // That nested pass returns here with the flag already false.
                PeripheralFault = false;
                IsAnalogSlave = false;
            }
            else
            {
                // Restores the lamps for pins 2 and 3 and the slider, which the CTT2 branch and
                // checkM4Support_View may have hidden on an earlier pass.
                hsbPinSlider.Visible = true;
                pin_Input2.Visible = true;
                pin_Input3.Visible = true;
                lblPinNr2.Visible = true;
                lblPinNr3.Visible = true;
                pin_output2.Visible = true;
                pin_output3.Visible = true;
                // Outer split: IOConfig above 6 with ID below 5, or the single triple 7.A.E, takes
                // the plain digital/analog handling; everything else goes to the extended checks
                // below.
                if ((mySlaveIDCode.sIOConfig > 6) && (mySlaveIDCode.sIdCode < 5) || ((mySlaveIDCode.sIOConfig == 7) && (mySlaveIDCode.sIdCode == 10) && (mySlaveIDCode.sExtIdCode2 == 14)))
                {
                    // Triple 7.4.0 is always shown as digital, whatever IoType says.
                    if ((mySlaveIDCode.sIOConfig == 7) && (mySlaveIDCode.sIdCode == 4) && (mySlaveIDCode.sExtIdCode2 == 0))
                    {
                        hsbPinSlider.Maximum = 1;
                        if (panel_Digital.Visible == false)
                            selectPanel(panel_Digital);
                        IsAnalogSlave = false;

                    }
                    else
                    {
                        // Digital IO type, or a tag above ASI_SLAVE_RANGE_A, gives the digital
                        // panel with a single page.
                        if (_ioType == SlaveProcessDataControl2.IO_Type.DIGITAL || SlaveTag > ASiDataExchange.ASI_SLAVE_RANGE_A) // for CTT2 seem to have TAG < 32
                        {
                            hsbPinSlider.Maximum = 1;
                            if (panel_Digital.Visible == false)
                                selectPanel(panel_Digital);
                            IsAnalogSlave = false;
                        }
                        else  if (IoType == SlaveProcessDataControl2.IO_Type.ANALOG_IN || IoType == SlaveProcessDataControl2.IO_Type.ANALOG_OUT)
                        {

                            // Analog display needs a tag below ASI_SLAVE_RANGE_A; a tag equal to
                            // it leaves the panels as they were.
                            if (SlaveTag < ASiDataExchange.ASI_SLAVE_RANGE_A) //for CTT2 seem to have TAG < 32
                            {
                                IsAnalogSlave = true;
                                // Bit value 4 of ext ID2 labels the slave Analog, otherwise
                                // Custom.
                                uint temp = mySlaveIDCode.sExtIdCode2 & 4u;
                                if (temp == 4u)
                                    label_custom.Text += "\n(Analog)";
                                else
                                    label_custom.Text += "\n(Custom)";

                                // Bit value 8 labels the slave Input, otherwise Output.
                                temp = mySlaveIDCode.sExtIdCode2 & 8u;             // Input or output values
                                if (temp == 8u)
                                    label_custom.Text += "\n(Input)";
                                else
                                    label_custom.Text += "\n(Output)";
                                // The low two bits give the channel count shown: 0 shows one bar,
                                // 1 shows two, 2 or 3 show all four.
                                temp = mySlaveIDCode.sExtIdCode2 & 3u;


                                progressBar_Analog1.Visible = true;
                                label_Analog1.Visible = true;
                                progressBar_Analog3.Visible = false;
                                label_Analog3.Visible = false;
                                progressBar_Analog4.Visible = false;
                                label_Analog4.Visible = false;
                                progressBar_Analog2.Visible = false;
                                label_Analog2.Visible = false;
                                if (temp == 1u)
                                {
                                    progressBar_Analog2.Visible = true;
                                    label_Analog2.Visible = true;
                                }
                                else if ((temp == 2u) || (temp == 3u))
                                {
                                    progressBar_Analog3.Visible = true;
                                    label_Analog3.Visible = true;
                                    progressBar_Analog4.Visible = true;
                                    label_Analog4.Visible = true;
                                    progressBar_Analog2.Visible = true;
                                    label_Analog2.Visible = true;
                                }


                                // Drops the last character of an address containing "A", for
                                // example "5A" becomes "5".
                                if( label_SlaveAddress.Text.Contains("A") )
                                    label_SlaveAddress.Text = label_SlaveAddress.Text.Remove(label_SlaveAddress.Text.Length -1).ToString();

                                hsbPinSlider.Visible = true;
                                if (panel_Analog.Visible == false)
                                    selectPanel(panel_Analog);
                                hsbPinSlider.Maximum = 1;
                            }
                        }

                    }

                }
                else
                {
                    // Cleared first so only the three triples below mark the slave as CTT2.
                    isCTT2Slave = false;
                    // The three ID triples 7.5.5, 7.A.5 and B.A.5, also checked in refreshValues,
                    // get the paged view: digital, analog in, analog out.
                    if ( ((mySlaveIDCode.sIOConfig == 7) && (mySlaveIDCode.sIdCode == 5) && (mySlaveIDCode.sExtIdCode2 == 5))
                        || ((mySlaveIDCode.sIOConfig == 7) && (mySlaveIDCode.sIdCode == 10) && (mySlaveIDCode.sExtIdCode2 == 5))
                        || ((mySlaveIDCode.sIOConfig == 11) && (mySlaveIDCode.sIdCode == 10) && (mySlaveIDCode.sExtIdCode2 == 5)) )
                    {

                        isCTT2Slave = true;

                        // Without M4 support the text panel is shown instead and this pass stops
                        // here.
                        if (checkM4Support_View() == false)
                            return;
                        IsAnalogSlave = true;
                        ShowStateColor();
                        // With LargeChange 2, the slider arrows reach Maximum - 1, so a Maximum of
                        // 3 allows pages -1 to 2.
                        hsbPinSlider.Maximum = 3;
                        hsbPinSlider.Visible = true;
                        // Page 0 shows the digital lamps.
                        if (hsbPinSlider.Value == 0)
                        {
                            if (panel_Digital.Visible == false)
                                selectPanel(panel_Digital);
                        }
                        else if (hsbPinSlider.Value == 1)
                        {

                            // Page 1 shows the analog panel; refreshValues fills it from the input
                            // words in green.
                            if (panel_Analog.Visible == false)
                                selectPanel(panel_Analog);
                            m_NeedAnalogRefresh = true;
                            refreshValues();
                        }
                        else if (hsbPinSlider.Value == 2)
                        {
                            // Page 2 shows the same panel filled from the output words in orange.
                            if (panel_Analog.Visible == false)
                                selectPanel(panel_Analog);
                            m_NeedAnalogRefresh = true;
                            refreshValues();
                        }
                        // Only pins 0 and 1 are shown on this slave's digital page.
                        pin_Input2.Visible = false;
                        pin_Input3.Visible = false;
                        lblPinNr2.Visible = false;
                        lblPinNr3.Visible = false;
                        pin_output2.Visible = false;
                        pin_output3.Visible = false;
                    }
                    else if (((mySlaveIDCode.sIOConfig == 7) && (mySlaveIDCode.sIdCode == 10) && (mySlaveIDCode.sExtIdCode2 == 7))
                        || ((mySlaveIDCode.sIOConfig == 7) && (mySlaveIDCode.sIdCode == 10) && (mySlaveIDCode.sExtIdCode2 == 10)))
                    {
                        // For 7.A.7 and 7.A.A the M4 check gates a digital view.
                        if (checkM4Support_View() == false)
                            return;
                        ShowStateColor();
                        IsAnalogSlave = false;
                        // 7.A.7 uses one page of four pins.
                        if (mySlaveIDCode.sExtIdCode2 == 7)
                        {
                            hsbPinSlider.Maximum = 1;
                            if (panel_Digital.Visible == false)
                                selectPanel(panel_Digital);
                        }
                        else if (mySlaveIDCode.sExtIdCode2 == 10)
                        {
                            if (panel_Digital.Visible == false)
                                selectPanel(panel_Digital);
                            // Maximum 2 lets the arrows reach page 1, giving two pages of four. On
                            // page 1 the numbers read 4 to 7 (1 * 4 + 0 to 3).
                            hsbPinSlider.Maximum = 2;
                            lblPinNr0.Text = (hsbPinSlider.Value * 4).ToString();
                            lblPinNr1.Text = (hsbPinSlider.Value * 4 + 1).ToString();
                            lblPinNr2.Text = (hsbPinSlider.Value * 4 + 2).ToString();
                            lblPinNr3.Text = (hsbPinSlider.Value * 4 + 3).ToString();
                        }
                    }
                    else if ((mySlaveIDCode.sIOConfig == 7) && (mySlaveIDCode.sIdCode == 10) && (mySlaveIDCode.sExtIdCode2 == 8))
                    {
                        // 7.A.8 shows the digital panel and puts a fixed name in the description,
                        // which is only visible on page -1.
                        if (checkM4Support_View() == false)
                            return;
                        ShowStateColor();
                        IsAnalogSlave = false;
                        hsbPinSlider.Maximum = 1;
                        if (panel_Digital.Visible == false)
                            selectPanel(panel_Digital);
                        label_custom.Visible = true;
                        label_custom.Text = "S7.A.8-Slave";
                    }
                    else if ((mySlaveIDCode.sIOConfig == 7) && (mySlaveIDCode.sIdCode == 10) && (mySlaveIDCode.sExtIdCode2 == 9))
                    {
                        // 7.A.9 is handled the same way as 7.A.8, with its own fixed name.
                        if (checkM4Support_View() == false)
                            return;
                        IsAnalogSlave = false;
                        ShowStateColor();
                        hsbPinSlider.Maximum = 1;
                        if (panel_Digital.Visible == false)
                            selectPanel(panel_Digital);
                        label_custom.Visible = true;
                        label_custom.Text = "S7.A.9-Slave";
                    }
                    else if ((mySlaveIDCode.sIOConfig == 6) && (mySlaveIDCode.sIdCode == 0))
                    {
                        // IOConfig 6 with ID 0: ext ID2 names the data format, and only codes 10
                        // to 12 are shown as analog.
                        if (checkM4Support_View() == false)
                            return;
                        ShowStateColor();
                        bool IsAnalog = false;
                        switch (mySlaveIDCode.sExtIdCode2)
                        {
                            case 2:
                                label_custom.Text += "\n(8 Bit transparent)";
                                break;
                            case 3:
                                label_custom.Text += "\n(12 Bit transparent)";
                                break;
                            case 4:
                                label_custom.Text += "\n(16 Bit transparent)";
                                break;
                            case 5:
                                label_custom.Text += "\n(reserved - end)";
                                break;
                            case 6:
                                label_custom.Text += "\n(reserved)";
                                break;
                            case 7:
                                label_custom.Text += "\n(reserved)";
                                break;
                            case 10:
                                label_custom.Text += "\n(8 Bit Analog)";
                                IsAnalog = true;
                                break;
                            case 11:
                                label_custom.Text += "\n(12 Bit Analog)";
                                IsAnalog = true;
                                break;
                            case 12:
                                label_custom.Text += "\n(16 Bit Analog)";
                                IsAnalog = true;
                                break;

                        }
                        if (IsAnalog == true)
                        {
                            // Two bars are shown: bar 1 for the input word (green) and bar 2 for
                            // the output word (orange).
                            hsbPinSlider.Maximum = 1;
                            if (panel_Analog.Visible == false)
                                selectPanel(panel_Analog);
                            IsAnalogSlave = true;
                            progressBar_Analog1.ProgressBarColor = Brushes.Green;
                            progressBar_Analog2.ProgressBarColor = Brushes.Orange;
                            progressBar_Analog3.Visible = false;
                            progressBar_Analog4.Visible = false;
                            label_Analog3.Visible = false;
                            label_Analog4.Visible = false;
                        }
                        else
                        {
                            // Maximum -1 pins the slider to page -1, so only the text description
                            // is shown.
                            hsbPinSlider.Maximum = -1;
                            IsAnalogSlave = false;
                        }

                        if (label_SlaveAddress.Text.Contains("A"))
                            label_SlaveAddress.Text = label_SlaveAddress.Text.Remove(label_SlaveAddress.Text.Length - 1).ToString();
                    }
                    else
                    {
                        // Any other ID combination falls back to the digital panel.
                        IsAnalogSlave = false;
                        if (panel_Digital.Visible == false)
                            selectPanel(panel_Digital);
                    }

               }
            }
        }

        /// <summary>
        /// Returns true only when M4Support is neither 0 nor -1. Otherwise it appends the reason to
        /// the description, hides the slider and shows the text panel. IsAnalogSlave is cleared
        /// only in the 0 case.
        /// </summary>
        private bool checkM4Support_View()
        {
            if (M4Support == 0)
            {
                label_custom.Text += "\nM4-Support inactive";
                hsbPinSlider.Visible = false;
                if (panel_Custom.Visible == false)
                    selectPanel(label_custom);
                IsAnalogSlave = false;
                return false;
            }
            else if (M4Support == -1)
            {
                label_custom.Text += "\nNo M4-Support";
                hsbPinSlider.Visible = false;
                if (panel_Custom.Visible == false)
                    selectPanel(label_custom);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Turns the stored analog words into bars, labels or pin flags for the current slave type
        /// and slider page. Called from refreshAnalogData and directly from refreshView on the CTT2
        /// analog pages.
        /// </summary>
        void refreshValues()
        {
            int temp = 0;
            int tempOut = 0;
            bool CTT2 = false;

            // For CTT2 slaves the digital lamps are repainted too, because their pins come from
            // the same refresh.
            if (((mySlaveIDCode.sIOConfig == 7) && (mySlaveIDCode.sIdCode == 5) && (mySlaveIDCode.sExtIdCode2 == 5))
                        || ((mySlaveIDCode.sIOConfig == 7) && (mySlaveIDCode.sIdCode == 10) && (mySlaveIDCode.sExtIdCode2 == 5))
                        || ((mySlaveIDCode.sIOConfig == 11) && (mySlaveIDCode.sIdCode == 10) && (mySlaveIDCode.sExtIdCode2 == 5)))
            {
                showInputStateColor();// input type without pins? Arghh. Need to do it...
                showOutputStateColor();// input type without pins? Arghh. Need to do it...
                CTT2 = true;
            }

            // Cleared here as well as in refreshAnalogData, because refreshView calls this
            // directly.
            m_NeedAnalogRefresh = false;
            

            // For ID 10 with ext ID2 10, whatever the IOConfig, the digital pins come from bits 8
            // to 15 of one analog word per direction. This is why setInputPinValue and
            // setOutputPinValue ignore this slave.
            if ((mySlaveIDCode.sIdCode == 10) && (mySlaveIDCode.sExtIdCode2 == 10))
            {
                // Zero or negative M4Support leaves the pins unchanged.
                if (M4Support < 1)
                    return;

                // An address containing "A" reads word 0; any other address reads word 2.
                if (label_SlaveAddress.Text.Contains("A") == true)
                {
                    temp = _analogInputValues[0];
                    tempOut = _analogOutputValues[0];
                }
                else
                {
                    temp = _analogInputValues[2];
                    tempOut = _analogOutputValues[2];
                }

                // Bit value 256 goes to pin 0 up to 32768 for pin 7, for example a word of 0x0300
                // sets only pins 0 and 1.
                _InputPins[0] = ((temp & 256) == 256);
                _InputPins[1] = ((temp & 512) == 512);
                _InputPins[2] = ((temp & 1024) == 1024);
                _InputPins[3] = ((temp & 2048) == 2048);
                _InputPins[4] = ((temp & 4096) == 4096);
                _InputPins[5] = ((temp & 8192) == 8192);
                _InputPins[6] = ((temp & 16384) == 16384);
                _InputPins[7] = ((temp & 32768) == 32768);

                _OutputPins[0] = ((tempOut & 256) == 256);
                _OutputPins[1] = ((tempOut & 512) == 512);
                _OutputPins[2] = ((tempOut & 1024) == 1024);
                _OutputPins[3] = ((tempOut & 2048) == 2048);
                _OutputPins[4] = ((tempOut & 4096) == 4096);
                _OutputPins[5] = ((tempOut & 8192) == 8192);
                _OutputPins[6] = ((tempOut & 16384) == 16384);
                _OutputPins[7] = ((tempOut & 32768) == 32768);

                showInputStateColor();// input type without pins? Arghh. Need to do it...
                showOutputStateColor();// input type without pins? Arghh. Need to do it...
                return;
            }
            // IOConfig 6 with ID 0: bar 1 shows input word 0 and bar 2 shows output word 0. The
            // label shows the raw value and the bar the clamped one.
            if ((mySlaveIDCode.sIOConfig == 6) && (mySlaveIDCode.sIdCode == 0))
            {
                temp = _analogInputValues[0];
                tempOut = _analogOutputValues[0];
                progressBar_Analog1.ProgressBarColor = Brushes.Green;
                setDecHexText(label_Analog1, temp);
                // Clamped into the shared range before it reaches the bar.
                if (temp > _AnalogMaximum)
                    temp = _AnalogMaximum;
                else if (temp < _AnalogMinimum)
                    temp = _AnalogMinimum;
                // With a minimum at or below zero the bars run from 0, so the value is shifted.
                // For example, with range -100..100 a reading of 50 becomes 150 on a 0..200 bar.
                if (_AnalogMinimum > 0)
                    progressBar_Analog1.Value = temp;
                else
                    progressBar_Analog1.Value = temp - _AnalogMinimum;

                setDecHexText(label_Analog2, tempOut); 
                progressBar_Analog2.ProgressBarColor = Brushes.Orange;
                if (tempOut > _AnalogMaximum)
                    tempOut = _AnalogMaximum;
                else if (tempOut < _AnalogMinimum)
                    tempOut = _AnalogMinimum;
                if (_AnalogMinimum > 0)
                    progressBar_Analog2.Value = tempOut;
                else
                    progressBar_Analog2.Value = tempOut - _AnalogMinimum;


                return;
            }

            // Four-channel analog slaves, and CTT2 slaves on any page, fill all four bars from one
            // direction.
            if ((_ioType == IO_Type.ANALOG_IN || _ioType == IO_Type.ANALOG_OUT) || CTT2)
            {
                int t1 = 0;
                int t2 = 0;
                int t3 = 0;
                int t4 = 0;
                // Inputs are shown in green for ANALOG_IN or CTT2 page 1, outputs in orange for
                // ANALOG_OUT or CTT2 page 2. In any other case t1 to t4 stay 0, so the bars show
                // the minimum.
                if (_ioType == IO_Type.ANALOG_IN || (CTT2 && hsbPinSlider.Value == 1))
                {
                    t1 = _analogInputValues[0];
                    t2 = _analogInputValues[1];
                    t3 = _analogInputValues[2];
                    t4 = _analogInputValues[3];
                    progressBar_Analog1.ProgressBarColor = Brushes.Green;
                    progressBar_Analog2.ProgressBarColor = Brushes.Green;
                    progressBar_Analog3.ProgressBarColor = Brushes.Green;
                    progressBar_Analog4.ProgressBarColor = Brushes.Green;
                }
                if (_ioType == IO_Type.ANALOG_OUT || (CTT2 && hsbPinSlider.Value == 2))
                {
                    t1 = _analogOutputValues[0];
                    t2 = _analogOutputValues[1];
                    t3 = _analogOutputValues[2];
                    t4 = _analogOutputValues[3];
                    progressBar_Analog1.ProgressBarColor = Brushes.Orange;
                    progressBar_Analog2.ProgressBarColor = Brushes.Orange;
                    progressBar_Analog3.ProgressBarColor = Brushes.Orange;
                    progressBar_Analog4.ProgressBarColor = Brushes.Orange;

                }

                // Each bar repeats the same steps: raw value to the label, clamp, then shift by
                // the minimum when it is not positive.
                temp = t1;
                setDecHexText(label_Analog1, temp); 
                if (temp > _AnalogMaximum)
                    temp = _AnalogMaximum;
                else if (temp < _AnalogMinimum)
                    temp = _AnalogMinimum;
                if (_AnalogMinimum > 0)
                    progressBar_Analog1.Value = temp;
                else
                    progressBar_Analog1.Value = temp - _AnalogMinimum;
                temp = t2;
                setDecHexText(label_Analog2, temp); 
                if (temp > _AnalogMaximum)
                    temp = _AnalogMaximum;
                else if (temp < _AnalogMinimum)
                    temp = _AnalogMinimum;
                if (_AnalogMinimum > 0)
                    progressBar_Analog2.Value = temp;
                else
                    progressBar_Analog2.Value = temp - _AnalogMinimum;

                temp = t3;
                setDecHexText(label_Analog3, temp); 
                if (temp > _AnalogMaximum)
                    temp = _AnalogMaximum;
                else if (temp < _AnalogMinimum)
                    temp = _AnalogMinimum;
                if (_AnalogMinimum > 0)
                    progressBar_Analog3.Value = temp;
                else
                    progressBar_Analog3.Value = temp - _AnalogMinimum;
                temp = t4;
                setDecHexText(label_Analog4, temp);
                if (temp > _AnalogMaximum)
                    temp = _AnalogMaximum;
                else if (temp < _AnalogMinimum)
                    temp = _AnalogMinimum;
                if (_AnalogMinimum > 0)
                    progressBar_Analog4.Value = temp;
                else
                    progressBar_Analog4.Value = temp - _AnalogMinimum;
            }

        }

        /// <summary>
        /// The getter returns bar 1's Maximum, which is the range width rather than the maximum
        /// itself when the minimum is not positive.
        /// </summary>
        public int MaxAnalogValue
        {
            get
            {
                return progressBar_Analog1.Maximum;
            }
            set
            {
                // A value at or below the current minimum is rejected, but the bars are still
                // updated from the range already stored.
                if (value > _AnalogMinimum)
                    _AnalogMaximum = value;
                // All four bars share one range. A minimum above 0 is the bars' own Minimum, so the
                // Maximum is the maximum itself; otherwise the bars run from 0 over the width
                // maximum - minimum. For example, 0..4095 gives a Maximum of 4095.
                if (_AnalogMinimum > 0)
                    progressBar_Analog1.Maximum = _AnalogMaximum;
                else
                    progressBar_Analog1.Maximum = _AnalogMaximum - _AnalogMinimum;
                // All four bars take bar 1's range so their fill levels are comparable.
                progressBar_Analog2.Maximum = progressBar_Analog1.Maximum;
                progressBar_Analog3.Maximum = progressBar_Analog1.Maximum;
                progressBar_Analog4.Maximum = progressBar_Analog1.Maximum;

                // Repaints without forcing, so the bars only redraw when a value has also changed.
                refreshAnalogData(false);
            }
        }

        /// <summary>
        /// The getter returns the bars' Minimum, which is 0 whenever the stored minimum is not
        /// positive.
        /// </summary>
        public int MinAnalogValue
        {
            get
            {
                return progressBar_Analog1.Minimum;
            }
            set
            {
                // Accepted only below the current maximum, so order matters. With both still 0,
                // setting a minimum of 4 before a maximum of 20 keeps 0; setting the maximum first
                // works.
                if (_AnalogMaximum > value)
                    _AnalogMinimum = value;

                if (_AnalogMinimum > 0)
                    progressBar_Analog1.Minimum = _AnalogMinimum;
                else
                    progressBar_Analog1.Minimum = 0;
                
                progressBar_Analog2.Minimum = progressBar_Analog1.Minimum;
                progressBar_Analog3.Minimum = progressBar_Analog1.Minimum;
                progressBar_Analog4.Minimum = progressBar_Analog1.Minimum;

                refreshAnalogData(false);
            }
        }



        /// <summary>
        /// A change re-runs refreshView inside one suspended layout pass.
        /// </summary>
        public IO_Type IoType
        {
            get { return _ioType; }
            set 
            {
                if (_ioType == value)
                    return;
                _ioType = value;
                this.SuspendLayout();
                refreshView();
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Stores one input pin flag for later painting; the index must fall within the 15-entry
        /// array.
        /// </summary>
        public void setInputPinValue(int inputIndex, bool state)
        {
            // Pins of ID 10 / ext ID2 10 slaves are decoded from analog words in refreshValues, so
            // direct writes are ignored.
            if ((mySlaveIDCode.sIdCode == 10) && (mySlaveIDCode.sExtIdCode2 == 10))
                return;


            // Only a real change raises the dirty flag; refreshDigitalData paints it.
            if (_InputPins[inputIndex] != state)
            {
                _InputPins[inputIndex] = state;
                m_NeedDigitalRefresh = true;
            }
        }
        /// <summary>
        /// Output counterpart of setInputPinValue, with the same skip and the same index range.
        /// </summary>
        public void setOutputPinValue(int inputIndex, bool state)
        {
            if ((mySlaveIDCode.sIdCode == 10) && (mySlaveIDCode.sExtIdCode2 == 10))
                return;

            if (_OutputPins[inputIndex] != state)
            {
                _OutputPins[inputIndex] = state;
                m_NeedDigitalRefresh = true;
            }
        }

        /// <summary>
        /// Stores analog input word 0 to 3 and raises the analog dirty flag when it changes.
        /// </summary>
        public void setAnalogInputValue(int inputIndex, int value)
        {
            if (_analogInputValues[inputIndex] != value)
            {
                _analogInputValues[inputIndex] = value;
                m_NeedAnalogRefresh = true;
            }
        }

        /// <summary>
        /// Output counterpart of setAnalogInputValue.
        /// </summary>
        public void setAnalogOutputValue(int inputIndex, int value)
        {
            if (_analogOutputValues[inputIndex] != value)
            {
                _analogOutputValues[inputIndex] = value;
                m_NeedAnalogRefresh = true;
            }
        }

        /// <summary>
        /// Paints the four input lamps for the current slider page, yellow when set and gray when
        /// clear. Page -1 paints nothing.
        /// </summary>
        public void showInputStateColor()
        {
            if (hsbPinSlider.Value == -1)
                return;
            try
            {
                // Page n reads flags 4n to 4n+3, for example page 1 reads 4 to 7. If an index
                // falls outside the array, the catch stops painting and the remaining lamps keep
                // their images.
                if (_InputPins[hsbPinSlider.Value * 4])
                {
                    pin_Input0.Image = SharedImages.getBitmap("yellow_small");
                }
                else
                {
                    pin_Input0.Image = SharedImages.getBitmap("gray_small");
                }
                if (_InputPins[hsbPinSlider.Value * 4 + 1])
                {
                    pin_Input1.Image = SharedImages.getBitmap("yellow_small");
                }
                else
                {
                    pin_Input1.Image = SharedImages.getBitmap("gray_small");
                }
                if (_InputPins[hsbPinSlider.Value * 4 + 2])
                {
                    pin_Input2.Image = SharedImages.getBitmap("yellow_small");
                }
                else
                {
                    pin_Input2.Image = SharedImages.getBitmap("gray_small");
                }
                if (_InputPins[hsbPinSlider.Value * 4 + 3])
                {
                    pin_Input3.Image = SharedImages.getBitmap("yellow_small");
                }
                else
                {
                    pin_Input3.Image = SharedImages.getBitmap("gray_small");
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same paging as showInputStateColor, but set outputs light red.
        /// </summary>
        public void showOutputStateColor()
        {
            if (hsbPinSlider.Value == -1)
                return;
            try
            {
                if (_OutputPins[hsbPinSlider.Value * 4])
                {
                    pin_output0.Image = SharedImages.getBitmap("red_small");
                }
                else
                {
                    pin_output0.Image = SharedImages.getBitmap("gray_small");
                }
                if (_OutputPins[hsbPinSlider.Value * 4 + 1])
                {
                    pin_output1.Image = SharedImages.getBitmap("red_small");
                }
                else
                {
                    pin_output1.Image = SharedImages.getBitmap("gray_small");
                }
                if (_OutputPins[hsbPinSlider.Value * 4 + 2])
                {
                    pin_output2.Image = SharedImages.getBitmap("red_small");
                }
                else
                {
                    pin_output2.Image = SharedImages.getBitmap("gray_small");
                }
                if (_OutputPins[hsbPinSlider.Value * 4 + 3])
                {
                    pin_output3.Image = SharedImages.getBitmap("red_small");
                }
                else
                {
                    pin_output3.Image = SharedImages.getBitmap("gray_small");
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The text goes on the three controls that make up the visible header.
        /// </summary>
        public void SetToolTip(string ToolTipText)
        {
            toolTip1.SetToolTip(panel_Main, ToolTipText);
            toolTip1.SetToolTip(label_SlaveAddress, ToolTipText);
            toolTip1.SetToolTip(pictureBox_SlaveState, ToolTipText);
        }

        /// <summary>
        /// Re-raises a child's click as this control's Click, so the host handles one source.
        /// </summary>
        private void SlaveAddress_Click(object sender, EventArgs e)
        {
            this.OnClick(e);
        }

        /// <summary>
        /// Also receives the address label's MouseDoubleClick (as wired in InitializeComponent),
        /// which is re-raised as a mouse click.
        /// </summary>
        private void panel_Main_MouseClick(object sender, MouseEventArgs e)
        {
            this.OnMouseClick(e);
        }

        private void panel_Main_MouseEnter(object sender, EventArgs e)
        {
            this.OnMouseEnter(e);
        }

        /// <summary>
        /// Raises this control's DoubleClick, then OpenSlaveInfo with SlaveTag when a handler is
        /// attached.
        /// </summary>
        private void panel_Main_DoubleClick(object sender, EventArgs e)
        {
            this.OnDoubleClick(e);
            if (openSlaveInfo != null)
            {
                openSlaveInfo(this, SlaveTag);
            }
        }

        /// <summary>
        /// Page -1 only switches to the text panel. Any other page re-lays out the view and
        /// repaints the lamps for the new page.
        /// </summary>
        private void hsbPinSlider_ValueChanged(object sender, EventArgs e)
        {
            if (hsbPinSlider.Value == -1)
            {
                if (panel_Custom.Visible == false)
                {
                    selectPanel(panel_Custom);
                }
            }
            else
            {
                this.SuspendLayout();
                refreshView();
                showInputStateColor();
                showOutputStateColor();
                this.ResumeLayout();
            }

        }

        /// <summary>
        /// Repaints the lamps only when a pin changed since the last call, or when forced.
        /// </summary>
        public void refreshDigitalData(bool force)
        {
            if (m_NeedDigitalRefresh || force)
            {
                showInputStateColor();
                showOutputStateColor();
                m_NeedDigitalRefresh = false;
            }
        }

        /// <summary>
        /// Same scheme for the analog bars and labels.
        /// </summary>
        public void refreshAnalogData(bool force)
        {
            if (m_NeedAnalogRefresh | force)
            {
                refreshValues();
                m_NeedAnalogRefresh = false;
            }
        }

        /// <summary>
        /// Disposes the designer's component container, which holds the tooltip.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Accepts any value from Minimum to Maximum inclusive; out-of-range values are ignored.
        /// Setting Value raises ValueChanged, which redraws the page.
        /// </summary>
        public void switchPanel(int value)
        {
            if (value < hsbPinSlider.Maximum + 1 && value > hsbPinSlider.Minimum - 1)
                hsbPinSlider.Value = value;
        }

        /// <summary>
        /// Address label click, re-raised like the other child clicks.
        /// </summary>
        private void cLabel1_Click(object sender, EventArgs e)
        {
            
            this.OnClick(e);
        }

        /// <summary>
        /// Repaints only on a hidden-to-shown change, with forced refreshes, because value updates
        /// may have been skipped while hidden; hiding does nothing.
        /// </summary>
        private void SlaveProcessDataControl2_VisibleChanged(object sender, EventArgs e)
        {
            bool NewVisibility = ((SlaveProcessDataControl2)sender).Visible;

            if (NewVisibility != oldVisibleState)
            {

                if (NewVisibility == true)
                {
                    refreshAnalogData(true);
                    refreshDigitalData(true);
                    refreshView();
                    this.Refresh();
                }
            }

            oldVisibleState = NewVisibility;
        }

        private void panel_Main_Paint(object sender, PaintEventArgs e)
        {

        }
    }

}

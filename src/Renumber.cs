/*
 * Modal dialog that asks for a new magazine, page and subpage. It is filled in from one address
 * object, and it writes the result into a second object passed in by the caller only when OK is
 * pressed with both text boxes valid. Each keystroke revalidates its box, turning it red and
 * disabling OK on bad input.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TeletextMeddler
{
    public class Renumber : Form
    {
        private readonly TTMPS pID;
        private readonly TTMPS newID;
        private byte bPage;
        private ushort uSPage;

        private System.ComponentModel.IContainer components = null;
        private Label LNewAddress;
        private ComboBox CBMag;
        private TextBox TBPage;
        private TextBox TBSPage;
        private Button BCancel;
        private Button BOK;
        private Label LInstance;
        private Label LSlash;

        public Renumber(TTMPS idIn, TTMPS idOut)
        {
            // idOut is written only in BOK_Click, so cancelling leaves it untouched.
            pID = idIn; newID = idOut;
            InitializeComponent();
            // Magazines 1 to 8 sit at indexes 0 to 7, so magazine 3 selects index 2.
            CBMag.SelectedIndex = pID.Mag - 1;
            // Shown in hex, so page 0x1A appears as "1A" and subpage 0x0003 as "0003".
            TBPage.Text = pID.Page.ToString("X2");
            TBSPage.Text = pID.SubPage.ToString("X4");
        }

        private void BOK_Click(object sender, EventArgs e)
        {
            if (ValidatePage() && ValidateSubPage())
            {
                newID.Mag = (byte)(CBMag.SelectedIndex + 1);
                newID.Page = bPage;
                newID.SubPage = uSPage;
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                MessageBox.Show("The values specified do not create a valid page address.", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                // OK has DialogResult.OK from the designer, so resetting it to None keeps the
                // dialog open for correction.
                DialogResult = DialogResult.None;
            }
        }

        private bool ValidatePage()
        {
            // bPage and uSPage are passed by reference, and these fields are the values that OK
            // copies into newID.
            if (TTValidate.Page(TBPage.Text, ref bPage))
            {
                TBPage.BackColor = SystemColors.Window;
                BOK.Enabled = TBSPage.BackColor != Color.Red;
                return true;
            }
            TBPage.BackColor = Color.Red;
            BOK.Enabled = false;
            return false;
        }

        private bool ValidateSubPage()
        {
            if (TTValidate.SubPage(TBSPage.Text, ref uSPage))
            {
                TBSPage.BackColor = SystemColors.Window;
                BOK.Enabled = TBPage.BackColor != Color.Red;
                return true;
            }
            TBSPage.BackColor = Color.Red;
            BOK.Enabled = false;
            return false;
        }

        private void TBPage_TextChanged(object sender, EventArgs e)
        {
            ValidatePage();
        }

        private void TBSPage_TextChanged(object sender, EventArgs e)
        {
            ValidateSubPage();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// AcceptButton and CancelButton bind Enter to OK and Escape to Cancel, and the drop-down
        /// list limits the magazine to the eight listed values.
        /// </summary>
        private void InitializeComponent()
        {
            this.LNewAddress = new Label();
            this.CBMag = new ComboBox();
            this.TBPage = new TextBox();
            this.TBSPage = new TextBox();
            this.BCancel = new Button();
            this.BOK = new Button();
            this.LInstance = new Label();
            this.LSlash = new Label();
            this.SuspendLayout();
            // 
            // LNewAddress
            // 
            this.LNewAddress.AutoSize = true;
            this.LNewAddress.Location = new Point(12, 9);
            this.LNewAddress.Name = "LNewAddress";
            this.LNewAddress.Size = new Size(186, 13);
            this.LNewAddress.TabIndex = 0;
            this.LNewAddress.Text = "Please specify the new page address.";
            // 
            // CBMag
            // 
            this.CBMag.DropDownStyle = ComboBoxStyle.DropDownList;
            this.CBMag.FlatStyle = FlatStyle.Popup;
            this.CBMag.FormattingEnabled = true;
            this.CBMag.Items.AddRange(new object[] { "1", "2", "3", "4", "5", "6", "7", "8" });
            this.CBMag.Location = new Point(12, 56);
            this.CBMag.MaxLength = 1;
            this.CBMag.Name = "CBMag";
            this.CBMag.Size = new Size(48, 21);
            this.CBMag.TabIndex = 1;
            // 
            // TBPage
            // 
            this.TBPage.Location = new Point(66, 56);
            this.TBPage.MaxLength = 2;
            this.TBPage.Name = "TBPage";
            this.TBPage.Size = new Size(48, 20);
            this.TBPage.TabIndex = 2;
            this.TBPage.TextChanged += new EventHandler(this.TBPage_TextChanged);
            // 
            // TBSPage
            // 
            this.TBSPage.Location = new Point(132, 56);
            this.TBSPage.MaxLength = 4;
            this.TBSPage.Name = "TBSPage";
            this.TBSPage.Size = new Size(96, 20);
            this.TBSPage.TabIndex = 3;
            this.TBSPage.TextChanged += new EventHandler(this.TBSPage_TextChanged);
            // 
            // BCancel
            // 
            this.BCancel.DialogResult = DialogResult.Cancel;
            this.BCancel.FlatStyle = FlatStyle.Popup;
            this.BCancel.Location = new Point(113, 89);
            this.BCancel.Name = "BCancel";
            this.BCancel.Size = new Size(75, 23);
            this.BCancel.TabIndex = 4;
            this.BCancel.Text = "Cancel";
            this.BCancel.UseVisualStyleBackColor = true;
            // 
            // BOK
            // 
            this.BOK.DialogResult = DialogResult.OK;
            this.BOK.FlatStyle = FlatStyle.Popup;
            this.BOK.Location = new Point(194, 89);
            this.BOK.Name = "BOK";
            this.BOK.Size = new Size(75, 23);
            this.BOK.TabIndex = 5;
            this.BOK.Text = "OK";
            this.BOK.UseVisualStyleBackColor = true;
            this.BOK.Click += new EventHandler(this.BOK_Click);
            // 
            // LInstance
            // 
            this.LInstance.AutoSize = true;
            this.LInstance.Location = new Point(12, 31);
            this.LInstance.Name = "LInstance";
            this.LInstance.Size = new Size(224, 13);
            this.LInstance.TabIndex = 6;
            this.LInstance.Text = "Note: This page will become the last instance.";
            // 
            // LSlash
            // 
            this.LSlash.AutoSize = true;
            this.LSlash.Location = new Point(117, 59);
            this.LSlash.Name = "LSlash";
            this.LSlash.Size = new Size(12, 13);
            this.LSlash.TabIndex = 7;
            this.LSlash.Text = "/";
            // 
            // Renumber
            // 
            this.AcceptButton = this.BOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.BCancel;
            this.ClientSize = new Size(281, 124);
            this.Controls.Add(this.LSlash);
            this.Controls.Add(this.LInstance);
            this.Controls.Add(this.BOK);
            this.Controls.Add(this.BCancel);
            this.Controls.Add(this.TBSPage);
            this.Controls.Add(this.TBPage);
            this.Controls.Add(this.CBMag);
            this.Controls.Add(this.LNewAddress);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Renumber";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Renumber Page";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

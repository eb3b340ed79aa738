/*
 * A modal dialog that edits six links, each a magazine, a page and a sub-page, plus two one-digit
 * hex codes. The constructor copies the input object's links into the controls. Each text change
 * re-parses that field through TTValidate into parallel arrays, turns a bad field red and sets
 * whether OK is enabled. OK validates everything again and writes the links to the output object
 * only if every field passes. The two codes are written into the caller's own array as soon as
 * they parse, whether or not OK is pressed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TeletextMeddler {
public class FTEditor : Form {
/// <summary>
/// The three control arrays and the two value arrays all use the same row order: red, green,
/// yellow, blue, white, then index.
/// </summary>
private readonly ComboBox [] CMags = new ComboBox [6];
private readonly TextBox [] TPages = new TextBox [6];
private readonly TextBox [] TSPages = new TextBox [6];
/// <summary>
/// These hold the last values that parsed; a failed parse can leave a slot unchanged.
/// </summary>
private readonly byte [] bPages = new byte [6];
private readonly ushort [] uSPages = new ushort [6];
/// <summary>
/// The constructor replaces this with the caller's array, so writes here reach the caller. Slot 0
/// is the designation code and slot 1 the link control.
/// </summary>
private readonly byte [] bDCLC = new byte [2];
private readonly TTFastText ftCI;
private readonly TTFastText ftCO;
private System.ComponentModel.IContainer components;

/// <summary>
/// The control arrays are filled before any Text is set. Setting Text raises the TextChanged
/// handlers, which look fields up by index and fill bPages and uSPages.
/// </summary>
public FTEditor (TTFastText ftIn, TTFastText ftOut, byte [] bCIn)
	{
	ftCI = ftIn; ftCO = ftOut; bDCLC = bCIn; InitializeComponent();
	CMags[0] = CRMag; CMags[1] = CGMag; CMags[2] = CYMag;
	CMags[3] = CBMag; CMags[4] = CWMag; CMags[5] = CIMag;
	TPages[0] = TBRPage; TPages[1] = TBGPage; TPages[2] = TBYPage;
	TPages[3] = TBBPage; TPages[4] = TBWPage; TPages[5] = TBIPage;
	TSPages[0] = TBRSPage; TSPages[1] = TBGSPage; TSPages[2] = TBYSPage;
	TSPages[3] = TBBSPage; TSPages[4] = TBWSPage; TSPages[5] = TBISPage;
	for (byte Row = 0; Row < 6; Row ++) {
		// Setting Text selects the list item with the matching digit, and OK later reads
		// SelectedIndex + 1. For example, "3" is index 2, which stores 3.
		CMags[Row].Text = ftCI.Link[Row].Mag.ToString();
		TPages[Row].Text = ftCI.Link[Row].Page.ToString("X2");
		TSPages[Row].Text = ftCI.Link[Row].SubPage.ToString("X4"); }
	// X1 gives a single hex digit, so 12 shows as "C".
	TBDC.Text = bDCLC[0].ToString("X1");
	TBLC.Text = bDCLC[1].ToString("X1");
	// Bit 3 (value 8) of the link control drives the R24 box. Setting Checked raises
	// CkR24_CheckedChanged, which writes back the same text, so no further TextChanged follows.
	ckR24.Checked = (bDCLC[1] & 8) == 8;
	}

protected override void Dispose(bool disposing)
	{
	if (disposing && (components != null)) components.Dispose();
	base.Dispose(disposing);
	}

/// <summary>
/// OK's enabled state follows only the most recently validated field, not the whole form.
/// </summary>
private void Red(TextBox tbIn, bool bOK)
	{
	tbIn.BackColor = bOK ? SystemColors.Window : Color.Red; BOK.Enabled = bOK;
	}

/// <summary>
/// The parsed page goes by ref straight into its row's slot.
/// </summary>
private bool ValidatePage(byte bIdx)
	{
	bool bRes = TTValidate.Page(TPages[bIdx].Text,ref bPages[bIdx]);
	Red(TPages[bIdx], bRes); return bRes;
	}

private bool ValidateSPage(byte bIdx)
	{
	bool bRes = TTValidate.SubPage(TSPages[bIdx].Text,ref uSPages[bIdx]);
	Red(TSPages[bIdx], bRes); return bRes;
	}

private bool ValidateDC()
	{
	bool bRes = TTValidate.Code(TBDC.Text, ref bDCLC[0]);
	Red(TBDC, bRes); return bRes;
	}

/// <summary>
/// A bad link control disables the R24 box until the code parses again.
/// </summary>
private bool ValidateLC()
	{
	bool bRes = TTValidate.Code(TBLC.Text, ref bDCLC[1]);
	Red(TBLC, bRes); ckR24.Enabled = bRes;
	if (bRes) ckR24.Checked = (bDCLC[1] & 8) == 8;
	return bRes;
	}

// These event-handlers are for up-dating the page-number fields
// Only the page no. validation is done here - the caller must also test
// the sub-codes to confirm they form a valid sub-page code.
private void TBRPage_TextChanged(object sender, EventArgs e)
	{ ValidatePage(0); }

private void TBGPage_TextChanged(object sender, EventArgs e)
	{ ValidatePage(1); }

private void TBYPage_TextChanged(object sender, EventArgs e)
	{ ValidatePage(2); }

private void TBBPage_TextChanged(object sender, EventArgs e)
	{ ValidatePage(3); }

private void TBWPage_TextChanged(object sender, EventArgs e)
	{ ValidatePage(4); }

private void TBIPage_TextChanged(object sender, EventArgs e)
	{ ValidatePage(5); }

private void TBRSPage_TextChanged(object sender, EventArgs e)
	{ ValidateSPage(0); }

private void TBGSPage_TextChanged(object sender, EventArgs e)
	{ ValidateSPage(1); }

private void TBYSPage_TextChanged(object sender, EventArgs e)
	{ ValidateSPage(2); }

private void TBBSPage_TextChanged(object sender, EventArgs e)
	{ ValidateSPage(3); }

private void TBWSPage_TextChanged(object sender, EventArgs e)
	{ ValidateSPage(4); }

private void TBISPage_TextChanged(object sender, EventArgs e)
	{ ValidateSPage(5); }

private void TBDC_TextChanged(object sender, EventArgs e)
	{ ValidateDC(); }

private void TBLC_TextChanged(object sender, EventArgs e)
	{ ValidateLC(); }

private void CkR24_CheckedChanged(object sender, EventArgs e)
	{
	// Keeps the low three bits and sets or clears bit 3. For example, 5 checked gives 13, shown as
	// "D".
	bDCLC[1] = (byte) ((bDCLC[1] & 7) + (ckR24.Checked ? 8 : 0));
	TBLC.Text = bDCLC[1].ToString("X1");
	}

/// <summary>
/// OK's DialogResult is OK from the designer, so setting None on failure keeps the dialog open.
/// </summary>
private void BOK_Click(object sender, EventArgs e)
	{
	bool bBad = false;
	for (byte Row = 0; Row < 6; Row ++) {
		if (!ValidatePage(Row)) bBad = true;
		if (!ValidateSPage(Row)) bBad = true; }
	// If at least one sub-page to be stored is wrong, complain.
	if (bBad || (!ValidateDC()) || (!ValidateLC())) {
		MessageBox.Show(
		"At least one of the values specified do not create a valid page address.",
			"Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
		DialogResult = DialogResult.None; }
	else {	for (byte Row = 0; Row < 6; Row ++) {
			// Items "1" to "8" map from index 0 to 7, so adding 1 restores the magazine number.
			ftCO.Link[Row].Mag = (byte) (CMags[Row].SelectedIndex + 1);
			ftCO.Link[Row].Page = bPages[Row];
			ftCO.Link[Row].SubPage = uSPages[Row]; }
		DialogResult = DialogResult.OK; Close(); }
	}

#region Windows Form Designer generated code

private System.Windows.Forms.Button BCancel;
private System.Windows.Forms.Button BOK;
private System.Windows.Forms.PictureBox PBRed;
private System.Windows.Forms.Label LRed;
private System.Windows.Forms.ComboBox CRMag;
private System.Windows.Forms.TextBox TBRPage;
private System.Windows.Forms.TextBox TBRSPage;
private System.Windows.Forms.PictureBox PBGreen;
private System.Windows.Forms.PictureBox PBYellow;
private System.Windows.Forms.PictureBox PBBlue;
private System.Windows.Forms.PictureBox PBWhite;
private System.Windows.Forms.PictureBox PBIndex;
private System.Windows.Forms.GroupBox GOthers;
private System.Windows.Forms.Label LGreen;
private System.Windows.Forms.Label LYellow;
private System.Windows.Forms.Label LBlue;
private System.Windows.Forms.Label LWhite;
private System.Windows.Forms.Label LIndex;
private System.Windows.Forms.ComboBox CGMag;
private System.Windows.Forms.ComboBox CYMag;
private System.Windows.Forms.ComboBox CBMag;
private System.Windows.Forms.ComboBox CWMag;
private System.Windows.Forms.ComboBox CIMag;
private System.Windows.Forms.TextBox TBGPage;
private System.Windows.Forms.TextBox TBYPage;
private System.Windows.Forms.TextBox TBBPage;
private System.Windows.Forms.TextBox TBWPage;
private System.Windows.Forms.TextBox TBIPage;
private System.Windows.Forms.TextBox TBGSPage;
private System.Windows.Forms.TextBox TBYSPage;
private System.Windows.Forms.TextBox TBBSPage;
private System.Windows.Forms.TextBox TBWSPage;
private System.Windows.Forms.TextBox TBISPage;
private System.Windows.Forms.TextBox TBLC;
private System.Windows.Forms.TextBox TBDC;
private System.Windows.Forms.Label LLC;
private System.Windows.Forms.Label LDC;
private System.Windows.Forms.Label LDCC;
private System.Windows.Forms.Label LSlash1;
private System.Windows.Forms.Label LSlash2;
private System.Windows.Forms.Label LSlash3;
private System.Windows.Forms.Label LSlash4;
private System.Windows.Forms.Label LSlash5;
private System.Windows.Forms.Label LSlash6;
private System.Windows.Forms.Label LR24;
private System.Windows.Forms.CheckBox ckR24;

/// <summary>
/// Builds the layout and wires the TextChanged and Click handlers. The constructor depends on this
/// wiring when it sets the field texts.
/// </summary>
private void InitializeComponent()
	{
	BCancel = new System.Windows.Forms.Button();
	BOK = new System.Windows.Forms.Button();
	PBRed = new System.Windows.Forms.PictureBox();
	LRed = new System.Windows.Forms.Label();
	CRMag = new System.Windows.Forms.ComboBox();
	TBRPage = new System.Windows.Forms.TextBox();
	TBRSPage = new System.Windows.Forms.TextBox();
	PBGreen = new System.Windows.Forms.PictureBox();
	PBYellow = new System.Windows.Forms.PictureBox();
	PBBlue = new System.Windows.Forms.PictureBox();
	PBWhite = new System.Windows.Forms.PictureBox();
	PBIndex = new System.Windows.Forms.PictureBox();
	GOthers = new System.Windows.Forms.GroupBox();
	LR24 = new System.Windows.Forms.Label();
	ckR24 = new System.Windows.Forms.CheckBox();
	LDCC = new System.Windows.Forms.Label();
	TBLC = new System.Windows.Forms.TextBox();
	TBDC = new System.Windows.Forms.TextBox();
	LLC = new System.Windows.Forms.Label();
	LDC = new System.Windows.Forms.Label();
	LGreen = new System.Windows.Forms.Label();
	LYellow = new System.Windows.Forms.Label();
	LBlue = new System.Windows.Forms.Label();
	LWhite = new System.Windows.Forms.Label();
	LIndex = new System.Windows.Forms.Label();
	CGMag = new System.Windows.Forms.ComboBox();
	CYMag = new System.Windows.Forms.ComboBox();
	CBMag = new System.Windows.Forms.ComboBox();
	CWMag = new System.Windows.Forms.ComboBox();
	CIMag = new System.Windows.Forms.ComboBox();
	TBGPage = new System.Windows.Forms.TextBox();
	TBYPage = new System.Windows.Forms.TextBox();
	TBBPage = new System.Windows.Forms.TextBox();
	TBWPage = new System.Windows.Forms.TextBox();
	TBIPage = new System.Windows.Forms.TextBox();
	TBGSPage = new System.Windows.Forms.TextBox();
	TBYSPage = new System.Windows.Forms.TextBox();
	TBBSPage = new System.Windows.Forms.TextBox();
	TBWSPage = new System.Windows.Forms.TextBox();
	TBISPage = new System.Windows.Forms.TextBox();
	LSlash1 = new System.Windows.Forms.Label();
	LSlash2 = new System.Windows.Forms.Label();
	LSlash3 = new System.Windows.Forms.Label();
	LSlash4 = new System.Windows.Forms.Label();
	LSlash5 = new System.Windows.Forms.Label();
	LSlash6 = new System.Windows.Forms.Label();
	((System.ComponentModel.ISupportInitialize)(this.PBRed)).BeginInit();
	((System.ComponentModel.ISupportInitialize)(this.PBGreen)).BeginInit();
	((System.ComponentModel.ISupportInitialize)(this.PBYellow)).BeginInit();
	((System.ComponentModel.ISupportInitialize)(this.PBBlue)).BeginInit();
	((System.ComponentModel.ISupportInitialize)(this.PBWhite)).BeginInit();
	((System.ComponentModel.ISupportInitialize)(this.PBIndex)).BeginInit();
	GOthers.SuspendLayout();
	SuspendLayout();
	// 
	// BCancel
	// 
	BCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
	BCancel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
	BCancel.Location = new System.Drawing.Point(301, 233);
	BCancel.Name = "BCancel";
	BCancel.Size = new System.Drawing.Size(75, 23);
	BCancel.TabIndex = 21;
	BCancel.Text = "Cancel";
	BCancel.UseVisualStyleBackColor = true;
	// 
	// BOK
	// 
	BOK.DialogResult = System.Windows.Forms.DialogResult.OK;
	BOK.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
	BOK.Location = new System.Drawing.Point(382, 233);
	BOK.Name = "BOK";
	BOK.Size = new System.Drawing.Size(75, 23);
	BOK.TabIndex = 22;
	BOK.Text = "OK";
	BOK.UseVisualStyleBackColor = true;
	BOK.Click += new System.EventHandler(BOK_Click);
	// 
	// PBRed
	// 
	PBRed.BackColor = System.Drawing.Color.Red;
	PBRed.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
	PBRed.Location = new System.Drawing.Point(12, 12);
	PBRed.Name = "PBRed";
	PBRed.Size = new System.Drawing.Size(358, 30);
	PBRed.TabIndex = 3;
	PBRed.TabStop = false;
	// 
	// LRed
	// 
	LRed.AutoSize = true;
	LRed.BackColor = System.Drawing.Color.Red;
	LRed.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
	LRed.Location = new System.Drawing.Point(23, 21);
	LRed.Name = "LRed";
	LRed.Size = new System.Drawing.Size(30, 13);
	LRed.TabIndex = 4;
	LRed.Text = "Red";
	// 
	// CRMag
	// 
	CRMag.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
	CRMag.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
	CRMag.FormattingEnabled = true;
	CRMag.Items.AddRange(
			new object[] { "1", "2", "3", "4", "5", "6", "7", "8" });
	CRMag.Location = new System.Drawing.Point(136, 17);
	CRMag.Name = "CRMag";
	CRMag.Size = new System.Drawing.Size(48, 21);
	CRMag.TabIndex = 0;
	// 
	// TBRPage
	// 
	TBRPage.Location = new System.Drawing.Point(204, 17);
	TBRPage.MaxLength = 2;
	TBRPage.Name = "TBRPage";
	TBRPage.Size = new System.Drawing.Size(48, 20);
	TBRPage.TabIndex = 1;
	TBRPage.TextChanged += new System.EventHandler(TBRPage_TextChanged);
	// 
	// TBRSPage
	// 
	TBRSPage.Location = new System.Drawing.Point(258, 17);
	TBRSPage.MaxLength = 4;
	TBRSPage.Name = "TBRSPage";
	TBRSPage.Size = new System.Drawing.Size(96, 20);
	TBRSPage.TabIndex = 2;
	TBRSPage.TextChanged += new System.EventHandler(TBRSPage_TextChanged);
	// 
	// PBGreen
	// 
	PBGreen.BackColor = System.Drawing.Color.Lime;
	PBGreen.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
	PBGreen.Location = new System.Drawing.Point(12, 48);
	PBGreen.Name = "PBGreen";
	PBGreen.Size = new System.Drawing.Size(358, 30);
	PBGreen.TabIndex = 8;
	PBGreen.TabStop = false;
	// 
	// PBYellow
	// 
	PBYellow.BackColor = System.Drawing.Color.Yellow;
	PBYellow.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
	PBYellow.Location = new System.Drawing.Point(12, 84);
	PBYellow.Name = "PBYellow";
	PBYellow.Size = new System.Drawing.Size(358, 30);
	PBYellow.TabIndex = 9;
	PBYellow.TabStop = false;
	// 
	// PBBlue
	// 
	PBBlue.BackColor = System.Drawing.Color.Cyan;
	PBBlue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
	PBBlue.Location = new System.Drawing.Point(12, 120);
	PBBlue.Name = "PBBlue";
	PBBlue.Size = new System.Drawing.Size(358, 30);
	PBBlue.TabIndex = 10;
	PBBlue.TabStop = false;
	// 
	// PBWhite
	// 
	PBWhite.BackColor = System.Drawing.Color.WhiteSmoke;
	PBWhite.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
	PBWhite.Location = new System.Drawing.Point(12, 156);
	PBWhite.Name = "PBWhite";
	PBWhite.Size = new System.Drawing.Size(358, 30);
	PBWhite.TabIndex = 11;
	PBWhite.TabStop = false;
	// 
	// PBIndex
	// 
	PBIndex.BackColor = System.Drawing.Color.Gainsboro;
	PBIndex.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
	PBIndex.Location = new System.Drawing.Point(12, 192);
	PBIndex.Name = "PBIndex";
	PBIndex.Size = new System.Drawing.Size(358, 30);
	PBIndex.TabIndex = 12;
	PBIndex.TabStop = false;
	// 
	// GOthers
	// 
	GOthers.Controls.Add(LR24);
	GOthers.Controls.Add(ckR24);
	GOthers.Controls.Add(LDCC);
	GOthers.Controls.Add(TBLC);
	GOthers.Controls.Add(TBDC);
	GOthers.Controls.Add(LLC);
	GOthers.Controls.Add(LDC);
	GOthers.Location = new System.Drawing.Point(380, 12);
	GOthers.Name = "GOthers";
	GOthers.Size = new System.Drawing.Size(77, 210);
	GOthers.TabIndex = 20;
	GOthers.TabStop = false;
	// 
	// LR24
	// 
	LR24.AutoSize = true;
	LR24.Location = new System.Drawing.Point(6, 150);
	LR24.Name = "LR24";
	LR24.Size = new System.Drawing.Size(57, 13);
	LR24.TabIndex = 6;
	LR24.Text = "Show R24";
	// 
	// ckR24
	// 
	ckR24.AutoSize = true;
	ckR24.Location = new System.Drawing.Point(9, 172);
	ckR24.Name = "ckR24";
	ckR24.Size = new System.Drawing.Size(15, 14);
	ckR24.TabIndex = 5;
	ckR24.UseVisualStyleBackColor = true;
	ckR24.CheckedChanged += new System.EventHandler(CkR24_CheckedChanged);
	// 
	// LDCC
	// 
	LDCC.AutoSize = true;
	LDCC.Location = new System.Drawing.Point(6, 32);
	LDCC.Name = "LDCC";
	LDCC.Size = new System.Drawing.Size(32, 13);
	LDCC.TabIndex = 3;
	LDCC.Text = "Code";
	// 
	// TBLC
	// 
	TBLC.Location = new System.Drawing.Point(9, 112);
	TBLC.MaxLength = 1;
	TBLC.Name = "TBLC";
	TBLC.Size = new System.Drawing.Size(48, 20);
	TBLC.TabIndex = 1;
	TBLC.TextChanged += new System.EventHandler(TBLC_TextChanged);
	// 
	// TBDC
	// 
	TBDC.Location = new System.Drawing.Point(9, 54);
	TBDC.MaxLength = 1;
	TBDC.Name = "TBDC";
	TBDC.Size = new System.Drawing.Size(48, 20);
	TBDC.TabIndex = 0;
	TBDC.TextChanged += new System.EventHandler(TBDC_TextChanged);
	// 
	// LLC
	// 
	LLC.AutoSize = true;
	LLC.Location = new System.Drawing.Point(6, 90);
	LLC.Name = "LLC";
	LLC.Size = new System.Drawing.Size(63, 13);
	LLC.TabIndex = 4;
	LLC.Text = "Link Control";
	// 
	// LDC
	// 
	LDC.AutoSize = true;
	LDC.Location = new System.Drawing.Point(6, 16);
	LDC.Name = "LDC";
	LDC.Size = new System.Drawing.Size(63, 13);
	LDC.TabIndex = 2;
	LDC.Text = "Designation";
	// 
	// LGreen
	// 
	LGreen.AutoSize = true;
	LGreen.BackColor = System.Drawing.Color.Lime;
	LGreen.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
	LGreen.Location = new System.Drawing.Point(23, 57);
	LGreen.Name = "LGreen";
	LGreen.Size = new System.Drawing.Size(41, 13);
	LGreen.TabIndex = 14;
	LGreen.Text = "Green";
	// 
	// LYellow
	// 
	LYellow.AutoSize = true;
	LYellow.BackColor = System.Drawing.Color.Yellow;
	LYellow.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
	LYellow.Location = new System.Drawing.Point(23, 93);
	LYellow.Name = "LYellow";
	LYellow.Size = new System.Drawing.Size(44, 13);
	LYellow.TabIndex = 15;
	LYellow.Text = "Yellow";
	// 
	// LBlue
	// 
	LBlue.AutoSize = true;
	LBlue.BackColor = System.Drawing.Color.Cyan;
	LBlue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
	LBlue.Location = new System.Drawing.Point(23, 129);
	LBlue.Name = "LBlue";
	LBlue.Size = new System.Drawing.Size(32, 13);
	LBlue.TabIndex = 16;
	LBlue.Text = "Blue";
	// 
	// LWhite
	// 
	LWhite.AutoSize = true;
	LWhite.BackColor = System.Drawing.Color.WhiteSmoke;
	LWhite.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
	LWhite.Location = new System.Drawing.Point(23, 165);
	LWhite.Name = "LWhite";
	LWhite.Size = new System.Drawing.Size(40, 13);
	LWhite.TabIndex = 17;
	LWhite.Text = "White";
	// 
	// LIndex
	// 
	LIndex.AutoSize = true;
	LIndex.BackColor = System.Drawing.Color.Gainsboro;
	LIndex.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
	LIndex.Location = new System.Drawing.Point(23, 201);
	LIndex.Name = "LIndex";
	LIndex.Size = new System.Drawing.Size(38, 13);
	LIndex.TabIndex = 18;
	LIndex.Text = "Index";
	// 
	// CGMag
	// 
	CGMag.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
	CGMag.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
	CGMag.FormattingEnabled = true;
	CGMag.Items.AddRange(
			new object[] { "1", "2", "3", "4", "5", "6", "7", "8" });
	CGMag.Location = new System.Drawing.Point(136, 53);
	CGMag.Name = "CGMag";
	CGMag.Size = new System.Drawing.Size(48, 21);
	CGMag.TabIndex = 3;
	// 
	// CYMag
	// 
	CYMag.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
	CYMag.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
	CYMag.FormattingEnabled = true;
	CYMag.Items.AddRange(
			new object[] { "1", "2", "3", "4", "5", "6", "7", "8" });
	CYMag.Location = new System.Drawing.Point(136, 89);
	CYMag.Name = "CYMag";
	CYMag.Size = new System.Drawing.Size(48, 21);
	CYMag.TabIndex = 6;
	// 
	// CBMag
	// 
	CBMag.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
	CBMag.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
	CBMag.FormattingEnabled = true;
	CBMag.Items.AddRange(
			new object[] { "1", "2", "3", "4", "5", "6", "7", "8" });
	CBMag.Location = new System.Drawing.Point(136, 125);
	CBMag.Name = "CBMag";
	CBMag.Size = new System.Drawing.Size(48, 21);
	CBMag.TabIndex = 9;
	// 
	// CWMag
	// 
	CWMag.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
	CWMag.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
	CWMag.FormattingEnabled = true;
	CWMag.Items.AddRange(
			new object[] { "1", "2", "3", "4", "5", "6", "7", "8" });
	CWMag.Location = new System.Drawing.Point(136, 161);
	CWMag.Name = "CWMag";
	CWMag.Size = new System.Drawing.Size(48, 21);
	CWMag.TabIndex = 12;
	// 
	// CIMag
	// 
	CIMag.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
	CIMag.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
	CIMag.FormattingEnabled = true;
	CIMag.Items.AddRange(
			new object[] { "1", "2", "3", "4", "5", "6", "7", "8" });
	CIMag.Location = new System.Drawing.Point(136, 197);
	CIMag.Name = "CIMag";
	CIMag.Size = new System.Drawing.Size(48, 21);
	CIMag.TabIndex = 15;
	// 
	// TBGPage
	// 
	TBGPage.Location = new System.Drawing.Point(204, 53);
	TBGPage.MaxLength = 2;
	TBGPage.Name = "TBGPage";
	TBGPage.Size = new System.Drawing.Size(48, 20);
	TBGPage.TabIndex = 4;
	TBGPage.TextChanged += new System.EventHandler(TBGPage_TextChanged);
	// 
	// TBYPage
	// 
	TBYPage.Location = new System.Drawing.Point(204, 89);
	TBYPage.MaxLength = 2;
	TBYPage.Name = "TBYPage";
	TBYPage.Size = new System.Drawing.Size(48, 20);
	TBYPage.TabIndex = 7;
	TBYPage.TextChanged += new System.EventHandler(TBYPage_TextChanged);
	// 
	// TBBPage
	// 
	TBBPage.Location = new System.Drawing.Point(204, 125);
	TBBPage.MaxLength = 2;
	TBBPage.Name = "TBBPage";
	TBBPage.Size = new System.Drawing.Size(48, 20);
	TBBPage.TabIndex = 10;
	TBBPage.TextChanged += new System.EventHandler(TBBPage_TextChanged);
	// 
	// TBWPage
	// 
	TBWPage.Location = new System.Drawing.Point(204, 161);
	TBWPage.MaxLength = 2;
	TBWPage.Name = "TBWPage";
	TBWPage.Size = new System.Drawing.Size(48, 20);
	TBWPage.TabIndex = 13;
	TBWPage.TextChanged += new System.EventHandler(TBWPage_TextChanged);
	// 
	// TBIPage
	// 
	TBIPage.Location = new System.Drawing.Point(204, 197);
	TBIPage.MaxLength = 2;
	TBIPage.Name = "TBIPage";
	TBIPage.Size = new System.Drawing.Size(48, 20);
	TBIPage.TabIndex = 16;
	TBIPage.TextChanged += new System.EventHandler(TBIPage_TextChanged);
	// 
	// TBGSPage
	// 
	TBGSPage.Location = new System.Drawing.Point(258, 53);
	TBGSPage.MaxLength = 4;
	TBGSPage.Name = "TBGSPage";
	TBGSPage.Size = new System.Drawing.Size(96, 20);
	TBGSPage.TabIndex = 5;
	TBGSPage.TextChanged += new System.EventHandler(TBGSPage_TextChanged);
	// 
	// TBYSPage
	// 
	TBYSPage.Location = new System.Drawing.Point(258, 89);
	TBYSPage.MaxLength = 4;
	TBYSPage.Name = "TBYSPage";
	TBYSPage.Size = new System.Drawing.Size(96, 20);
	TBYSPage.TabIndex = 8;
	TBYSPage.TextChanged += new System.EventHandler(TBYSPage_TextChanged);
	// 
	// TBBSPage
	// 
	TBBSPage.Location = new System.Drawing.Point(258, 125);
	TBBSPage.MaxLength = 4;
	TBBSPage.Name = "TBBSPage";
	TBBSPage.Size = new System.Drawing.Size(96, 20);
	TBBSPage.TabIndex = 11;
	TBBSPage.TextChanged += new System.EventHandler(TBBSPage_TextChanged);
	// 
	// TBWSPage
	// 
	TBWSPage.Location = new System.Drawing.Point(258, 161);
	TBWSPage.MaxLength = 4;
	TBWSPage.Name = "TBWSPage";
	TBWSPage.Size = new System.Drawing.Size(96, 20);
	TBWSPage.TabIndex = 14;
	TBWSPage.TextChanged += new System.EventHandler(TBWSPage_TextChanged);
	// 
	// TBISPage
	// 
	TBISPage.Location = new System.Drawing.Point(258, 197);
	TBISPage.MaxLength = 4;
	TBISPage.Name = "TBISPage";
	TBISPage.Size = new System.Drawing.Size(96, 20);
	TBISPage.TabIndex = 17;
	TBISPage.TextChanged += new System.EventHandler(TBISPage_TextChanged);
	// 
	// LSlash1
	// 
	LSlash1.AutoSize = true;
	LSlash1.BackColor = System.Drawing.Color.Red;
	LSlash1.Location = new System.Drawing.Point(188, 21);
	LSlash1.Name = "LSlash1";
	LSlash1.Size = new System.Drawing.Size(12, 13);
	LSlash1.TabIndex = 23;
	LSlash1.Text = "/";
	// 
	// LSlash2
	// 
	LSlash2.AutoSize = true;
	LSlash2.BackColor = System.Drawing.Color.Lime;
	LSlash2.Location = new System.Drawing.Point(188, 57);
	LSlash2.Name = "LSlash2";
	LSlash2.Size = new System.Drawing.Size(12, 13);
	LSlash2.TabIndex = 24;
	LSlash2.Text = "/";
	// 
	// LSlash3
	// 
	LSlash3.AutoSize = true;
	LSlash3.BackColor = System.Drawing.Color.Yellow;
	LSlash3.Location = new System.Drawing.Point(188, 93);
	LSlash3.Name = "LSlash3";
	LSlash3.Size = new System.Drawing.Size(12, 13);
	LSlash3.TabIndex = 25;
	LSlash3.Text = "/";
	// 
	// LSlash4
	// 
	LSlash4.AutoSize = true;
	LSlash4.BackColor = System.Drawing.Color.Cyan;
	LSlash4.Location = new System.Drawing.Point(188, 129);
	LSlash4.Name = "LSlash4";
	LSlash4.Size = new System.Drawing.Size(12, 13);
	LSlash4.TabIndex = 26;
	LSlash4.Text = "/";
	// 
	// LSlash5
	// 
	LSlash5.AutoSize = true;
	LSlash5.BackColor = System.Drawing.Color.WhiteSmoke;
	LSlash5.Location = new System.Drawing.Point(188, 165);
	LSlash5.Name = "LSlash5";
	LSlash5.Size = new System.Drawing.Size(12, 13);
	LSlash5.TabIndex = 27;
	LSlash5.Text = "/";
	// 
	// LSlash6
	// 
	LSlash6.AutoSize = true;
	LSlash6.BackColor = System.Drawing.Color.Gainsboro;
	LSlash6.Location = new System.Drawing.Point(188, 201);
	LSlash6.Name = "LSlash6";
	LSlash6.Size = new System.Drawing.Size(12, 13);
	LSlash6.TabIndex = 28;
	LSlash6.Text = "/";
	// 
	// FTEditor
	// 
	AcceptButton = BOK;
	AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
	AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
	CancelButton = BCancel;
	ClientSize = new System.Drawing.Size(469, 268);
	Controls.Add(LSlash6);
	Controls.Add(LSlash5);
	Controls.Add(LSlash4);
	Controls.Add(LSlash3);
	Controls.Add(LSlash2);
	Controls.Add(LSlash1);
	Controls.Add(TBISPage);
	Controls.Add(TBWSPage);
	Controls.Add(TBBSPage);
	Controls.Add(TBYSPage);
	Controls.Add(TBGSPage);
	Controls.Add(TBIPage);
	Controls.Add(TBWPage);
	Controls.Add(TBBPage);
	Controls.Add(TBYPage);
	Controls.Add(TBGPage);
	Controls.Add(CIMag);
	Controls.Add(CWMag);
	Controls.Add(CBMag);
	Controls.Add(CYMag);
	Controls.Add(CGMag);
	Controls.Add(LIndex);
	Controls.Add(LWhite);
	Controls.Add(LBlue);
	Controls.Add(LYellow);
	Controls.Add(LGreen);
	Controls.Add(GOthers);
	Controls.Add(PBIndex);
	Controls.Add(PBWhite);
	Controls.Add(PBBlue);
	Controls.Add(PBYellow);
	Controls.Add(PBGreen);
	Controls.Add(TBRSPage);
	Controls.Add(TBRPage);
	Controls.Add(CRMag);
	Controls.Add(LRed);
	Controls.Add(PBRed);
	Controls.Add(BOK);
	Controls.Add(BCancel);
	FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
	MaximizeBox = false;
	MinimizeBox = false;
	Name = "FTEditor";
	ShowInTaskbar = false;
	SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
	StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
	Text = "FastText Editor";
	((System.ComponentModel.ISupportInitialize)(this.PBRed)).EndInit();
	((System.ComponentModel.ISupportInitialize)(this.PBGreen)).EndInit();
	((System.ComponentModel.ISupportInitialize)(this.PBYellow)).EndInit();
	((System.ComponentModel.ISupportInitialize)(this.PBBlue)).EndInit();
	((System.ComponentModel.ISupportInitialize)(this.PBWhite)).EndInit();
	((System.ComponentModel.ISupportInitialize)(this.PBIndex)).EndInit();
	GOthers.ResumeLayout(false);
	GOthers.PerformLayout();
	ResumeLayout(false);
	PerformLayout();
	}
#endregion
}	// End of Class
}	// End of namespace

/*
 * Routes mouse and keyboard input for the page viewer. Mouse positions become cell coordinates for
 * the hover status or the selection. Ctrl shortcuts and command keys edit the selected byte, run
 * file and page actions, switch modes, and go through TTClipboard according to the current
 * ClipBehaviour. Most editing paths check that a page is shown, that a cell is selected and that
 * no input box has focus. After each change to page data, they set FileMgr.Modified.
 */
using System.Windows.Forms;

namespace TeletextMeddler
{
	public class TTCursor
	{
		public TTCursor(Main fIn, TTViewer tvIn, TTAddressBar aIn, TTStatusBar sbIn)
		{
			_Main        = fIn;
			Viewer       = tvIn;
			_AddressBar  = aIn;
			_StatusBar   = sbIn;
			_Clipboard   = new TTClipboard(Viewer);
			Selected     = new TTCSelected(this, Viewer);
			_QList       = new TTQuickList(TTUI.RClick);
			_HoverXY     = new TTXY();
		}
		/// <summary>
		/// Clamps negative pixels to 0, divides by 12, then caps at column 39 and row 24; the point
		/// (130, 300) gives (10, 25), and the row is capped to 24.
		/// </summary>
		private void ViewerXY(MouseEventArgs mIn)
		{
			int iW = mIn.X;
			int iH = mIn.Y;
			if (iW < 0)
				iW = 0;
			if (iH < 0)
				iH = 0;
			iW /= 12;
			iH /= 12;
			if (iW > 39)
				iW = 39;
			if (iH > 24)
				iH = 24;
			_HoverXY.X = (byte)iW;
			_HoverXY.Y = (byte)iH;
		}
		public void HoverXY(MouseEventArgs mIn)
		{
			// The hover position is shown only while no cell is selected.
			if (!Selected.Enabled)
			{
				ViewerXY(mIn);
				UpdateStatus(_HoverXY);
			}
		}
		public void ClickXY(MouseEventArgs mIn)
		{
			ViewerXY(mIn);
			// Selected.XY becomes the same object as _HoverXY, so once the selection is disabled,
			// later hover moves rewrite the selected position too.
			Selected.XY = _HoverXY;
			Selected.Enabled = true;
		}
		public void Refresh()
		{
			UpdateStatus(Selected.XY);
			// Keeps the paste item in step with whether the current packet row was copied.
			TTUI.MSRPaste.Enabled = Filled(Selected.XY.Packet);
		}
		public void Reset()
		{
			Selected.Enabled = false;
		}
		private void UpdateStatus(TTXY xyIn)
		{
			_StatusBar.X = xyIn.X;
			_StatusBar.Y = xyIn.Y;
			// Debug mode shows the raw stored byte; otherwise the value from Get is shown.
			if (!Viewer.Blank)
				_StatusBar.Data =
						TTSettings.Debug ? Viewer.Page.Data.Raw(xyIn) : Viewer.Page.Data.Get(xyIn);
		}

		public void IntCopy()
		{
			_Clipboard.InternalCopy(Selected.XY);
		}
		public void IntCopy27()
		{
			_Clipboard.InternalCopy27();
		}
		public void ExtCopy()
		{
			_Clipboard.ExternalCopy(Selected.XY);
		}
		public void IntPaste()
		{
			_Clipboard.InternalPaste(Selected.XY);
			// Modified is set even when the paste writes nothing, for example when the row was
			// never copied.
			_Main.FileMgr.Modified = true;
		}
		public void IntPaste27()
		{
			_Clipboard.InternalPaste27();
			_Main.FileMgr.Modified = true;
		}
		public void ExtPaste()
		{
			_Clipboard.ExternalPaste(Selected.XY);
			_Main.FileMgr.Modified = true;
		}
		public void CFlagCopy()
		{
			_Clipboard.CFlagCopy();
		}
		public void CFlagPaste()
		{
			_Clipboard.CFlagPaste();
			_Main.FileMgr.Modified = true;
		}
		public bool Filled(byte bIn)
		{
			return _Clipboard.Filled(bIn);
		}
		public void Menu()
		{
			if (!Viewer.Blank)
			{
				_QList.Set = Viewer.Page.Data.Get(Selected.XY);
			}
		}
		private bool Focused
		{
			get
			{
				// Returns false while any address, flag, character, language, CRC or fast-text box
				// has focus, so keystrokes go to that control instead of the page.
				if (TTUI.ABMag.Focused  ||
				    TTUI.ABPage.Focused ||
				    TTUI.ABSPage.Focused||
				    TTUI.ABInst.Focused ||
				    TTUI.CFlags.Focused ||
				    TTUI.TBChar.Focused ||
				    TTUI.CLang.Focused  ||
				    TTUI.TBCRC.Focused
				    )
					return false;
				for (byte i = 0; i < 6; i++)
					if (TTUI.FTPage[i].Focused || TTUI.FTSPage[i].Focused)
						return false;
				return true;
			}
		}
		public void CTRL(KeyEventArgs kIn)
		{
			if (kIn.Control)
				switch (kIn.KeyCode)
				{
				case Keys.Add:
					if (Selected.Enabled && Focused)
					{
						kIn.Handled = true;
						_Main.FileMgr.Modified = true;
						// Adds one, masks to seven bits and applies parity, so 0x7F wraps to 0x00;
						// in the subtract case 0x00 becomes 0x7F, because -1 & 0x7F is 0x7F.
						Selected.Data = TTEncoding.Parity((byte)(Selected.Data + 1 & 0x7F));
						Viewer.Refresh();
					}
					break;
				case Keys.Subtract:
					if (Selected.Enabled && Focused)
					{
						kIn.Handled = true;
						_Main.FileMgr.Modified = true;
						Selected.Data = TTEncoding.Parity((byte)(Selected.Data - 1 & 0x7F));
						Viewer.Refresh();
					}
					break;
				case Keys.O:
					_Main.OpenFileDialog();
					break;
				case Keys.S:
					_Main.SaveFile();
					break;
				case Keys.C:
					if (Focused && !Viewer.Blank)
					{
						// Ctrl+C is marked handled before the mode is checked; the Ctrl+V branch
						// below does not set Handled.
						kIn.Handled = true;
						switch (TTSettings.ClipboardBehaviour)
						{
						case ClipBehaviour.External:
						{
							if (Selected.Enabled)
								ExtCopy();
							break;
						}
						case ClipBehaviour.Internal:
						{
							if (Selected.Enabled)
								IntCopy();
							break;
						}
						case ClipBehaviour.FastText:
						{
							IntCopy27();
							break;
						}
						case ClipBehaviour.CFlags:
						{
							CFlagCopy();
							break;
						}
						}
					}
					break;
				case Keys.V:
					if (Focused && !Viewer.Blank)
						switch (TTSettings.ClipboardBehaviour)
						{
						case ClipBehaviour.External:
						{
							if (Selected.Enabled)
								ExtPaste();
							break;
						}
						case ClipBehaviour.Internal:
						{
							if (Selected.Enabled)
								IntPaste();
							break;
						}
						case ClipBehaviour.FastText:
						{
							IntPaste27();
							break;
						}
						case ClipBehaviour.CFlags:
						{
							CFlagPaste();
							break;
						}
						}
					break;
				case Keys.B:
					if (!Viewer.Blank)
						Viewer.Brute();
					break;
				case Keys.D:
					if (TTSettings.Debug && !Viewer.Blank)
						_Main.DeleteLine();
					break;
				case Keys.L:
					if (TTSettings.Debug && !Viewer.Blank)
					{
						_Main.FileMgr.Modified = true;
						// Steps to the next Lang value and wraps back to English once it passes
						// Arabic.
						Viewer.Page.Language++;
						if (Viewer.Page.Language > Lang.Arabic)
							Viewer.Page.Language = Lang.English;
						Viewer.Refresh();
					}
					break;
				case Keys.R:
					if (!Viewer.Blank)
						_Main.RenumberPage();
					break;
				case Keys.Y:
					if (TTSettings.Debug)
					{
						TTSettings.Nag = !TTSettings.Nag;
						TTDebug.Message(TTSettings.Nag ? "Prompts ON" : "Prompts OFF");
					}
					break;
				case Keys.T:
					TTSettings.Graphics = !TTSettings.Graphics;
					Viewer.Refresh();
					break;
				case Keys.N:
					_Main.NewPage();
					break;
				}
		}
		public void Command(Keys kIn)
		{
			if (!Viewer.Blank)
			{
				switch (kIn)
				{
				case Keys.F5:
					Viewer.Refresh();
					break;
				case Keys.F12:
					// Advances to the next ClipBehaviour value, wraps past CFlags back to
					// External, and names the new mode in the status bar.
					TTSettings.ClipboardBehaviour++;
					if (TTSettings.ClipboardBehaviour > ClipBehaviour.CFlags)
						TTSettings.ClipboardBehaviour = ClipBehaviour.External;
					switch (TTSettings.ClipboardBehaviour)
					{
					case ClipBehaviour.External:
						_StatusBar.Message = "CTRL Keys: Windows Clipboard";
						break;
					case ClipBehaviour.Internal:
						_StatusBar.Message = "CTRL Keys: Internal Clipboard";
						break;
					case ClipBehaviour.FastText:
						_StatusBar.Message = "CTRL Keys: FastText";
						break;
					case ClipBehaviour.CFlags:
						_StatusBar.Message = "CTRL Keys: Control Flags";
						break;
					}
					break;
				}
				// Page navigation and editing keys work only while no input box has focus.
				if (Focused)
				{
					switch (kIn)
					{
					case Keys.PageUp:
						_AddressBar.Back();
						break;
					case Keys.PageDown:
						_AddressBar.Next();
						break;
					case Keys.Delete:
						_AddressBar.Delete();
						_Main.FileMgr.Modified = true;
						break;
					}
					if (Selected.Enabled) switch (kIn)
					{
					case Keys.F5:
						// F5 does nothing here because it was already handled above.
						break;
					case Keys.Escape:
						Selected.Enabled = false;
						break;
					case Keys.F1:
						Menu();
						// F1–F3 apply the first, second or third quick-list suggestion for the
						// byte under the cursor, when the list has that many.
						if (_QList.SubList.Count > 0)
							Set(_QList.SubList[0]);
						break;
					case Keys.F2:
						Menu();
						if (_QList.SubList.Count > 1)
							Set(_QList.SubList[1]);
						break;
					case Keys.F3:
						Menu();
						if (_QList.SubList.Count > 2)
							Set(_QList.SubList[2]);
						break;
					case Keys.F4:
						// F4 flips bit 0x40 of the current byte.
						Set((byte)(Selected.Data ^ 0x40));
						break;
					case Keys.F6:
						_StatusBar.HarmonizeCRC();
						_Main.FileMgr.Modified = true;
						break;
					case Keys.Back:
						// In packet 0, backspace works only from column 9, so columns 0–8 are
						// never blanked this way; Set writes 0x20 without adding parity.
						if (Selected.XY.Packet > 0 || Selected.XY.Column > 8)
						{
							Selected.Left();
							Set(0x20);
						}
						break;
					case Keys.Apps:
						Menu();
						TTUI.RClick.Show(
								TTUI.Cursor.Parent.PointToScreen(TTUI.Cursor.Location)
								);
						break;
					case Keys.Up:
						Selected.Up();
						break;
					case Keys.Down:
						Selected.Down();
						break;
					case Keys.Left:
						Selected.Left();
						break;
					case Keys.Right:
						Selected.Right();
						break;
					case Keys.Enter:
						Selected.CRLF();
						break;
					}
				}
			}
		}
		public void Input(KeyPressEventArgs kIn)
		{
			if (!Viewer.Blank && Selected.Enabled && Focused)
				if (Selected.XY.Packet > 0 || Selected.XY.Column > 7)
				{
					byte bChar = TTCodePage.Code(Viewer.Page.Language, kIn.KeyChar);
					if (bChar != 0xFF)
					{
						kIn.Handled = true;
						_Main.FileMgr.Modified = true;
						Selected.Data = TTEncoding.Parity(bChar);
						Viewer.Refresh();
						Selected.Right();
					}
				}
		}
		/// <summary>
		/// Writes the byte exactly as given, without adding parity as Input and the Ctrl +/- keys
		/// do.
		/// </summary>
		public void Set(byte bIn)
		{
			if (!Viewer.Blank && Selected.Enabled && Focused)
			{
				_Main.FileMgr.Modified = true;
				Viewer.Page.Data.Set(Selected.XY, bIn);
				Viewer.Refresh();
			}
		}

		private readonly Main _Main;
		private readonly TTViewer Viewer;
		private readonly TTAddressBar _AddressBar;
		private readonly TTStatusBar _StatusBar;
		private readonly TTClipboard _Clipboard;
		private readonly TTCSelected Selected;
		private readonly TTQuickList _QList;
		private readonly TTXY _HoverXY;
	}
}

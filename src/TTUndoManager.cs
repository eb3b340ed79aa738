/*
 * Keeps undo and redo histories of page edits as snapshots of the state an edit is about to
 * change. NotifyChange records the present state of the affected part into the undo list and
 * clears redo. Undo and Redo take the newest entry from one list, snapshot the present state of
 * the same part into the other list, then write the stored snapshot back, so each step swaps live
 * and saved state. A net edit counter decides whether the file still differs from its last saved
 * state, and the Undo and Redo menu items track the list contents.
 */
using System.Collections.Generic;

namespace TeletextMeddler
{
    /// <summary>
    /// Chooses what Preserve copies and how Apply restores it.
    /// </summary>
    public enum UndoStates
    {
        None,       // No undo operation
        Char,       // One character
        Packet,     // One whole packet
        Page,       // Whole page
        Address,    // Page number
        FastText,   // FastText
        MoveFT,     // Packet and FastText
        Flags,      // Page Information
        Lang,        // Page language
        CRC        // Page CRC
    }

    /// <summary>
    /// Besides labelling an entry, the action changes replay: Backspace and Input move the cursor
    /// for Char entries, Move and Delete widen the FastText restore to 40 cells, and Delete skips
    /// the page jump in Undo and Redo.
    /// </summary>
    public enum UndoAction
    {
        Input,
        Change,
        Backspace,
        Cut,
        Paste,
        Move,
        Delete,
        Flags,
        FastText
    }

    // Used for Undo/Redo entries
    public class TTUndoEntry
    {
        public UndoStates Kind { get; set; }
        public UndoAction Action { get; set; }
        public TTPage Page { get; set; }
        public TTXY Loc { get; set; }
        /// <summary>
        /// Its runtime type depends on Kind and must match the cast Apply uses: int for Page,
        /// TTMPSI for Address, byte[] for Packet and FastText (null when the page had no packet
        /// 27), byte for Char, ushort for CRC, byte[][] for MoveFT, bool[14] for Flags and Lang for
        /// Lang.
        /// </summary>
        public object Data { get; set; }

        public TTUndoEntry()
        {
            // Kind None marks an empty entry, which Apply only logs.
            Kind = UndoStates.None;
        }
    }

    public class TTUndoManager
    {
        /// <summary>
        /// Index 0 is the oldest entry; the end of each list is its top.
        /// </summary>
        readonly List<TTUndoEntry> undoStack = new List<TTUndoEntry>();
        readonly List<TTUndoEntry> redoStack = new List<TTUndoEntry>();

        readonly TTCursor Cursor;
        readonly TTFileManager FileMgr;

        public bool Available
        {
            get { return 0 < undoStack.Count; }
            set
            {
                // Setting false wipes both histories and disables both menu items; setting true
                // only re-enables items whose list is non-empty.
                if (!value)
                {
                    undoStack.Clear();
                    TTUI.MUndo.Enabled = false;
                    RedoAvailable = false;
                }
                else
                {
                    if (Available) { TTUI.MUndo.Enabled = true; }
                    if (RedoAvailable) { TTUI.MRedo.Enabled = true; }
                }
            }
        }

        public bool RedoAvailable
        {
            get { return 0 < redoStack.Count; }
            set
            {
                // Any assigned value, true or false, clears the redo list.
                redoStack.Clear();
                TTUI.MRedo.Enabled = false;
            }
        }

        /// <summary>
        /// OpsSinceUndo is the net edit count since the last ResetModified: edits and redos add
        /// one, undos subtract one, so zero means back at the saved state. UndoModified latches
        /// true once that return is impossible.
        /// </summary>
        int OpsSinceUndo = 0;
        bool UndoModified = false;

        public TTUndoManager(TTCursor crIn, TTFileManager fmIn)
        {
            Cursor = crIn;
            FileMgr = fmIn;
        }

        public void NotifyChange(UndoStates whatChanged, UndoAction uAction, TTPage pgChanged)
        {
            // The entry is keyed to the cursor cell, which also picks the row for Packet and
            // MoveFT snapshots.
            TTXY _Loc = new TTXY(Cursor.Location.X, Cursor.Location.Y);

            Preserve(whatChanged, uAction, pgChanged, _Loc, undoStack);
            // Once MaxUndo is exceeded, the oldest entries go first.
            while (undoStack.Count > TTSettings.MaxUndo) { undoStack.RemoveAt(0); }

            // If the user did an undo, and then applied a change to a different
            // page, the file will also be "unmodified".
            if (!UndoModified && OpsSinceUndo < 0) { UndoModified = true; }
            // E.g. save, undo once (counter −1), then edit: the redo list is cleared, so the saved
            // state can't return and the file stays modified until ResetModified.
            Modified(true);
            Available = true;
            // A new edit makes the redo list obsolete, so it is discarded.
            RedoAvailable = false;
        }

        /// <summary>
        /// Snapshots the part of pgChanged named by whatChanged onto ueStack; Pop also calls it, to
        /// save the present state before Apply overwrites it.
        /// </summary>
        void Preserve(UndoStates whatChanged, UndoAction whereChanged, TTPage pgChanged, TTXY _Loc, List<TTUndoEntry> ueStack)
        {
            switch (whatChanged)
            {
                case UndoStates.Page:
                    // Only the address bar's selected instance is stored as Data; the page object
                    // itself goes in Page.
                    ueStack.Add(new TTUndoEntry()
                    {
                        Kind = UndoStates.Page,
                        Action = whereChanged,
                        Page = pgChanged,
                        Loc = _Loc,
                        Data = TTBB.AddressBar.Selected.Instance
                    });
                    break;
                case UndoStates.Address:
                    {
                        // Renumber in Apply receives this value, restoring the old number together
                        // with the instance.
                        TTMPS mCurrent = pgChanged.ID;
                        ueStack.Add(new TTUndoEntry()
                        {
                            Kind = UndoStates.Address,
                            Action = whereChanged,
                            Page = pgChanged,
                            Loc = _Loc,
                            Data = new TTMPSI()
                            {
                                Mag = mCurrent.Mag,
                                Page = mCurrent.Page,
                                SubPage = mCurrent.SubPage,
                                Instance = TTBB.AddressBar.Selected.Instance
                            }
                        });
                        break;
                    }
                case UndoStates.Packet:
                    ueStack.Add(new TTUndoEntry()
                    {
                        Kind = UndoStates.Packet,
                        Action = whereChanged,
                        Page = pgChanged,
                        Loc = _Loc,
                        Data = pgChanged.Data.ClonePacket(_Loc.Packet)
                    });
                    break;
                // Packet 27 (0x1B) holds the FastText data; a null snapshot records that it was
                // absent, and restoring null removes the packet.
                case UndoStates.FastText:
                    ueStack.Add(new TTUndoEntry()
                    {
                        Kind = UndoStates.FastText,
                        Action = whereChanged,
                        Page = pgChanged,
                        Loc = _Loc,
                        Data = pgChanged.Data.HasPacket(27) ? pgChanged.Data.ClonePacket(0x1B) : null
                    });
                    break;
                case UndoStates.Char:
                    ueStack.Add(new TTUndoEntry()
                    {
                        Kind = UndoStates.Char,
                        Action = whereChanged,
                        Page = pgChanged,
                        Loc = _Loc,
                        Data = pgChanged.Data.Raw(_Loc)
                    });
                    break;
                case UndoStates.CRC:
                    ueStack.Add(new TTUndoEntry()
                    {
                        Kind = UndoStates.CRC,
                        Action = whereChanged,
                        Page = pgChanged,
                        Loc = _Loc,
                        Data = pgChanged.CRC
                    });
                    break;
                case UndoStates.MoveFT:
                    // Element 0 is the FastText packet or null and element 1 the cursor row; Apply
                    // restores them in that order.
                    ueStack.Add(new TTUndoEntry()
                    {
                        Kind = UndoStates.MoveFT,
                        Action = whereChanged,
                        Page = pgChanged,
                        Loc = _Loc,
                        Data = new byte[2][]
                        {
                            pgChanged.Data.HasPacket(0x1B) ? pgChanged.Data.ClonePacket(0x1B) : null,
                            pgChanged.Data.ClonePacket(_Loc.Packet)
                        }
                    });
                    break;
                case UndoStates.Flags:
                    {
                        // Note: this implementation is inefficient because it's
                        // an array of 14 bools when it only needs 14 bits.
                        bool[] bStates = new bool[14];
                        // Copies the 14 control flags into a new array, so the snapshot stays
                        // fixed as the page's flags change.
                        for (byte poi = 0; poi < 14; poi++)
                        {
                            bStates[poi] = pgChanged.Control[poi];
                        }
                        ueStack.Add(new TTUndoEntry()
                        {
                            Kind = UndoStates.Flags,
                            Action = whereChanged,
                            Page = pgChanged,
                            Loc = _Loc,
                            Data = bStates // i.e. The old Data
                        });
                        break;
                    }
                case UndoStates.Lang:
                    ueStack.Add(new TTUndoEntry()
                    {
                        Kind = UndoStates.Lang,
                        Action = whereChanged,
                        Page = pgChanged,
                        Loc = _Loc,
                        Data = pgChanged.Language // i.e. The old Data
                    });
                    break;
                case UndoStates.None:
                default:
                    TTDebug.Message("Bug: No UndoState specified.");
                    break;
            }
        }

        /// <summary>
        /// Writes a snapshot back to its page; bUndo matters only for Page entries and for where
        /// the cursor lands after a Char entry.
        /// </summary>
        void Apply(TTUndoEntry ueIn, bool bUndo)
        {
            switch (ueIn.Kind)
            {
                case UndoStates.Page:
                    // Undoing re-inserts the deleted page at its stored instance; redoing deletes
                    // it again.
                    if (bUndo)
                    {
                        // Get it back
                        TTBB.Binder.Add(ueIn.Page, (int)ueIn.Data);
                        TTBB.StatusBar.Pages = TTBB.Binder.Count;
                        TTBB.AddressBar.GoToPage(ueIn.Page);
                    }
                    else
                    {
                        // Delete it again
                        TTBB.Binder.Delete(ueIn.Page);
                        TTBB.StatusBar.Pages = TTBB.Binder.Count;
                        TTBB.AddressBar.Reverse();
                    }
                    break;
                case UndoStates.Address:
                    TTMPSI mRestore = (TTMPSI)ueIn.Data;
                    TTBB.Binder.Renumber(ueIn.Page, mRestore);
                    TTBB.AddressBar.GoToPage(ueIn.Page);
                    break;
                case UndoStates.Packet:
                    {
                        byte[] bData = (byte[])ueIn.Data;
                        RestorePacket(ueIn, bData);
                        break;
                    }
                case UndoStates.FastText:
                    RestoreFastText(ueIn, (byte[])ueIn.Data);
                    break;
                case UndoStates.Char:
                    // Cursor placement: Backspace puts it one right of Loc on undo and at Loc on
                    // redo, a redone Input one right of Loc, anything else at Loc; e.g. Loc X 5
                    // gives 6 or 5.
                    ueIn.Page.Data.Set(ueIn.Loc, (byte)ueIn.Data);
                    // Fix cursor position if needed
                    if (UndoAction.Backspace == ueIn.Action)
                    {
                        TTXY xyFix = new TTXY()
                        {
                            X = (byte)(ueIn.Loc.X + (bUndo ? 1 : 0)),
                            Y = ueIn.Loc.Y
                        };
                        Cursor.Location = xyFix;
                    }
                    else if (!bUndo && UndoAction.Input == ueIn.Action)
                    {
                        TTXY xyFix = new TTXY()
                        {
                            X = (byte)(ueIn.Loc.X + 1),
                            Y = ueIn.Loc.Y
                        };
                        Cursor.Location = xyFix;
                    }
                    else
                    {
                        Cursor.Location = ueIn.Loc;
                    }
                    TTBB.Viewer.Refresh(ueIn.Loc.Packet);
                    break;
                case UndoStates.CRC:
                    ushort usOldCRC = (ushort)ueIn.Data;
                    ueIn.Page.CRC = usOldCRC;
                    TTBB.StatusBar.PageCRC = usOldCRC;
                    break;
                case UndoStates.MoveFT:
                    {
                        byte[][] bData = (byte[][])ueIn.Data;
                        RestoreFastText(ueIn, bData[0]);
                        RestorePacket(ueIn, bData[1]);
                        break;
                    }
                case UndoStates.Flags:
                    {
                        bool[] oldStates = (bool[])ueIn.Data;
                        for (byte poi = 0; poi < 14; poi++)
                        {
                            ueIn.Page.Control[poi] = oldStates[poi];
                        }
                        // The header row is rebuilt from the restored flags before the flag
                        // controls are refreshed.
                        ueIn.Page.RewriteHeader();
                        TTBB.Viewer.PopulateFlags();
                        if (TTSettings.Control) { TTBB.Viewer.Refresh(0); } // Only needed in CONTROL mode.
                    }
                    break;
                case UndoStates.Lang:
                    Lang oldLang = (Lang)ueIn.Data;
                    TTBB.Viewer.Page.SetLanguage(oldLang);
                    TTBB.Viewer.Refresh();
                    break;
                case UndoStates.None:
                default:
                    TTDebug.Message("Bug: Tried to undo/redo nothing.");
                    break;
            }
        }

        /// <summary>
        /// Takes the top entry of ueA for replay after recording the present state of the same part
        /// onto ueB; the caller then applies the returned entry.
        /// </summary>
        TTUndoEntry Pop(List<TTUndoEntry> ueA, List<TTUndoEntry> ueB, bool bUndo)
        {
            // Stack A to Stack B
            if (ueA.Count < 1)
            {
                // An empty ueA yields a Kind None entry, which Apply only reports, and the
                // matching menu item is turned off.
                TTDebug.Message("Bug: Stack A is empty, yet pop called.");
                if (bUndo) { TTUI.MUndo.Enabled = false; }
                else { TTUI.MRedo.Enabled = false; }
                return new TTUndoEntry();
            }

            TTUndoEntry ueIn = ueA[ueA.Count - 1];

            ueA.RemoveAt(ueA.Count - 1);
            // Must run before Apply, or the state for the opposite step would already be
            // overwritten.
            Preserve(ueIn.Kind, ueIn.Action, ueIn.Page, ueIn.Loc, ueB);

            if (bUndo)
            {
                // ueA is the undo list on undo and the redo list on redo, hence the swapped
                // assignments.
                TTUI.MUndo.Enabled = 0 < ueA.Count;
                TTUI.MRedo.Enabled = 0 < ueB.Count;
            }
            else
            {
                TTUI.MUndo.Enabled = 0 < ueB.Count;
                TTUI.MRedo.Enabled = 0 < ueA.Count;
            }
            return ueIn;
        }

        void RestorePacket(TTUndoEntry ueIn, byte[] undoData)
        {
            // Restores all 40 cells of the entry's row and puts the cursor back where the edit
            // began.
            for (byte cel = 0; cel < 40; cel++)
            {
                ueIn.Page.Data.Set(cel, ueIn.Loc.Packet, undoData[cel]);
            }
            Cursor.Location = ueIn.Loc;
            TTBB.Viewer.Refresh(ueIn.Loc.Packet);
        }

        void RestoreFastText(TTUndoEntry ueIn, byte[] ftData)
        {
            if (ftData != null)
            {
                // Move and Delete entries restore all 40 cells; others restore cells 0–37 and
                // leave the last two as they are.
                bool overrun = (ueIn.Action == UndoAction.Move || ueIn.Action == UndoAction.Delete);
                for (byte cel = 0; cel < (overrun ? 40 : 38); cel++)
                {
                    ueIn.Page.Data.Set(cel, 0x1B, ftData[cel]);
                }
            }
            else
            {
                ueIn.Page.Data.Remove(0x1B);
                ueIn.Page.FastText = new TTFastText();
            }
            // The page's FastText object is re-read from packet 27 after the raw cells change.
            ueIn.Page.ExtractFastText();
            TTBB.Viewer.Refresh(0x1B);
        }

        void Modified(bool bInc)
        {
            // Once latched, the counter is frozen and the file counts as modified whichever way
            // the step goes.
            if (!UndoModified)
            {
                if (bInc) { OpsSinceUndo++; }
                else { OpsSinceUndo--; }
                // E.g. two edits (2), then two undos (0): the file reads as unmodified again.
                FileMgr.Modified = (0 != OpsSinceUndo);
            }
            else
            {
                FileMgr.Modified = true;
            }
        }

        /// <summary>
        /// Marks the current state as the saved one; both histories are kept.
        /// </summary>
        public void ResetModified()
        {
            OpsSinceUndo = 0;
            UndoModified = false;
            FileMgr.Modified = false;
        }

        public void Undo()
        {
            // Stack to Stack with action
            if (Available)
            {
                TTUndoEntry ueIn = Pop(undoStack, redoStack, true);
                // Jumps to the entry's page first when it isn't the one shown, except for Page
                // entries and Delete actions.
                if ((ueIn.Page != TTBB.Viewer.Page) && (UndoStates.Page != ueIn.Kind) && (UndoAction.Delete != ueIn.Action))
                {
                    TTBB.AddressBar.GoToPage(ueIn.Page);
                }
                Apply(ueIn, true);
                // Counts the undo as one edit backwards for the modified state.
                Modified(false);
            }
        }

        public void Redo()
        {
            if (RedoAvailable)
            {
                TTUndoEntry ueIn = Pop(redoStack, undoStack, false);
                if ((ueIn.Page != TTBB.Viewer.Page) && (UndoStates.Page != ueIn.Kind) && (UndoAction.Delete != ueIn.Action))
                {
                    TTBB.AddressBar.GoToPage(ueIn.Page);
                }
                Apply(ueIn, false);
                Modified(true);
            }
        }

        // Reset the entire system.
        public void Reset()
        {
            // Clears both histories and menu items, then treats the current state as saved.
            Available = false;
            ResetModified();
        }
    }
}

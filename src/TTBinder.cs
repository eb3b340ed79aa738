/*
 * Reads, edits and writes teletext packet files as a sorted tree of pages. Load reads fixed
 * 42-byte records into packets and hands each valid one to the private packet Add. That Add
 * assembles pages in one slot per magazine and files each finished page through the public page
 * Add. Finish must run after the last packet so that pages still being assembled reach the tree.
 * Renumber and Delete keep the tree and Count in step. Save walks the tree through the Keys
 * overloads and writes each stored packet back as a 42-byte record.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;


namespace TeletextMeddler {
    public class TTBinder {
        public int Count { get; private set; }

        /// <summary>
        /// Magazine maps to page, page to subpage, and subpage to a list of instances; SortedList
        /// keeps each key level ordered, so Keys and Save enumerate in ascending order, while
        /// instances stay in insertion order.
        /// </summary>
        private readonly SortedList<byte, SortedList<byte, SortedList<ushort, List<TTPage>>>> _pgTree
            = new SortedList<byte, SortedList<byte, SortedList<ushort, List<TTPage>>>>();
        /// <summary>
        /// Holds one page under construction per magazine, indexed directly by MagNumber, so a
        /// packet's MagNumber must be below 9; a slot is emptied only by Finish.
        /// </summary>
        private readonly TTPage[] _pgInProgress = new TTPage[9];

        // Create a new empty page from UI
        public void New(TTMPS pID) { TTPage n = new TTPage(pID); n.RewriteHeader(); Add(n); }

        // Add a TTPacket to a partially constructed page
        private void Add(TTPacket pktIn) {
            // A packet 0 closes the page being built for its magazine and opens a new one, so each
            // later packet joins the latest header of its own magazine even when other magazines'
            // packets are interleaved.
            if (pktIn.PacketNumber == 0) {
                // When they're reached packet 0, the current page being constructed is done
                if (_pgInProgress[pktIn.MagNumber] != null) Add(_pgInProgress[pktIn.MagNumber]);
                _pgInProgress[pktIn.MagNumber] = new TTPage(pktIn);
            }
            else {
                // Only add packets positively known to be part of the current page being constructed
                if (_pgInProgress[pktIn.MagNumber] != null) {
                    bool isBlank = true;
                    // A packet whose data bytes are all 32 is skipped; a zero-length data array
                    // also counts as blank.
                    for (byte i = 0; i < pktIn.Data.Length; i++) if (pktIn.Data[i] != 32) { isBlank = false; break; }
                    if (!isBlank) _pgInProgress[pktIn.MagNumber].Add(pktIn);
                }
            }
        }

        // Add a TTPage to the tree
        public void Add(TTPage pIn) {
            // These containers are allocated on every call; each branch below uses only those for
            // the levels that are still missing.
            SortedList<byte, SortedList<ushort, List<TTPage>>> tMag = new SortedList<byte, SortedList<ushort, List<TTPage>>>();
            SortedList<ushort, List<TTPage>> tPg = new SortedList<ushort, List<TTPage>>();
            List<TTPage> tIns = new List<TTPage>();
            if (!_pgTree.ContainsKey(pIn.ID.Mag)) {
                // Add Magazine to tree
                _pgTree.Add(pIn.ID.Mag, tMag);
                _pgTree[pIn.ID.Mag].Add(pIn.ID.Page, tPg);
                _pgTree[pIn.ID.Mag][pIn.ID.Page].Add(pIn.ID.SubPage, tIns);
                _pgTree[pIn.ID.Mag][pIn.ID.Page][pIn.ID.SubPage].Add(pIn);
            }
            else if (!_pgTree[pIn.ID.Mag].ContainsKey(pIn.ID.Page)) {
                // Add Page Number to tree
                _pgTree[pIn.ID.Mag].Add(pIn.ID.Page, tPg);
                _pgTree[pIn.ID.Mag][pIn.ID.Page].Add(pIn.ID.SubPage, tIns);
                _pgTree[pIn.ID.Mag][pIn.ID.Page][pIn.ID.SubPage].Add(pIn);
            }
            else if (!_pgTree[pIn.ID.Mag][pIn.ID.Page].ContainsKey(pIn.ID.SubPage)) {
                // Add subpage to tree
                _pgTree[pIn.ID.Mag][pIn.ID.Page].Add(pIn.ID.SubPage, tIns);
                _pgTree[pIn.ID.Mag][pIn.ID.Page][pIn.ID.SubPage].Add(pIn);
            }
            else {
                // Instance of subpage already in tree
                _pgTree[pIn.ID.Mag][pIn.ID.Page][pIn.ID.SubPage].Add(pIn);
            }
            // Count is the total number of page instances across the whole tree.
            Count++;
        }

        // Add in the tail end of page construction
        private void Finish() {
            // Moves every magazine's unfinished page into the tree and clears its slot, so the
            // next load starts with no page in progress.
            for (byte i = 0; i < 9; i++) {
                if (_pgInProgress[i] != null) {
                    Add(_pgInProgress[i]);
                    _pgInProgress[i] = null;
                }
            }
        }

        // Change a page(s) numbers
        public void Renumber(TTPage pIn, TTMPS newID) {
            // Delete has to run before the ID changes because it finds the page by its current ID;
            // if the page is not found, only a debug message results, and the page is still added
            // under the new ID, raising Count.
            Delete(pIn);
            pIn.ID = newID;
            // The header and the FT cache are rewritten after the ID change and before the page is
            // filed again.
            pIn.RewriteHeader();
            pIn.WriteFTCache();
            Add(pIn);
        }

        // Delete a page
        public void Delete(TTPage pIn) {
            // The && chain stops at the first missing level, so no indexer throws; Count drops
            // only when Remove reports that this list held the page.
            if (_pgTree.ContainsKey(pIn.ID.Mag) &&
                _pgTree[pIn.ID.Mag].ContainsKey(pIn.ID.Page) &&
                _pgTree[pIn.ID.Mag][pIn.ID.Page].ContainsKey(pIn.ID.SubPage) &&
                _pgTree[pIn.ID.Mag][pIn.ID.Page][pIn.ID.SubPage].Remove(pIn)) {
                // Page instance located and deleted
                Count--;
                // If it was the last instance of the subpage, remove subpage
                if (_pgTree[pIn.ID.Mag][pIn.ID.Page][pIn.ID.SubPage].Count == 0) {
                    // Empty levels are pruned from the bottom up, so no magazine, page or subpage
                    // without instances remains for Keys to report.
                    _pgTree[pIn.ID.Mag][pIn.ID.Page].Remove(pIn.ID.SubPage);
                    // If it was the last subpage for that page, remove page
                    if (_pgTree[pIn.ID.Mag][pIn.ID.Page].Count == 0) {
                        _pgTree[pIn.ID.Mag].Remove(pIn.ID.Page);
                        // If it was the last page for that magazine, remove magazine
                        if (_pgTree[pIn.ID.Mag].Count == 0) _pgTree.Remove(pIn.ID.Mag);
                    }
                }
            }
            else TTDebug.Message("Problem: Page deletion failed.");
        }

        // Get a set of Magazine page number indices from the tree
        public IList<byte> Keys() { return _pgTree.Keys; }
        /// <summary>
        /// Returns SortedList's live key view, so deleting or adding pages while iterating over it
        /// makes the enumeration throw; a missing magazine is logged and the exception rethrown.
        /// </summary>
        public IList<byte> Keys(byte mg) {
            try { return _pgTree[mg].Keys; }
            catch (KeyNotFoundException) {
                TTDebug.Message("Error: Unable to retrieve page keys.");
                throw;
            }
        }
        public IList<ushort> Keys(byte mg, byte pg) {
            try { return _pgTree[mg][pg].Keys; }
            catch (KeyNotFoundException) {
                TTDebug.Message("Error: Unable to retrieve subpage keys.");
                throw;
            }
        }

        // Get a collection of page instances for an MPSI index
        public IList<TTPage> Keys(byte mg, byte pg, ushort sPg) {
            // Returns the stored List itself rather than a copy; changes made through it do not
            // update Count.
            try { return _pgTree[mg][pg][sPg]; }
            catch (KeyNotFoundException) {
                TTDebug.Message("Error: Unable to retrieve page instance keys.");
                throw;
            }
        }

        // Get a page from the tree
        public TTPage Page(TTMPSI pAddr) {
            // Instance is a position in the insertion-ordered list; an out-of-range position
            // raises ArgumentOutOfRangeException from List, which this catch does not handle.
            try { return _pgTree[pAddr.Mag][pAddr.Page][pAddr.SubPage][pAddr.Instance]; }
            catch (KeyNotFoundException) {
                TTDebug.Message("Couldn't get page at that index.");
                throw;
            }
        }

        // Load the binary file
        public void Load(string sFile) {
            try {
                // Only one process can access the file at a time
                using (BinaryReader bRead = new BinaryReader(System.IO.File.Open(sFile, FileMode.Open, FileAccess.Read))) {
                    try {
                        // Reads fixed 42-byte records until the position reaches the stream
                        // length; packets that mark themselves Invalid are discarded.
                        while (bRead.BaseStream.Position != bRead.BaseStream.Length) {
                            TTPacket p = new TTPacket();
                            p.Add(bRead.ReadBytes(42));
                            if (!p.Invalid) Add(p);
                        }
                    }
                    catch (EndOfStreamException) { TTDebug.Message("Warning: Input file is probably corrupted."); }
                    finally { bRead.Close(); Finish(); }
                }
            }
            catch (FileNotFoundException) {
                // FileNotFoundException derives from IOException, so its handler must come before
                // the IOException one, or this message could never appear.
                MessageBox.Show("The specified input file was not found.", "File Not Found", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (IOException) {
                MessageBox.Show("Specified input file has been locked for access by another program.", "Unable To Open File", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (UnauthorizedAccessException) {
                MessageBox.Show("Access to the specified input file was denied.", "Unable To Open File", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        // Save the binary file
        public bool Save(string sFile) {
            // Starts true and is cleared by any failure, so the return value reports whether every
            // write succeeded.
            bool cleanSave = true;
            try {
                // FileMode.Create truncates an existing file of that name.
                using (BinaryWriter binWriter = new BinaryWriter(System.IO.File.Open(sFile, FileMode.Create))) {
                    try {
                        byte[] bWrite = new byte[42];

                        // Walks magazines, pages and subpages in ascending order and each
                        // subpage's instances in insertion order, writing one 42-byte record per
                        // packet.
                        foreach (byte mgKey in Keys())
                            foreach (byte pgKey in Keys(mgKey))
                                foreach (ushort sPgKey in Keys(mgKey, pgKey))
                                    foreach (TTPage p in Keys(mgKey, pgKey, sPgKey))
                                        foreach (byte pNummKey in p.Data.Keys()) {
                                            // Only write TS packets that contain data, unless user decides otherwise
                                            byte blankCount = 0;
                                            // blankCount stays 0 when discarding is off, so every
                                            // packet passes the != 40 test; when discarding is on,
                                            // a packet of forty 32s is skipped.
                                            if (TTSettings.DiscardEmptyPackets)
                                                for (byte i = 0; i < 40; i++) if (p.Data.Get(i, pNummKey) == 32) blankCount++;
                                            if (blankCount != 40) {
                                                // The two header bytes carry the magazine's low
                                                // three bits, bit 0 of the packet number above them,
                                                // and packet bits 1–4 in the second byte; magazine
                                                // 1, packet 27 gives 1 | 8 = 9 and (27 >> 1) & 0xF =
                                                // 13, each passed through HEnc.
                                                bWrite[0] = TTEncoding.HEnc((p.ID.Mag & 0x7) | ((pNummKey & 0x1) << 3));
                                                bWrite[1] = TTEncoding.HEnc((pNummKey >> 1) & 0xf);
                                                for (byte i = 0; i < 40; i++) {
                                                    // Columns 0–7 of packet 0 and 0–37 of packet 27 are
                                                    // HEnc-encoded; the other columns of packets above
                                                    // 25, including packet 27's last two, are written
                                                    // raw; packets up to 25 get parity recalculated only
                                                    // when ReCalculateParity is set.
                                                    if ((pNummKey == 0 && i < 8) || (pNummKey == 27 && i < 38))
                                                        bWrite[i + 2] = TTEncoding.HEnc(p.Data.Raw(i, pNummKey));
                                                    else if (pNummKey > 25) bWrite[i + 2] = p.Data.Raw(i, pNummKey);
                                                    else bWrite[i + 2] = TTSettings.ReCalculateParity
                                                            ? p.Data.WithParity(i, pNummKey) : p.Data.Raw(i, pNummKey);
                                                }
                                                // A failed write shows a message, and the loops go
                                                // on with the next packet, so a failing save can
                                                // show one box per packet.
                                                try { binWriter.Write(bWrite); }
                                                catch (Exception) {
                                                    MessageBox.Show("Error: Unable to write data to the file.",
                                                        "Unable To Save File", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                                    cleanSave = false;
                                                }
                                            }
                                        }
                    }
                    catch (Exception) {
                        // Any other exception thrown while walking the tree ends the save with a
                        // single message.
                        MessageBox.Show("Error: Unable to save the file.", "Unable To Save File", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        cleanSave = false;
                    }
                    finally { binWriter.Close(); }
                }
            }
            catch (IOException) {
                MessageBox.Show("Error: Specified output file has been locked for access by another program.",
                    "Unable To Save File", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                cleanSave = false;
            }
            catch (UnauthorizedAccessException) {
                MessageBox.Show("Error: Access to the specified output file was denied.",
                    "Unable To Save File", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                cleanSave = false;
            }

            return cleanSave;
        }
    }
}

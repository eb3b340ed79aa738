/*
 * Finds likely misspellings in one row of the page shown in the viewer and proposes replacements.
 * Check walks the row's 40 cells, cuts them into words with their column spans, and keeps only
 * those the loaded dictionary lacks. IsMisspelledWord and ExtractWord rerun Check and pick the
 * entry whose span covers a given column. Suggest ranks same-length dictionary words by how many
 * bits differ. Until LoadDictionary succeeds, the first three return nothing because they test
 * DictionaryLoaded, and Suggest has no words to offer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace TeletextMeddler
{
    /// <summary>
    /// One word found by Check: Start is its first column and End the column just past its last
    /// letter, so the span is [Start, End) and End − Start is its length.
    /// </summary>
    public struct SCEntry
    {
        public byte Start;
        public byte End;
        public string Word;

        public SCEntry(byte bStart, byte bEnd, string sWord)
        {
            Start = bStart;
            End = bEnd;
            Word = sWord;
        }
    }

    public class TTSpellCheck
    {
        /// <summary>
        /// _Dictionary answers membership tests in Check; _DictionaryList holds the same words for
        /// the linear scan in Suggest.
        /// </summary>
        HashSet<string> _Dictionary;
        List<string> _DictionaryList = new List<string>();
        public bool DictionaryLoaded { get; private set; }


        /// <summary>
        /// Returns the unknown words of packet row yPacket, or an empty list when no dictionary is
        /// loaded or the page lacks that row. sSourceLine gets exactly one character per column, so
        /// a word's column span also indexes its text in AddWord.
        /// </summary>
        public List<SCEntry> Check(byte yPacket)
        {
            var ulRes = new List<SCEntry>();
            if (DictionaryLoaded && TTBB.Viewer.Page.Data.HasPacket(yPacket))
            {
                byte bStartWord = 0;
                char chCurPos;
                bool bInString = false, bInWord = false;
                string sResultLine, sSourceLine = string.Empty;
                for (byte i = 0; i < 40; i++)
                {
                    chCurPos = (char)TTBB.Viewer.Page.Data.Get(i, yPacket);
                    // Codes from 0x10 (0x11 when BlackText is off) to 0x17 open a stretch where
                    // only capitals A–Z build words; codes 0x00 (0x01) to 0x07 close it.
                    if (chCurPos >= (TTSettings.BlackText ? 16 : 17) && chCurPos <= 0x17) { bInString = true; } // Color setting characters
                    if (chCurPos >= (TTSettings.BlackText ? 0x00 : 0x01) && chCurPos < 0x08) { bInString = false; } // Color reset characters
                    if (bInString && (chCurPos >= 'A' && chCurPos <= 'Z'))
                    {
                        if (!bInWord)
                        {
                            bStartWord = i;
                            bInWord = true;
                        }
                        sSourceLine += chCurPos;
                    }
                    else if (bInString || chCurPos <= '&' || (chCurPos >= '(' && chCurPos <= '/') || (chCurPos >= ':' && chCurPos <= '?') || (chCurPos >= '[' && chCurPos <= '`') || (chCurPos >= '{' && chCurPos <= (char)0x7F))
                    {
                        // Reached for any non-capital inside that stretch, or for control codes,
                        // space and punctuation other than the apostrophe outside it; each ends
                        // the current word and leaves a space in sSourceLine.
                        if (bInWord)
                        {
                            AddWord(ulRes, bStartWord, i, sSourceLine);
                            bInWord = false;
                        }
                        sSourceLine += " ";
                    }
                    else if (chCurPos == '\'' && !bInWord)
                        sSourceLine += " ";
                    else if ((chCurPos >= '0' && chCurPos <= '9') || chCurPos == '@')
                        sSourceLine += chCurPos;
                    else
                    {
                        // Looks like an actual word character
                        if (!bInWord)
                        {
                            // Outside the stretch, letters, codes above 0x7F and an apostrophe
                            // inside a word start or extend a word; digits and '@' are copied but
                            // neither start nor end one.
                            bStartWord = i;
                            bInWord = true;
                        }
                        sSourceLine += chCurPos;
                    }
                    if (i == 39 & bInWord)
                    {
                        // Bumps i to 40 so the last column is inside the span; the loop then ends
                        // because i goes on to 41.
                        i++;
                        AddWord(ulRes, bStartWord, i, sSourceLine);
                    }
                }

                // Remove correct words
                for (int i = 0; i < ulRes.Count; i++)
                {
                    sResultLine = ulRes[i].Word;
                    // The dictionary holds lower- and upper-case copies, so the lower-case probe
                    // also catches mixed case such as "Hello".
                    if (_Dictionary.Contains(sResultLine) || _Dictionary.Contains(sResultLine.ToLower()))
                    {
                        ulRes.RemoveAt(i);
                        i--;
                    }
                }
            }
            return ulRes;
        }

        void AddWord(List<SCEntry> ulIn, byte bStart, byte bEnd, string sLine)
        {
            // Length is tested before a trailing apostrophe is trimmed, so a trimmed word can be
            // one shorter than MinSCLength.
            if (bEnd - bStart >= TTSettings.MinSCLength)
            {
                int ilSrcCnt = sLine.Length;
                byte bLengthAdjust = 0;
                // sLine is the row text up to bEnd, so its last character is the word's last
                // column; e.g. "JAMES'" in columns 5–10 becomes Start 5, End 10, Word "JAMES".
                if (ilSrcCnt > 1 && sLine[ilSrcCnt - 1] == '\'') { bLengthAdjust = 1; }
                ulIn.Add(new SCEntry(bStart, (byte)(bEnd - bLengthAdjust), sLine.Substring(bStart, bEnd - bStart - bLengthAdjust)));
            }
        }

        /// <summary>
        /// Only words exactly as long as the query are compared, and results are ordered by count
        /// of differing characters, then by total differing bits. Case counts: "cat" against "CAT"
        /// scores 3, since ASCII case differs only in bit 0x20.
        /// </summary>
        public IEnumerable<(string word, int distance)> Suggest(string corrupted, int maxDistance = 10)
        {
            List<(string word, int distance, int diffChars)> results = new List<(string, int, int)>();
            foreach (string word in _DictionaryList)
            {
                if (word.Length == corrupted.Length)
                {
                    int distance = WordBitDistance(corrupted, word);
                    if (distance <= maxDistance)
                    {
                        // Very weak formula for deciding equally close suggestions.
                        int diffChars = DifferingCharacters(corrupted, word);
                        results.Add((word, distance, diffChars));
                    }
                }
            }
            return results.OrderBy(r => r.diffChars).ThenBy(r => r.distance).Select(r => (r.word, r.distance));
        }

        static int DifferingCharacters(string a, string b)
        {
            int result = 0;
            for (int i = 0; i < a.Length; ++i)
            {
                if (a[i] != b[i])
                {
                    result++;
                }
            }
            return result;
        }

        static int WordBitDistance(string a, string b)
        {
            int result = 0;
            for (int i = 0; i < a.Length; i++)
            {
                result += BitDistance(a[i], b[i]);
            }
            return result;
        }

        static int BitDistance(char a, char b)
        {
            // Counts set bits of the XOR by clearing the lowest one each pass; e.g. 'C' (0x43)
            // against 'B' (0x42) gives 1.
            int xorResult = a ^ b;
            int result = 0;
            while (xorResult != 0)
            {
                xorResult &= xorResult - 1;
                result++;
            }
            return result;
        }

        public bool IsMisspelledWord(TTXY xyIn)
        {
            if (DictionaryLoaded && TTBB.Viewer.Page.Data.HasPacket(xyIn.Packet))
            {
                foreach (SCEntry seCurCheck in Check(xyIn.Packet))
                {
                    // Rescans the whole row on each call; the column matches when Start <= Column
                    // < End.
                    if (xyIn.Column >= seCurCheck.Start && xyIn.Column < seCurCheck.End) { return true; }
                }
            }
            return false;
        }

        public SCEntry ExtractWord(TTXY xyIn)
        {
            if (DictionaryLoaded && TTBB.Viewer.Page.Data.HasPacket(xyIn.Packet))
            {
                foreach (SCEntry seCurCheck in Check(xyIn.Packet))
                {
                    if (xyIn.Column >= seCurCheck.Start && xyIn.Column < seCurCheck.End) { return seCurCheck; }
                }
            }
            // Falls back to an entry with Start and End 0 and an empty Word when no span covers
            // the column.
            TTDebug.Message("Couldn't extract word for spell check.");
            return new SCEntry() {
                Start = 0,
                End = 0,
                Word = ""
            };
        }

        public bool FirstLetterCap(string sCurWord)
        {
            char[] sTest = sCurWord.ToCharArray();
            // Expects a non-empty string, since index 0 is read without a length check.
            return (sTest[0] >= 'A' && sTest[0] <= 'Z'); // Test for upper case
        }

        public bool AllCaps(string sCurWord)
        {
            char[] CTest = sCurWord.ToCharArray();
            int iCaps = 0;
            for (int i = 0; i < sCurWord.Length; i++)
            {
                if ((byte)CTest[i] >= 65 && (byte)CTest[i] <= 90) { iCaps++; }
            }
            // True only when every character is A–Z; an empty string counts as all caps because 0
            // >= 0.
            return iCaps >= sCurWord.Length;
        }

        public bool LoadDictionary(string sFile)
        {
            var words = new List<string>();
            bool bResult = false;
            UnloadDictionary(); // Unload existing dictionary first.
            // A blank or missing path is retried relative to the executable's folder before giving
            // up.
            if (string.IsNullOrWhiteSpace(sFile) || !File.Exists(sFile))
            {
                // Try the path from where the program is.
                sFile = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + sFile;
                if (!File.Exists(sFile))
                {
                    TTDebug.Message("Error: Dictionary file not found.");
                    return bResult;
                }
            }
            try
            {
                // Lines are trimmed and dropped if shorter than MinSCLength; each survivor is
                // stored in lower and upper case, and the ordinal set removes duplicates.
                foreach (var word in File.ReadAllLines(sFile).Select(w => w.Trim()).Where(w => w.Length >= TTSettings.MinSCLength))
                {
                    words.Add(word.ToLower());
                    words.Add(word.ToUpper());
                }
                _Dictionary = words.ToHashSet(StringComparer.Ordinal);
                _DictionaryList = _Dictionary.ToList<string>();
                bResult = true;
            }
            catch (Exception e) when (e is AccessViolationException || e is IOException)
            {
                // Access violations and I/O errors get this message; any other exception gets the
                // generic one below.
                TTDebug.Message("Dictionary file has been locked by another program.");
            }
            catch
            {
                TTDebug.Message("Error accessing the dictionary file.");
            }

            // UnloadDictionary cleared DictionaryLoaded, so it is true only after a successful load.
            if (bResult) { DictionaryLoaded = true; }
            return bResult;
        }

        public void UnloadDictionary()
        {
            // Does nothing when no dictionary is loaded, so before the first successful load
            // _Dictionary stays unassigned.
            if (DictionaryLoaded)
            {
                _Dictionary = new HashSet<string>();
                _DictionaryList = new List<string>();
                DictionaryLoaded = false;
            }
        }
    }
}

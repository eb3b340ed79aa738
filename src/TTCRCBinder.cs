/*
 * Adds a per-subpage tally of page CRC values to the page binder. Each read of CRCTree clears one
 * shared dictionary and rebuilds it, walking every page instance through the inherited Keys
 * overloads. For each magazine, page and subpage it counts how many instances carry each CRC
 * value.
 */
using System.Collections.Generic;


namespace TeletextMeddler {
    public class TTCRCBinder : TTBinder {
        public Dictionary<byte, Dictionary<byte, Dictionary<ushort, Dictionary<ushort, int>>>> CRCTree {
            get {
                // Work out duplicated CRC's, counting afresh on every read
                _CRCTree.Clear();
                // Levels are created the first time a key is seen, in the same manner as
                // TTBinder.Add; a subpage with three instances whose CRCs are A, A and B ends up
                // as {A: 2, B: 1}.
                foreach (byte mgKey in Keys())
                    foreach (byte pgKey in Keys(mgKey))
                        foreach (ushort sPgKey in Keys(mgKey, pgKey))
                            foreach (TTPage p in Keys(mgKey, pgKey, sPgKey)) {
                                if (!_CRCTree.ContainsKey(mgKey)) {
                                    Dictionary<byte, Dictionary<ushort, Dictionary<ushort, int>>> tPg =
                                        new Dictionary<byte, Dictionary<ushort, Dictionary<ushort, int>>>();
                                    Dictionary<ushort, Dictionary<ushort, int>> tSPg = new Dictionary<ushort, Dictionary<ushort, int>>();
                                    Dictionary<ushort, int> tIns = new Dictionary<ushort, int>();
                                    _CRCTree.Add(mgKey, tPg);
                                    _CRCTree[mgKey].Add(pgKey, tSPg);
                                    _CRCTree[mgKey][pgKey].Add(sPgKey, tIns);
                                    _CRCTree[mgKey][pgKey][sPgKey].Add(p.CRC, 1);
                                }
                                else if (!_CRCTree[mgKey].ContainsKey(pgKey)) {
                                    Dictionary<ushort, Dictionary<ushort, int>> tSPg = new Dictionary<ushort, Dictionary<ushort, int>>();
                                    Dictionary<ushort, int> tIns = new Dictionary<ushort, int>();
                                    _CRCTree[mgKey].Add(pgKey, tSPg);
                                    _CRCTree[mgKey][pgKey].Add(sPgKey, tIns);
                                    _CRCTree[mgKey][pgKey][sPgKey].Add(p.CRC, 1);
                                }
                                else if (!_CRCTree[mgKey][pgKey].ContainsKey(sPgKey)) {
                                    Dictionary<ushort, int> tIns = new Dictionary<ushort, int>();
                                    _CRCTree[mgKey][pgKey].Add(sPgKey, tIns);
                                    _CRCTree[mgKey][pgKey][sPgKey].Add(p.CRC, 1);
                                }
                                else if (!_CRCTree[mgKey][pgKey][sPgKey].ContainsKey(p.CRC)) {
                                    _CRCTree[mgKey][pgKey][sPgKey].Add(p.CRC, 1);
                                }
                                else {
                                    // A repeated CRC within the same subpage only raises its
                                    // count, so a count above 1 marks instances with equal CRCs.
                                    _CRCTree[mgKey][pgKey][sPgKey][p.CRC] += 1;
                                }
                            }
                // The same dictionary object is returned on every read, so a reference kept from
                // an earlier read is emptied and refilled by the next read; unlike the SortedList
                // tree, its keys carry no guaranteed order.
                return _CRCTree;
            }
        }

        private readonly Dictionary<byte, Dictionary<byte, Dictionary<ushort, Dictionary<ushort, int>>>> _CRCTree
            = new Dictionary<byte, Dictionary<byte, Dictionary<ushort, Dictionary<ushort, int>>>>();
    }
}

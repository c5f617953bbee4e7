using System;
using System.Collections.Generic;

namespace Utils.Ngs.Alignment
{
    /// <summary>
    /// Where a query matched: the index of the protein in the array given to the index, the
    /// 0-based amino-acid position of the match in it and the number of mismatches.
    /// </summary>
    public class QueryResult
    {
        public int MatchRecordIndex { get; }
        public int MatchPosition { get; }
        public int Mismatches { get; }

        public QueryResult(int matchRecordIndex, int matchPosition, int mismatches)
        {
            MatchRecordIndex = matchRecordIndex;
            MatchPosition = matchPosition;
            Mismatches = mismatches;
        }
    }

    /// <summary>
    /// An FM index (Burrows-Wheeler transform of the suffix array) of a set of protein sequences,
    /// joined with separators, for finding every occurrence of a peptide.
    /// </summary>
    public class BurrowsWheelerProteinTransformation
    {
        private readonly int[] _text;
        private readonly int[] _suffixArray;
        private readonly int[] _bwt;
        private readonly int[] _recordStarts;
        private readonly int[] _c;
        private readonly int[][] _occ;
        private readonly int _alphabetSize;
        private const int Step = 32;

        public BurrowsWheelerProteinTransformation(string[] sequences)
        {
            // Code 0 is the separator after each protein; letters get 1 + (letter - 'A'), so the
            // separator sorts before every letter and no match runs across two proteins.
            _alphabetSize = 27;
            _recordStarts = new int[sequences.Length];
            int n = 0;
            foreach (var s in sequences) n += s.Length + 1;
            _text = new int[n];
            int p = 0;
            for (int i = 0; i < sequences.Length; i++)
            {
                _recordStarts[i] = p;
                foreach (char ch in sequences[i]) _text[p++] = Code(ch);
                _text[p++] = 0;
            }
            _suffixArray = new int[n];
            for (int i = 0; i < n; i++) _suffixArray[i] = i;
            Array.Sort(_suffixArray, CompareSuffixes);
            _bwt = new int[n];
            for (int i = 0; i < n; i++)
                _bwt[i] = _suffixArray[i] == 0 ? 0 : _text[_suffixArray[i] - 1];
            var counts = new int[_alphabetSize];
            foreach (int x in _text) counts[x]++;
            _c = new int[_alphabetSize];
            for (int a = 1; a < _alphabetSize; a++) _c[a] = _c[a - 1] + counts[a - 1];
            // Letter counts of the transform are kept at every Step-th position only; Occ counts the
            // rest from the nearest checkpoint.
            _occ = new int[_alphabetSize][];
            for (int a = 0; a < _alphabetSize; a++) _occ[a] = new int[n / Step + 1];
            var running = new int[_alphabetSize];
            for (int i = 0; i <= n; i++)
            {
                if (i % Step == 0)
                    for (int a = 0; a < _alphabetSize; a++) _occ[a][i / Step] = running[a];
                if (i < n) running[_bwt[i]]++;
            }
        }

        /// <summary>
        /// All occurrences of the peptide with at most maxMismatches substituted letters, ordered by
        /// protein and position.
        /// </summary>
        public QueryResult[] Query(string peptide, int maxMismatches)
        {
            var res = new List<QueryResult>();
            if (peptide.Length == 0) return res.ToArray();
            var q = new int[peptide.Length];
            for (int i = 0; i < q.Length; i++)
            {
                q[i] = Code(peptide[i]);
                if (q[i] == 0) return res.ToArray();
            }
            Search(q, q.Length - 1, 0, _text.Length, maxMismatches, maxMismatches, res);
            res.Sort((a, b) => a.MatchRecordIndex != b.MatchRecordIndex
                ? a.MatchRecordIndex.CompareTo(b.MatchRecordIndex)
                : a.MatchPosition.CompareTo(b.MatchPosition));
            return res.ToArray();
        }

        // Backward search over the suffix-array interval [lo, hi) trying, at each position, the
        // query letter and, while mismatches are left, every other letter.
        private void Search(int[] q, int i, int lo, int hi, int left, int max, List<QueryResult> res)
        {
            if (lo >= hi) return;
            if (i < 0)
            {
                for (int k = lo; k < hi; k++)
                {
                    int pos = _suffixArray[k];
                    int rec = Array.BinarySearch(_recordStarts, pos);
                    if (rec < 0) rec = ~rec - 1;
                    res.Add(new QueryResult(rec, pos - _recordStarts[rec], max - left));
                }
                return;
            }
            for (int a = 1; a < _alphabetSize; a++)
            {
                if (a != q[i] && left == 0) continue;
                int nlo = _c[a] + Occ(a, lo);
                int nhi = _c[a] + Occ(a, hi);
                Search(q, i - 1, nlo, nhi, a == q[i] ? left : left - 1, max, res);
            }
        }

        // Number of letter a in the transform before position i.
        private int Occ(int a, int i)
        {
            int k = i / Step;
            int count = _occ[a][k];
            for (int j = k * Step; j < i; j++)
                if (_bwt[j] == a) count++;
            return count;
        }

        private int CompareSuffixes(int x, int y)
        {
            if (x == y) return 0;
            int n = _text.Length;
            while (x < n && y < n)
            {
                int d = _text[x].CompareTo(_text[y]);
                if (d != 0) return d;
                // Two separators end the comparison, ordered by position so the order is total.
                if (_text[x] == 0) return x.CompareTo(y);
                x++;
                y++;
            }
            return x < n ? 1 : -1;
        }

        private static int Code(char ch)
        {
            char u = char.ToUpperInvariant(ch);
            return u >= 'A' && u <= 'Z' ? 1 + (u - 'A') : 0;
        }
    }
}

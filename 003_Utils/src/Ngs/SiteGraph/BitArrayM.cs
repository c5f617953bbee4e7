using System;

namespace Utils.Ngs.SiteGraph
{
    /// <summary>
    ///     Auxiliary structure for storing informative splice sites
    /// </summary>
    public class BitArrayM : IComparable<BitArrayM>, ICloneable
    {
        /// <summary>
        /// Bits are packed 32 per uint, lowest bit first; e.g. bit 37 is bit 5 of Data[1].
        /// </summary>
        public uint[] Data;

        /// <summary>
        ///     Constructor for BitArrayM
        /// </summary>
        /// <param name="a"> Informative splice sites flags </param>
        /// <param name="length"> Length of </param>
        public BitArrayM(uint[] a, int length)
        {
            Data = a;
            Length = length;
        }

        /// <summary>
        ///     Constructor for BitArrayM
        /// </summary>
        /// <param name="a"> Informative splice sites flags </param>
        public BitArrayM(bool[] a) // bool => BitArray
        {
            Length = a.Length;
            // Word count is ceil(length / 32); e.g. 33 bits need 2 words. A zero length still
            // allocates one word.
            Data = new uint[((a.Length - 1) >> MMAX) + 1];
            for (var i = 0; i < a.Length; i++)
            {
                var num = i >> MMAX;
                if (a[i]) Data[num] |= (1u << (i & MAX1));
            }
        }

        /// <summary>
        ///     Constructor for BitArrayM.
        /// </summary>
        public BitArrayM(int length, bool b = false)
        {
            Length = length;
            Data = new uint[((length - 1) >> MMAX) + 1];
            for (var i = 0; i < Data.Length; i++)
            {
                // -1 cast to uint sets all 32 bits.
                Data[i] = (uint) (b ? -1 : 0);
            }

            if (b)
            {
                // Bits past Length in the last word are cleared so CountBits and comparisons see
                // only real bits; e.g. length 40 leaves the last word as 0xFF.
                var tailBits = Length % MAX;
                if (tailBits != 0)
                {
                    Data[Data.Length - 1] = (1u << tailBits) - 1;
                }
            }
        }

        /// <summary>
        ///     Changes the number of bits, growing the storage when needed
        /// </summary>
        /// <param name="newSize"> New number of bits </param>
        public void Resize(int newSize)
        {
            // Shrinking drops unused words and clears bits past Length, and growing leaves new words zero.
            Length = newSize;
            newSize = ((newSize - 1) >> MMAX) + 1;
            if (newSize != Data.Length)
            {
                Array.Resize(ref Data, newSize);
            }

            var tailBits = Length % MAX;
            if (tailBits != 0)
            {
                Data[Data.Length - 1] &= (1u << tailBits) - 1;
            }
        }


        public int Length { get; private set; }

        /// <summary>
        /// No check against Length; a position in the padding of the last word reads that padding
        /// bit.
        /// </summary>
        public bool this[int pos] => (Data[pos >> MMAX] >> (pos & MAX1) & 1) == 1;

        public void SetValue(int pos, bool value)
        {
            var num = pos >> MMAX;
            Data[num] = value ? Data[num] | 1u << (pos & MAX1) : Data[num] & ~(1u << (pos & MAX1));
        }

        /// <summary>
        /// MAX is the word width, MAX1 the mask for the bit within a word, and MMAX the shift that
        /// gives the word index (2^5 = 32).
        /// </summary>
        private static int MAX = 32;
        private static int MAX1 = MAX - 1;
        private static int MMAX = 5;

        /// <summary>
        ///     Comparer function: first compares array size and then compares numbers
        /// </summary>
        /// <param name="other"> element to compare with </param>
        /// <returns> 0 - equal, -1 less than, 1 - bigger </returns>
        public int CompareTo(BitArrayM other)
        {
            // Orders by Length first, then word by word from the lowest word; this is not numeric
            // order of the whole bit string.
            if (other == null) return 1;

            // 1. Compare lengths
            var result = Length.CompareTo(other.Length);
            if (result != 0) return result;
            // 2. Compare data
            for (var i = 0; i < Data.Length; i++)
            {
                result = Data[i].CompareTo(other.Data[i]);
                if (result != 0) return result;
            }
            return 0;
        }

        /// <summary>
        ///     Logical And
        /// </summary>
        /// <param name="other"> BitArrayM to be combined with </param>
        /// <returns> New BitArray with the result of operation </returns>
        public BitArrayM And(BitArrayM other)
        {
            // Binary operations assume other has at least as many words as this instance.
            if (other == null) return null;
            var ret = new uint[Data.Length];

            for (var i = 0; i < Data.Length; i++)
            {
                ret[i] = Data[i] & other.Data[i];
            }

            return new BitArrayM(ret, Length);
        }

        /// <summary>
        ///     Logical AND
        /// </summary>
        /// <param name="other"> Second Operand </param>
        /// <param name="result"> Where to store a result </param>
        /// <returns> True, if the result is empty array </returns>
        public bool And(BitArrayM other, BitArrayM result)
        {
            // Null operands count as an empty result.
            if (other == null || result == null) return true;
            var b = true;
            for (var i = 0; i < Data.Length; i++)
            {
                result.Data[i] = Data[i] & other.Data[i];
                b &= result.Data[i] == 0;
            }

            return b;
        }

        /// <summary>
        ///     Logical Or
        /// </summary>
        /// <param name="other"> Second Operand </param>
        public void Or(BitArrayM other)
        {
            if (other == null) return; // cannot do extend since the new space can affect not only this instance

            for (var i = 0; i < Data.Length; i++)
            {
                Data[i] |= other.Data[i];
            }
        }

        /// <summary>
        ///     Logical Or
        /// </summary>
        /// <param name="other"> Second Operand </param>
        /// <param name="result"> Where to write result </param>
        public void Or(BitArrayM other, BitArrayM result)
        {
            if (other == null || result == null) return;
            for (var i = 0; i < Data.Length; i++)
            {
                result.Data[i] = Data[i] | other.Data[i];
            }
        }

        /// <summary>
        ///     Logical XOR
        /// </summary>
        /// <param name="other"> Second Operand </param>
        /// <returns> Created new array </returns>
        public BitArrayM Xor(BitArrayM other)
        {
            if (other == null) return null;

            var ret = new uint[Data.Length];

            for (var i = 0; i < Data.Length; i++)
            {
                ret[i] = Data[i] ^ other.Data[i];
            }

            return new BitArrayM(ret, Length);
        }

        /// <summary>
        ///     Logical XOR
        /// </summary>
        /// <param name="other"> Second Operand </param>
        /// <param name="result"> Where to write result </param>
        /// <returns> Retuns true, if result array is empty </returns>
        public bool Xor(BitArrayM other, BitArrayM result)
        {
            if (other == null) return true;

            var b = true;
            for (var i = 0; i < Data.Length; i++)
            {
                result.Data[i] = Data[i] ^ other.Data[i];
                b &= result.Data[i] == 0;
            }


            return b;
        }

        /// <summary>
        ///     Says if length of this array an intersection with param 'other' is empty
        /// </summary>
        /// <param name="other">
        ///     Another array, which same Length as this object
        /// </param>
        public bool IsIntersectEmpty(BitArrayM other)
        {
            for (int i = 0; i < Data.Length; i++)
            {
                if ((Data[i] & other.Data[i]) != 0)
                    return false;
            }

            return true;
        }

        /// <summary>
        ///     Says if length of this structure is part of the 'other' structure
        /// </summary>
        /// <param name="other">
        ///     Another array, which same Length as this object
        /// </param>
        public bool IsPartOf(BitArrayM other)
        {
            for (int i = 0; i < Data.Length; i++)
            {
                // Zero exactly when every bit of this word is also set in other, i.e. this is a
                // subset of other.
                if ((Data[i] & other.Data[i]) - Data[i] != 0)
                    return false;
            }

            return true;
        }

        /// <summary>
        ///     Checks another one and returns true if they are identical
        /// </summary>
        /// <param name="other">
        ///     BitArrayM structure of the same size as this one.
        /// </param>
        public bool IsSame(BitArrayM other)
        {
            for (int i = 0; i < Data.Length; i++)
            {
                if (Data[i] != other.Data[i])
                    return false;
            }

            return true;
        }

        /// <summary>
        ///     Makes a deep copy of the structure
        /// </summary>
        public object Clone()
        {
            return new BitArrayM((uint[]) Data.Clone(), Length);
        }

        /// <summary>
        ///     Copies current into other in place
        /// </summary>
        /// <param name="other"> BitArrayM structure of the same size as this </param>
        public void CopyTo(BitArrayM other)
        {
            Data.CopyTo(other.Data, 0);
        }

        /// <summary>
        ///     Counts number of bits in the array being one
        /// </summary>
        /// <returns> number of 1 bits </returns>
        public int CountBits()
        {
            var count = 0;

            for (var i = 0; i < Data.Length; i++)
            {
                var x = Data[i];

                while (x != 0)
                {
                    // Clears the lowest set bit, so the loop runs once per set bit.
                    x &= x - 1;

                    count++;
                }
            }

            return count;
        }
    }
}

// Stand-in for the CodeStage Anti-Cheat Toolkit's ObscuredFloat: a float whose bits are kept in memory XORed with
// a random key of its own, read and written as a plain float.
using System;
using CodeStage.AntiCheat.Common;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredFloat
    {
        private int cryptoKey;
        private int hiddenValue;

        private ObscuredFloat(float value)
        {
            cryptoKey = ObscuredKey.Next();
            hiddenValue = BitConverter.SingleToInt32Bits(value) ^ cryptoKey;
        }

        private float Decrypted { get { return BitConverter.Int32BitsToSingle(hiddenValue ^ cryptoKey); } }

        public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
        public static implicit operator float(ObscuredFloat value) { return value.Decrypted; }

        public override string ToString() { return Decrypted.ToString(); }
    }
}

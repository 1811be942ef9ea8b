// Stand-in for the CodeStage Anti-Cheat Toolkit's ObscuredInt: an int kept in memory XORed with a random key of
// its own, read and written as a plain int.
using System;
using CodeStage.AntiCheat.Common;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt
    {
        private int cryptoKey;
        private int hiddenValue;

        private ObscuredInt(int value)
        {
            cryptoKey = ObscuredKey.Next();
            hiddenValue = value ^ cryptoKey;
        }

        private int Decrypted { get { return hiddenValue ^ cryptoKey; } }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt value) { return value.Decrypted; }

        public override string ToString() { return Decrypted.ToString(); }
    }
}

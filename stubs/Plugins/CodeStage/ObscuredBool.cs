// Stand-in for the CodeStage Anti-Cheat Toolkit's ObscuredBool: a bool kept in memory as a number XORed with a
// random key of its own, read and written as a plain bool.
using System;
using CodeStage.AntiCheat.Common;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredBool
    {
        private int cryptoKey;
        private int hiddenValue;

        private ObscuredBool(bool value)
        {
            cryptoKey = ObscuredKey.Next();
            hiddenValue = (value ? 1 : 0) ^ cryptoKey;
        }

        private bool Decrypted { get { return (hiddenValue ^ cryptoKey) != 0; } }

        public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
        public static implicit operator bool(ObscuredBool value) { return value.Decrypted; }

        public override string ToString() { return Decrypted.ToString(); }
    }
}

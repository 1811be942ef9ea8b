// Stand-in for the CodeStage Anti-Cheat Toolkit's ObscuredVector3: a Vector3 whose components' bits are kept in
// memory XORed with a random key of its own, read and written as a plain Vector3.
using System;
using CodeStage.AntiCheat.Common;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredVector3
    {
        private int cryptoKey;
        private int hiddenX;
        private int hiddenY;
        private int hiddenZ;

        private ObscuredVector3(Vector3 value)
        {
            cryptoKey = ObscuredKey.Next();
            hiddenX = BitConverter.SingleToInt32Bits(value.x) ^ cryptoKey;
            hiddenY = BitConverter.SingleToInt32Bits(value.y) ^ cryptoKey;
            hiddenZ = BitConverter.SingleToInt32Bits(value.z) ^ cryptoKey;
        }

        private Vector3 Decrypted
        {
            get
            {
                return new Vector3(BitConverter.Int32BitsToSingle(hiddenX ^ cryptoKey),
                    BitConverter.Int32BitsToSingle(hiddenY ^ cryptoKey),
                    BitConverter.Int32BitsToSingle(hiddenZ ^ cryptoKey));
            }
        }

        public static implicit operator ObscuredVector3(Vector3 value) { return new ObscuredVector3(value); }
        public static implicit operator Vector3(ObscuredVector3 value) { return value.Decrypted; }

        public override string ToString() { return Decrypted.ToString(); }
    }
}

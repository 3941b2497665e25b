/*
 * Wraps an int of key and mouse-button flags and answers, flag by flag, whether that key or button
 * was down. Two states are equal when their bit patterns match exactly, and the hash follows the
 * same bits.
 */
using System;

namespace CSharpUtilities
{
    public struct KeyState
    {
        public KeyState(int keyStateBits) { mKeyStateBits = keyStateBits; }

        public int Bits { get { return mKeyStateBits;} }

        /// <summary>
        /// Only another KeyState can compare equal, and only when every bit matches; any other
        /// object, including null, gives false.
        /// </summary>
        public override bool Equals(object other)
        {
            if (other is KeyState)
            {
                return Bits == ((KeyState)other).Bits;
            }
            else
            {
                return false;
            }
        }

        public override int GetHashCode()
        {
            return mKeyStateBits.GetHashCode();
        }

        /// <summary>
        /// Each member is a single distinct bit, so they combine with OR; for example 12 is Shift
        /// plus Ctrl.
        /// </summary>
        [Flags]
        public enum Mask
        {
            LeftMouseButton     = 1,
            RightMouseButton    = 2,
            Shift               = 4,
            Ctrl                = 8,
            MiddleMouseButton   = 16,
            Alt                 = 32
        }

        /// <summary>
        /// Each Pressed property masks its own bit and ignores all others: with bits 13,
        /// LeftMousePressed, ShiftPressed and CtrlPressed are true.
        /// </summary>
        public bool LeftMousePressed
        {
            get
            {
                return (mKeyStateBits & (int)Mask.LeftMouseButton) != 0;
            }
        }

        public bool RightMousePressed
        {
            get
            {
                return (mKeyStateBits & (int)Mask.RightMouseButton) != 0;
            }
        }

        public bool MiddleMousePressed
        {
            get
            {
                return (mKeyStateBits & (int)Mask.MiddleMouseButton) != 0;
            }
        }

        public bool ShiftPressed
        {
            get
            {
                return (mKeyStateBits & (int)Mask.Shift) != 0;
            }
        }

        public bool CtrlPressed
        {
            get
            {
                return (mKeyStateBits & (int)Mask.Ctrl) != 0;
            }
        }

        public bool AltPressed
        {
            get
            {
                return (mKeyStateBits & (int)Mask.Alt) != 0;
            }
        }

        private readonly int mKeyStateBits;
    }
}

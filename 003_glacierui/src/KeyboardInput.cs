using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

public class KeyboardInput {
    public class KeyUpChecker {
        public static bool IsKeyUp(int key) {
            // Only the single bit masked here is tested and every other bit of the returned state
            // is ignored, so the key counts as up whenever that bit is clear.
            return (((KeyboardInput.GetAsyncKeyState(key) & 0x8000) == 0x0000));
        }
    }
    public class ReservedSlot { }

    /// <summary>
    /// Performs actions on an integer.
    /// </summary>
    public class KeyCodeMapper {

        /// <summary>
        /// Maps a key code to its associated value.
        /// </summary>
        /// <param name="keyCode">Key code to map.</param>
        /// <returns>The mapped value, or -1 for an unknown key code.</returns>
        static internal int MapKeyCode(int keyCode) {
            // Only the six codes listed map to a value. Any other input, including zero or a
            // negative code, yields -1, which no listed code returns.
            switch (keyCode) {
                case 94:
                    return -11;
                case 96:
                    return -51;
                case 102:
                    return 12;
                case 106:
                    return 1;
                case 107:
                    return -16;
                case 109:
                    return 5;
                default:
                    return -1;
            }
        }
    }

    /// <summary>
    /// Performs actions on an integer.
    /// </summary>
    public class WordExtractor {

        /// <summary>
        /// Returns the high word (16 bits) of an Int32.
        /// </summary>
        /// <param name="i">The Int32 value to use.</param>
        /// <returns>The 16-bit high word of i</returns>
        public static int GetHighWord(int i) {
            //Gets the high word in an Int32.
            return (Int32)((i >> 0x10) & 0xffff);
        }

        /// <summary>
        /// Returns the low word (16 bits) of an Int32.
        /// </summary>
        /// <param name="i">The Int32 value to use.</param>
        /// <returns>The 16-bit low word of i</returns>
        public static int GetLowWord(int i) {
            //Gets the low word in an Int32.
            return (Int32)(i & 0xffff);
        }
    }

    // The GetAsyncKeyState function determines whether a key is up or down at the time the function is called, 
    // and whether the key was pressed after a previous call to GetAsyncKeyState.
    [DllImport("user32.dll", EntryPoint = "GetAsyncKeyState", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    internal static extern short GetAsyncKeyState(int vKey);
}

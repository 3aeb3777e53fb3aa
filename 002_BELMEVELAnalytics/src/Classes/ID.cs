/*
 * Integer constants for modifier flags and one virtual-key code, usable as bit flags.
 */
namespace BELMEVEL.Analytics.Classes
{
    public class ID
    {
        #region Constants

        public const int FSHIFT = 0x04;

        public const int FCONTROL = 0x08;

        public const int FALT = 0x10;

        /// <summary>
        /// Bitwise OR of the two flags: 0x04 | 0x10 gives 0x14.
        /// </summary>
        public const int FALTSHIFT = FSHIFT | FALT;

        #endregion

        #region Virtual keys

        public const int VK_F5 = 0x74;

        #endregion
    }
}

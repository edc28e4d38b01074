// Plain stand-in for MobileUtility.Vibrate: the phone's vibration motor, a device this machine has not.
namespace MobileUtility
{
    public static class Vibrate
    {
        /// <summary>
        /// Would run the motor for the given milliseconds; there is none here.
        /// </summary>
        public static void Play(int milliseconds)
        {
        }
    }
}

using UnityEngine;

namespace MimeVex
{
    /// <summary>
    /// Created For: A number of different applications using the accelerometer.
    /// </summary>
    public static class BririVex
    {
        #region Variables
        /// <summary>
        /// Each read advances the shared low-pass filter. Reading x, y and z in one frame steps it
        /// three times.
        /// </summary>
        public static float x
        {
            get
            {
                // With the defaults the factor is 0.01 / 1 = 0.01, so each read moves the filtered
                // value 1% of the way toward the current reading.
                float accelFilter = AccelerometerUpdateInterval / LowPassKernelWidthInSeconds;
                lowPassValue = Vector3.Lerp(lowPassValue, Input.acceleration, accelFilter);
                return (lowPassValue.x + CaliberationX);
            }
        }
        public static float y
        {
            get
            {
                float accelFilter = AccelerometerUpdateInterval / LowPassKernelWidthInSeconds;
                lowPassValue = Vector3.Lerp(lowPassValue, Input.acceleration, accelFilter);
                return (lowPassValue.y + CaliberationY);
            }
        }
        public static float z
        {
            get
            {
                float accelFilter = AccelerometerUpdateInterval / LowPassKernelWidthInSeconds;
                lowPassValue = Vector3.Lerp(lowPassValue, Input.acceleration, accelFilter);
                return (lowPassValue.z + CaliberationZ);
            }
        }
        /// <summary>
        /// Unfiltered readings. They add the calibration offsets but leave the low-pass state
        /// untouched.
        /// </summary>
        public static float rawX { get { return (Input.acceleration.x + CaliberationX); } }
        public static float rawY { get { return (Input.acceleration.y + CaliberationY); } }
        public static float rawZ { get { return (Input.acceleration.z + CaliberationZ); } }

        private static float CaliberationX = 0;
        private static float CaliberationY = 0;
        private static float CaliberationZ = 0;

        private static float AccelerometerUpdateInterval = 1.0f / 100.0f;
        private static float LowPassKernelWidthInSeconds = 1.0f;
        private static Vector3 lowPassValue = Vector3.zero;
        #endregion

        #region Methods
        /// <summary>
        /// Takes the current tilt as the rest pose. Later x, y and z read near zero while the
        /// device is held this way.
        /// </summary>
        public static void Caliberate()
        {
            CaliberationX = -Input.acceleration.x;
            CaliberationY = -Input.acceleration.y;
            CaliberationZ = -(Input.acceleration.z);
        }
        #endregion
    }
}

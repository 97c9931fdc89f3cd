using UnityEngine;


namespace Vuforia
{
    /// <summary>
    /// <para>
    /// A MonoBehaviour that implements Stereo Augmentation.
    /// </para>
    /// <para>
    ///  Attach this script to the scene
    /// </para>
    /// </summary>
    public class DigitalEyewearBehaviour : DigitalEyewearAbstractBehaviour
    {
        #region PUBLIC_MEMBERS

        /// <summary>
        /// The first lookup is cached in the static field. If none is found, null is returned and
        /// the search repeats on the next call.
        /// </summary>
        public static DigitalEyewearBehaviour Instance
        {
            get
            {
                if (mDigitalEyewearBehaviour == null)
                {
                    mDigitalEyewearBehaviour = FindObjectOfType<DigitalEyewearBehaviour>();
                }

                return mDigitalEyewearBehaviour;
            }
        }

        #endregion // PUBLIC_MEMBERS


        #region PRIVATE_MEMBERS

        private static DigitalEyewearBehaviour mDigitalEyewearBehaviour = null;

        #endregion // PRIVATE_MEMBERS
    }
}

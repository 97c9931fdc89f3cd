using UnityEngine;


namespace Vuforia
{
    /// <summary>
    /// <para>
    /// A MonoBehaviour that implements cloud recognition.
    /// </para>
    /// <para>
    /// You can add this behaviour to your Unity camera to implement
    /// image recognition and tracking with CloudReco functionality.
    /// </para>
    /// </summary>
    public class CloudRecoBehaviour : CloudRecoAbstractBehaviour
    {
    }
}

using UnityEngine;


namespace Vuforia
{
    /// <summary>
    /// This MonoBehaviour implements what is described in 
    /// <see cref="DeviceTrackerAbstractBehaviour"/>. It represents a tracker that is 
    /// capable of tracking the pose of the phone itself in real time. Attach 
    /// this script to the <see cref="VuforiaBehaviour"/> gamobject in the scene to 
    /// enable the DeviceTracker.
    /// </summary>
    public class DeviceTrackerBehaviour : DeviceTrackerAbstractBehaviour
    {
    }
}

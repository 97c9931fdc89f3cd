using UnityEngine;



namespace Vuforia
{
    /// <summary>
    /// This MonoBehaviour implements what is described in 
    /// <see cref="BackgroundPlaneAbstractBehaviour"/> 
    /// </summary> 
    public class BackgroundPlaneBehaviour : BackgroundPlaneAbstractBehaviour
    {
    }
}

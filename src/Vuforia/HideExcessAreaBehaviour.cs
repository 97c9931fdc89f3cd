using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// A MonoBehaviour that implements what is described in 
    /// <see cref="HideExcessAreaAbstractBehaviour"/> 
    /// </summary> 
    public class HideExcessAreaBehaviour : HideExcessAreaAbstractBehaviour
    {
    }
}

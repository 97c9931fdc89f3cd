using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// A custom handler that implements the ImageTargetBehaviour interface.
    /// </summary>
    public class ImageTargetBehaviour : ImageTargetAbstractBehaviour
    {
    }
}

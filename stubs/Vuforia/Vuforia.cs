// Stand-in for the Vuforia SDK, written from what the scripts and the example call: trackables,
// their status and event handlers, and the empty bases of the scripts' behaviours. The SDK's
// camera, rendering and cloud work is not rebuilt; the example reports what the camera finds.
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public class TrackableBehaviour : MonoBehaviour
    {
        public enum Status
        {
            UNKNOWN,
            UNDEFINED,
            NOT_FOUND,
            DETECTED,
            TRACKED,
            EXTENDED_TRACKED
        }

        List<ITrackableEventHandler> manejadores = new List<ITrackableEventHandler>();
        Status estado = Status.UNKNOWN;

        // Given by the scene.
        public string TrackableName { get; set; }

        public void RegisterTrackableEventHandler(ITrackableEventHandler manejador)
        {
            manejadores.Add(manejador);
        }

        /// <summary>
        /// The camera reports a new status to the registered handlers.
        /// </summary>
        public void InformarEstado(Status nuevo)
        {
            Status anterior = estado;
            estado = nuevo;
            foreach (ITrackableEventHandler manejador in manejadores.ToArray())
                manejador.OnTrackableStateChanged(anterior, nuevo);
        }
    }

    public class ImageTargetAbstractBehaviour : TrackableBehaviour
    {
    }

    public class CylinderTargetAbstractBehaviour : TrackableBehaviour
    {
    }

    public class BackgroundPlaneAbstractBehaviour : MonoBehaviour
    {
    }

    public class CloudRecoAbstractBehaviour : MonoBehaviour
    {
    }

    public class DeviceTrackerAbstractBehaviour : MonoBehaviour
    {
    }

    public class DigitalEyewearAbstractBehaviour : MonoBehaviour
    {
    }

    public class HideExcessAreaAbstractBehaviour : MonoBehaviour
    {
    }
}

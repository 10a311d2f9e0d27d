using UnityEngine;

namespace IxdaRen.SwiftShadows
{
    // Script that holds the camera reference and forwards the actual Camera.CameraCallback methods to SS_ShadowManager
    public class SS_CameraEvents : MonoBehaviourEx
    {
        private Camera _camera;

        private void Start()
        {
            // _camera stays null if this GameObject has no Camera.
            _camera = gameObject.GetComponent<Camera>();
        }

        /// <summary>
        /// Checked first so that Instance is not touched after the manager has been torn down.
        /// </summary>
        private void OnPreCull()
        {
            if (SS_ShadowManager.IsDestroyed == false)
                SS_ShadowManager.Instance.OnCameraPreCull(_camera);
        }
    }
}

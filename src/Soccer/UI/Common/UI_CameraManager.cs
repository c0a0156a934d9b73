/*
 * Holds a main camera and a system camera set in the inspector, and switches a given canvas
 * between screen-space-camera rendering on one of them and screen-space-overlay rendering.
 */
using UnityEngine;

namespace Soccer.UI.Common
{
    public class UI_CameraManager : Singleton<UI_CameraManager>
    {
        [SerializeField]
        private Camera mCamera = null;
        [SerializeField]
        private Camera mSystemCamera = null;

        public Camera GetCamera()
        {
            return mCamera;
        }


        public void ChangeRenderModeCamera( Canvas canvas , bool isSystem = false )
        {
            if( canvas == null )
            {
                return;
            }

            // The main camera must be set even when the system camera is requested; if it is
            // missing the canvas is left as it was.
            if( mCamera == null )
            {
                return;
            }

            canvas.renderMode = RenderMode.ScreenSpaceCamera;

            // The system camera is not null-checked, so with isSystem true the canvas can be given
            // no camera at all.
            canvas.worldCamera = isSystem ? mSystemCamera : mCamera;
        }

        public void ChangeRenderModeOverlay(Canvas canvas)
        {
            if (canvas == null)
            {
                return;
            }

            canvas.renderMode = RenderMode.ScreenSpaceOverlay;
        }

    }

}
